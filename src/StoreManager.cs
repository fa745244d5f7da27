/// <summary>
/// The rewarded videos that unlock each bike, and the PlayerPrefs keys behind them. Each array is
/// indexed by the bike number less one; bikes 1 and 2 are not unlocked by videos.
/// </summary>
public static class StoreManager
{
    public static readonly int[] VideoCounts = { 0, 0, 3, 4, 5 };
    public static readonly string[] VideoKeys = { "Bike1Videos", "Bike2Videos", "Bike3Videos", "Bike4Videos", "Bike5Videos" };
    public static readonly string[] weaponsUnlockSystem = { "Bike1Unlocked", "Bike2Unlocked", "Bike3Unlocked", "Bike4Unlocked", "Bike5Unlocked" };
    public const string selectedWeaponIndex = "SelectedBikeIndex";
    public static int oldWeaponIndex;
}
