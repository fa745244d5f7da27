using UnityEngine;

/// <summary>
/// State that outlives the scenes: the coin balance, kept in PlayerPrefs, and the choices carried
/// into the next scene.
/// </summary>
public static class GameManager
{
    public const int TotalCharacters = 4;
    public static int selectedbike = 1, selectedlevel = 1;
    public static bool fromUpgradePage;
    public static event System.Action _CashUpdate;

    /// <summary>
    /// Setting the balance saves it and tells every listener of _CashUpdate.
    /// </summary>
    public static int SavedCoins
    {
        get { return PlayerPrefs.GetInt("SavedCoins", 0); }
        set
        {
            PlayerPrefs.SetInt("SavedCoins", value);
            if (_CashUpdate != null)
                _CashUpdate();
        }
    }
}
