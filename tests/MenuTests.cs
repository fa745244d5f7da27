/*
 * xUnit tests that build the menu scene with MenuScene, activate it and call the scripts' public
 * methods as button clicks would. The constructor points PlayerPrefs at a temporary file, resets
 * the static fields that survive scene loads, and captures console output so that stub messages
 * can be asserted. Load, OpenUpgrade and Pages open the scene and list its pages. ShowsLocked and
 * AssertShows read the locker and bike objects by the child order MenuScene gives them. The tests
 * cover page switching, shop buttons and purchases, bike browsing and unlocking, coin rewards, the
 * weekend offer and the bike colour.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Each test loads the menu scene as the example builds it, from fresh PlayerPrefs and static state.
public class MenuTests
{
    /// <summary>
    /// One fixed file serves every test; the constructor deletes it first, so no saved value
    /// carries over.
    /// </summary>
    static readonly string prefs = Path.Combine(Path.GetTempPath(), "menu-tests-prefs.txt");
    /// <summary>
    /// Debug.Log in the stub writes to the console, so messages from the ad, purchase, share and
    /// URL stubs collect here.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public MenuTests()
    {
        File.Delete(prefs);
        // Setting File also drops the values cached from the previous test's file.
        PlayerPrefs.File = prefs;
        Console.SetOut(log);
        GameManager.selectedbike = 1;
        GameManager.fromUpgradePage = false;
        LCCheck.completed = false;
        UIManager.Externalload = UIManager.DefaultPage.None;
        Upgrade.WeekendOfferCount = 3;
        Upgrade.mee = null;
        // Upgrade keeps its own private static selectedbike, separate from
        // GameManager.selectedbike. It survives scene loads, so it is reset through reflection.
        typeof(Upgrade).GetField("selectedbike", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 1);
        Time.timeScale = 1;
        // A fixed reachability keeps the results independent of this machine's network.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    static UIManager Load()
    {
        // Each call builds a new scene; earlier ones stay active but are no longer used. The
        // result relies on UIManager.Instance naming the scene just built.
        MenuScene.Build().SetActive(true);
        return UIManager.Instance;
    }

    static Upgrade OpenUpgrade(bool discount = false)
    {
        var ui = Load();
        // This overrides the weekday value set in AdsManager.Awake and is set before the Upgrade
        // page opens and reads it.
        AdsManager.Instance.isDiscountOn = discount;
        ui.ShowUpgrade();
        return Upgrade.mee;
    }

    static GameObject[] Pages(UIManager ui)
    {
        // These are the ten pages the tests check; PauseButt is left out.
        return new[] { ui.Menu, ui.Setting, ui.Shop, ui.LevelSelection, ui.Upgrade, ui.Pause, ui.Fail, ui.Complete, ui.Loading, ui.ModeSelection };
    }

    /// <summary>
    /// The saved unlock string has one character per bike, with '1' for unlocked. Without a save it
    /// reads as "10000", only bike 1 unlocked; after bike 3 is unlocked it becomes "10100".
    /// </summary>
    static string Bikes() { return PlayerPrefs.GetString("BMXBIKEUNLOCKERSKEY", "10000"); }

    static bool ShowsLocked(Upgrade u, int bike)
    {
        var locker = u.lockrs[bike - 1].transform;
        // Exactly one of Locked (child 0) and Unlocked (child 1) must be active. The result is
        // whether Locked shows.
        Assert.NotEqual(locker.GetChild(0).gameObject.activeSelf, locker.GetChild(1).gameObject.activeSelf);
        return locker.GetChild(0).gameObject.activeSelf;
    }

    static void AssertShows(Upgrade u, int bike)
    {
        for (int i = 0; i < 5; i++)
        {
            // Only the given bike and its locker are visible; the other four are hidden.
            Assert.Equal(i == bike - 1, u.bikes[i].activeInHierarchy);
            Assert.Equal(i == bike - 1, u.lockrs[i].activeInHierarchy);
        }
    }

    [Fact]
    public void MenuOpensOnItsPageOneAtATimeWithMusicAndTheAdsReport()
    {
        var ui = Load();
        Assert.Equal(new[] { ui.Menu }, Pages(ui).Where(p => p.activeSelf));
        Assert.True(RPlayer.Instance.music.isPlaying);
        Assert.Contains("reached Menu", log.ToString());
        // ShowComplete is included, so pages reached during play also replace whatever page was
        // open.
        foreach (var show in new Action[] { ui.ShowSettings, ui.ShowShop, ui.ShowLevelSelection, ui.ShowUpgrade, ui.ShowComplete })
        {
            show();
            Assert.Single(Pages(ui), p => p.activeSelf);
        }
    }

    [Fact]
    public void PageAskedForFromOutsideOverridesTheDefaultOnce()
    {
        UIManager.Externalload = UIManager.DefaultPage.showShop;
        Assert.Equal(new[] { Load().Shop }, Pages(UIManager.Instance).Where(p => p.activeSelf));
        // The request is used up by the first load; the next load falls back to Menu.
        Assert.True(Load().Menu.activeSelf);
    }

    [Fact]
    public void BackFromUpgradeOpensModeSelectionOverTheMenuOnce()
    {
        GameManager.fromUpgradePage = true;
        var ui = Load();
        Assert.True(ui.Menu.activeSelf && ui.ModeSelection.activeSelf);
        // The flag is cleared after one use, so a second load shows no mode selection.
        Assert.False(Load().ModeSelection.activeSelf);
    }

    [Fact]
    public void PauseFreezesTimeButNotOnTheFailPage()
    {
        var ui = Load();
        ui.OnPauseBtnClick();
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(new[] { ui.Pause }, Pages(ui).Where(p => p.activeSelf));

        // The pause above left time frozen, so it is restarted before checking that the fail page
        // blocks pausing.
        Time.timeScale = 1;
        ui.ShowFail();
        ui.OnPauseBtnClick();
        Assert.Equal(1, Time.timeScale);
        Assert.True(ui.Fail.activeSelf);
        Assert.False(ui.Pause.activeSelf);
    }

    [Fact]
    public void FailAfterCompleteIsIgnoredUntilTheNextLoad()
    {
        var ui = Load();
        ui.ShowLoading();
        Assert.True(ui.Loading.activeSelf);
        Assert.False(RPlayer.Instance.music.isPlaying);
        ui.ShowFail();
        Assert.Equal(new[] { ui.Fail }, Pages(ui).Where(p => p.activeSelf));

        ui.ShowComplete();
        // The test sets the flag itself, as a completed level would.
        LCCheck.completed = true;
        ui.ShowFail();
        Assert.Equal(new[] { ui.Complete }, Pages(ui).Where(p => p.activeSelf));

        // A new load of the menu scene clears LCCheck.completed, so a fail shows again.
        ui = Load();
        ui.ShowFail();
        Assert.True(ui.Fail.activeSelf);
    }

    [Fact]
    public void ShopTurnsOffOwnedItemsAndLabelsFromSavedText()
    {
        PlayerPrefs.SetString("NoAdsRequired", "success");
        PlayerPrefs.SetString("BMXBIKEUNLOCKERSKEY", "11111");
        PlayerPrefs.SetString("BMXRACERLEVELLOCKS", new string('1', 25));
        PlayerPrefs.SetString("allbikes", "OWNED");
        Load().ShowShop();
        // Each saved state that is full turns its button off: "success" for no ads, "11111" for
        // bikes, 25 ones for levels. Bikes with levels stays on because UnlockedCharacters is
        // unset.
        Assert.Equal(new[] { false, false, false, true }, Shop._instance.allBuyBtns.Select(b => b.interactable));
        // Labels are read from the key named by each product id; only "allbikes" is saved, so only
        // the second label reads OWNED and the rest keep "BUY".
        Assert.Equal(new[] { "BUY", "OWNED", "BUY", "BUY" }, new[] { Shop._instance.txt1, Shop._instance.txt2, Shop._instance.txt3, Shop._instance.txt4 }.Select(t => t.text));

        PlayerPrefs.SetInt("UnlockedCharacters", GameManager.TotalCharacters);
        Load().ShowShop();
        // Once the characters are also full, the fourth button turns off too.
        Assert.False(Shop._instance.allBuyBtns[3].interactable);
    }

    [Fact]
    public void ShopButtonsStayOnUntilTheirStateIsFull()
    {
        // Each state is one short of full ("failed", a locked fifth bike, no level string), so no
        // button turns off.
        PlayerPrefs.SetString("NoAdsRequired", "failed");
        PlayerPrefs.SetString("BMXBIKEUNLOCKERSKEY", "11110");
        PlayerPrefs.SetInt("UnlockedCharacters", GameManager.TotalCharacters);
        Load().ShowShop();
        Assert.All(Shop._instance.allBuyBtns, b => Assert.True(b.interactable));
    }

    [Fact]
    public void UnpaidPurchasesGrantNothingAndPaidOnesGrantTheirSlot()
    {
        Load().ShowShop();
        var shop = Shop._instance;
        shop.OnNoAdsClick();
        shop.OnUnlockBikesClick();
        shop.OnUnlockLevelsClick();
        shop.OnUnlockBikesnLevelsClick();
        // Carriage returns are removed so the joined lines match on either line ending.
        Assert.Contains("Not bought: noads\nNot bought: allbikes\nNot bought: alllevels\nNot bought: bikesandlevels", log.ToString().Replace("\r", ""));
        Assert.False(PlayerPrefs.HasKey("NoAdsRequired") || PlayerPrefs.HasKey("BMXBIKEUNLOCKERSKEY") || PlayerPrefs.HasKey("BMXRACERLEVELLOCKS"));

        // paid is internal and visible here through InternalsVisibleTo("Tests") in the Purchaser
        // stub.
        Purchaser.Instance.paid = true;
        shop.OnNoAdsClick();
        Assert.Equal("success", PlayerPrefs.GetString("NoAdsRequired"));
        shop.OnUnlockLevelsClick();
        Assert.Equal(new string('1', 25), PlayerPrefs.GetString("BMXRACERLEVELLOCKS"));
        // The levels purchase leaves the bike string unset, so Bikes still gives the default.
        Assert.Equal("10000", Bikes());
        shop.OnUnlockBikesnLevelsClick();
        Assert.Equal("11111", Bikes());
        Assert.Equal(GameManager.TotalCharacters, PlayerPrefs.GetInt("UnlockedCharacters"));
    }

    [Fact]
    public void ShopBackReturnsToTheOpeningPageOrOnlyCloses()
    {
        var ui = Load();
        ui.ShowShop();
        // When the shop was opened from the menu, Back only closes it and leaves no page open.
        Shop._instance.OnBackClick();
        Assert.DoesNotContain(Pages(ui), p => p.activeSelf);

        ui.ShowUpgrade();
        Upgrade.mee.OnCoinsClick();
        Assert.Equal(new[] { ui.Shop }, Pages(ui).Where(p => p.activeSelf));
        // When the shop was opened from Upgrade's coins, Back returns to Upgrade.
        Shop._instance.OnBackClick();
        Assert.Equal(new[] { ui.Upgrade }, Pages(ui).Where(p => p.activeSelf));
    }

    [Fact]
    public void BrowsingBikesShowsOneWithItsLockerAndKeepsTheChoice()
    {
        var u = OpenUpgrade();
        AssertShows(u, 1);
        Assert.False(ShowsLocked(u, 1));
        Assert.False(u.prev.interactable);
        // With fresh prefs every bike after the first starts locked.
        for (int bike = 2; bike <= 5; bike++)
        {
            u.OnNextBikeClick();
            AssertShows(u, bike);
            Assert.True(ShowsLocked(u, bike));
        }
        Assert.False(u.nxt.interactable);
        // Next at the last bike stays on bike 5.
        u.OnNextBikeClick();
        AssertShows(u, 5);
        u.OnPrevBikeClick();
        AssertShows(u, 4);
        Assert.True(u.nxt.interactable && u.prev.interactable);

        // A new scene opens on bike 4, the last bike browsed, because Upgrade keeps its choice in
        // a static field.
        AssertShows(OpenUpgrade(), 4);
    }

    [Fact]
    public void PrevIsHeldAtBikeOne()
    {
        var u = OpenUpgrade();
        u.OnPrevBikeClick();
        AssertShows(u, 1);
        Assert.False(u.prev.interactable);
        u.OnNextBikeClick();
        AssertShows(u, 2);
    }

    [Fact]
    public void BikeOneDrawsItsLockOnItsOwnLocker()
    {
        PlayerPrefs.SetString("BMXBIKEUNLOCKERSKEY", "01111");
        var u = OpenUpgrade();
        Assert.True(ShowsLocked(u, 1));
    }

    [Fact]
    public void UnlockingPastTheSavedStringChangesNothing()
    {
        PlayerPrefs.SetString("BMXBIKEUNLOCKERSKEY", "100");
        // Only characters already in the string are set, so "100" becomes "111" and is not padded
        // to five.
        Upgrade.UnlockAllBikes_int();
        Assert.Equal("111", Bikes());
    }

    [Fact]
    public void BikesCostTheirPriceAndTooFewCoinsChangeNothing()
    {
        var u = OpenUpgrade();
        // The prices of bikes 2 to 5. For bike 2, 499 coins leaves the balance and the lock
        // unchanged; 500 coins buys it and leaves 0.
        var prices = new[] { 500, 5000, 10000, 25000 };
        for (int bike = 2; bike <= 5; bike++)
        {
            GameManager.SavedCoins = prices[bike - 2] - 1;
            u.OnBuyClick(bike);
            Assert.Equal(prices[bike - 2] - 1, GameManager.SavedCoins);
            Assert.True(u.IsBikeLocked(bike));

            GameManager.SavedCoins = prices[bike - 2];
            u.OnBuyClick(bike);
            Assert.Equal(0, GameManager.SavedCoins);
            Assert.False(u.IsBikeLocked(bike));
            Assert.False(ShowsLocked(u, bike));
        }
    }

    [Fact]
    public void VideosCountDownThenUnlockAndSelectTheBike()
    {
        var u = OpenUpgrade();
        u.OnNextBikeClick();
        u.OnNextBikeClick();
        // Bike 3 needs 3 videos, so the loop runs for 2 and 1 left: the first video shows "Watch
        // 2", the second "Watch 1", and the third, below, unlocks.
        for (int left = StoreManager.VideoCounts[2] - 1; left > 0; left--)
        {
            u.WatchVideoUnlock(3);
            Assert.Equal("Watch " + left + " Video's to Unlock", u.vtext[2].text);
            Assert.True(ShowsLocked(u, 3));
        }
        u.WatchVideoUnlock(3);
        Assert.Equal("10100", Bikes());
        Assert.False(ShowsLocked(u, 3));
        Assert.Equal(1, PlayerPrefs.GetInt(StoreManager.weaponsUnlockSystem[2]));
        // Index 2 is bike 3 counted from zero, the same indexing as StoreManager's arrays.
        Assert.Equal(2, PlayerPrefs.GetInt(StoreManager.selectedWeaponIndex));
    }

    [Fact]
    public void VideoPaysTwoHundredCoinsShownOnThePage()
    {
        var u = OpenUpgrade();
        // The ad stub treats the video as watched and adds 200 coins at once.
        u.OnVideo_200_Coins();
        Assert.Equal(200, GameManager.SavedCoins);
        Assert.Equal("200", u._displaycoins.text);
    }

    [Fact]
    public void SocialFollowsPayOnceEachOnlyOnline()
    {
        var u = OpenUpgrade();
        Application.internetReachability = NetworkReachability.NotReachable;
        // While offline a follow pays nothing and its button stays.
        u.SocialEvents(1);
        Assert.Equal(0, GameManager.SavedCoins);
        Assert.True(u.SocialButtons[0].activeSelf);

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        for (int n = 1; n <= 3; n++)
            u.SocialEvents(n);
        // Three follows at 500 coins each give 1500. On the next open all three buttons are
        // hidden.
        Assert.Equal(1500, GameManager.SavedCoins);
        Assert.Contains("Opening https://twitter.com/", log.ToString());
        Assert.Contains("Opening https://www.youtube.com/", log.ToString());
        Assert.All(OpenUpgrade().SocialButtons, b => Assert.False(b.activeSelf));
    }

    [Fact]
    public void FacebookShareUnlocksBikeTwoOnlyOnline()
    {
        var u = OpenUpgrade();
        Application.internetReachability = NetworkReachability.NotReachable;
        u.FBShareToUnlockVeh();
        Assert.Equal("10000", Bikes());

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        u.FBShareToUnlockVeh();
        // Sharing unlocks bike 2, the second character of the string.
        Assert.Equal("11000", Bikes());
        Assert.Contains("Shared on Facebook", log.ToString());
        Assert.False(ShowsLocked(u, 2));
    }

    [Fact]
    public void UnlockAllBikesByPaidPurchaseRedrawsAndThenTurnsOff()
    {
        var u = OpenUpgrade();
        u.OnNextBikeClick();
        // Unpaid, the purchase changes nothing and the button stays on.
        u.UnlockAllBikes();
        Assert.Equal("10000", Bikes());
        Assert.True(u.unlockall.interactable);

        Purchaser.Instance.paid = true;
        u.UnlockAllBikes();
        Assert.Equal("11111", Bikes());
        Assert.False(ShowsLocked(u, 2));
        // After the paid purchase a newly opened page shows the button off.
        Assert.False(OpenUpgrade().unlockall.interactable);
    }

    [Fact]
    public void WeekendOfferComesFirstThenEveryThirdTime()
    {
        // The query runs inside Assert.Equal, opening a new scene for each element. From a count
        // of 3 the offer shows on the first open and then on every third: true, false, false,
        // true.
        var shown = Enumerable.Range(0, 4).Select(_ => OpenUpgrade(true).Weekendobj.activeSelf);
        Assert.Equal(new[] { true, false, false, true }, shown);

        // The opens above changed the count, so it is reset before each further case.
        Upgrade.WeekendOfferCount = 3;
        Assert.False(OpenUpgrade(false).Weekendobj.activeSelf);
        Upgrade.WeekendOfferCount = 3;
        PlayerPrefs.SetInt("Offer", 1);
        // A saved Offer of 1 keeps the offer hidden even on a discount day.
        Assert.False(OpenUpgrade(true).Weekendobj.activeSelf);
    }

    [Fact]
    public void CoinsTextFollowsTheBalanceOnlyWhileThePageIsOpen()
    {
        GameManager.SavedCoins = 10;
        var u = OpenUpgrade();
        Assert.Equal("10", u._displaycoins.text);
        GameManager.SavedCoins = 42;
        // While the page is open, a change of balance reaches the label through _CashUpdate.
        Assert.Equal("42", u._displaycoins.text);
        UIManager.Instance.ShowMenu();
        GameManager.SavedCoins = 7;
        // After the page closes the label no longer follows the balance.
        Assert.Equal("42", u._displaycoins.text);
    }

    [Fact]
    public void UpgradeBackGoesToLevelSelection()
    {
        var u = OpenUpgrade();
        u.OnBackClick();
        Assert.Equal(new[] { UIManager.Instance.LevelSelection }, Pages(UIManager.Instance).Where(p => p.activeSelf));
    }

    [Fact]
    public void UsingABikeKeepsItShowsLoadingAndLoadsCharacterSelection()
    {
        string loaded = null;
        Action<string> onLoad = name => loaded = name;
        SceneManager.sceneLoading += onLoad;
        OpenUpgrade().UsingBike(3);
        // sceneLoading is static, so the handler is removed before later tests run.
        SceneManager.sceneLoading -= onLoad;
        Assert.Equal(3, GameManager.selectedbike);
        Assert.True(UIManager.Instance.Loading.activeSelf);
        Assert.Equal("CharacterSelection", loaded);
    }

    [Theory]
    [InlineData(3, -1, 3)]
    [InlineData(3, 5, 5)]
    [InlineData(2, 6, 2)]
    public void BikeMaterialTakesTheBikeOrOverrideColour(int bike, int overrideColour, int expected)
    {
        GameManager.selectedbike = bike;
        var colors = MenuScene.Bike();
        // With -1 the bike's own colour is used; case (3, 5, 5) expects override 5 to win, and
        // case (2, 6, 2) expects 6, beyond the five colours, to leave bike 2's colour.
        colors.currentcolor = overrideColour;
        colors.gameObject.SetActive(true);
        Assert.Equal(new[] { colors.col1, colors.col2, colors.col3, colors.col4, colors.col5 }[expected - 1], colors.mat.color);
    }
}
