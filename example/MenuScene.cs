/*
 * Builds in code the object tree that the menu scripts expect, so the console example and the
 * tests can run them without the engine. Build makes the managers first, then the eleven UIManager
 * pages, then wires the Shop and Upgrade scripts to children of their pages, setting each public
 * field before anything runs. Bike makes a separate inactive bike object whose UpgradeColors only
 * runs when its caller activates it. Both methods leave their results inactive, so the caller
 * decides when the lifecycle starts.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes as the engine would load them: every object that the scripts' fields name, built
/// under an inactive root, so that activating the root runs the lifecycle as on a load.
/// </summary>
public static class MenuScene
{
    public static GameObject Build()
    {
        var root = new GameObject("Scene");
        // With the root inactive, AddComponent runs no Awake, OnEnable or Start. If the root were
        // active, each script would start at once, before fields such as productIds or the page
        // references below had been filled in.
        root.SetActive(false);

        var ads = Child(root, "AdsManager").AddComponent<AdsManager>();
        // The order is the slot number that Purchaser.BuyProductID indexes with: slot 4 is
        // "noads", 5 "allbikes", 6 "alllevels" and 7 "bikesandlevels". Reordering changes which
        // product a purchase names.
        var ids = new[] { "product0", "product1", "product2", "product3", "noads", "allbikes", "alllevels", "bikesandlevels" };
        ads.productIds = new AdsManager.Product[ids.Length];
        for (int i = 0; i < ids.Length; i++)
            ads.productIds[i] = new AdsManager.Product { id = ids[i] };
        Child(root, "Purchaser").AddComponent<Purchaser>();
        var player = Child(root, "RPlayer").AddComponent<RPlayer>();
        player.music = player.gameObject.AddComponent<AudioSource>();
        player.sound = player.gameObject.AddComponent<AudioSource>();
        player.click = new AudioClip { name = "click" };
        var social = Child(root, "SocialButtonEvents").AddComponent<SocialButtonEvents>();
        // SocialButtonEvents passes these to Application.OpenURL, whose stub logs "Opening " and
        // the address; a test looks for those lines.
        social.twitterUrl = "https://twitter.com/";
        social.facebookUrl = "https://www.facebook.com/";
        social.youtubeUrl = "https://www.youtube.com/";
        Child(root, "FacebookHandler").AddComponent<FacebookHandler>();

        var ui = Child(root, "UIManager").AddComponent<UIManager>();
        // Menu is the page shown on load unless something outside asks for another, as the tests
        // on Externalload and fromUpgradePage show.
        ui.showingpage = UIManager.DefaultPage.showMenu;
        // Each page is built inactive, so after the load only the page UIManager turns on is
        // visible. A test checks that Menu is then the only active page.
        ui.Menu = Page(root, "Menu");
        ui.PauseButt = Page(root, "PauseButt");
        ui.Setting = Page(root, "Setting");
        ui.Shop = Page(root, "Shop");
        ui.LevelSelection = Page(root, "LevelSelection");
        ui.Upgrade = Page(root, "Upgrade");
        ui.Pause = Page(root, "Pause");
        ui.Fail = Page(root, "Fail");
        ui.Complete = Page(root, "Complete");
        ui.Loading = Page(root, "Loading");
        ui.ModeSelection = Page(root, "ModeSelection");

        // The Shop page is inactive, so the Shop script's Awake and Start wait until that page is
        // first shown.
        var shop = ui.Shop.AddComponent<Shop>();
        shop.title = Child(ui.Shop, "Title");
        shop.backbtn = Child(ui.Shop, "Back");
        // This order fixes the button and label index: 0 no ads, 1 all bikes, 2 all levels, 3
        // bikes with levels. The tests compare allBuyBtns and txt1 to txt4 in that order.
        var icons = new[] { Child(ui.Shop, "NoAds"), Child(ui.Shop, "AllBikes"), Child(ui.Shop, "AllLevels"), Child(ui.Shop, "BikesAndLevels") };
        shop.icn1 = icons[0]; shop.icn2 = icons[1]; shop.icn3 = icons[2]; shop.icn4 = icons[3];
        shop.allBuyBtns = new Button[4];
        var labels = new Text[4];
        for (int i = 0; i < 4; i++)
        {
            shop.allBuyBtns[i] = icons[i].AddComponent<Button>();
            // The Button and Text sit on the same icon, so the example prints each icon's label
            // and [on] or [off] on one line.
            labels[i] = icons[i].AddComponent<Text>();
        }
        shop.txt1 = labels[0]; shop.txt2 = labels[1]; shop.txt3 = labels[2]; shop.txt4 = labels[3];

        var upgrade = ui.Upgrade.AddComponent<Upgrade>();
        upgrade.title = Child(ui.Upgrade, "Title");
        upgrade.back = Child(ui.Upgrade, "Back");
        upgrade.coins = Child(ui.Upgrade, "Coins");
        upgrade._displaycoins = upgrade.coins.AddComponent<Text>();
        upgrade.bikes = new GameObject[5];
        upgrade.lockrs = new GameObject[5];
        upgrade.vtext = new Text[5];
        for (int i = 0; i < 5; i++)
        {
            upgrade.bikes[i] = Child(ui.Upgrade, "Bike" + (i + 1));
            upgrade.lockrs[i] = Child(ui.Upgrade, "Locker" + (i + 1));
            // Locked is created before Unlocked, so it is child 0 and Unlocked is child 1. The
            // tests' ShowsLocked reads the lock state from these indices.
            var locked = Child(upgrade.lockrs[i], "Locked");
            Child(upgrade.lockrs[i], "Unlocked");
            // Only bikes 3 to 5 get a videos-left label, matching StoreManager.VideoCounts, which
            // gives bikes 1 and 2 no videos; vtext[0] and vtext[1] stay null.
            if (i >= 2)
                upgrade.vtext[i] = Child(locked, "VideosLeft").AddComponent<Text>();
        }
        upgrade.cycle1 = upgrade.bikes[0]; upgrade.cycle2 = upgrade.bikes[1]; upgrade.cycle3 = upgrade.bikes[2];
        upgrade.cycle4 = upgrade.bikes[3]; upgrade.cycle5 = upgrade.bikes[4];
        upgrade.prev = Child(ui.Upgrade, "Prev").AddComponent<Button>();
        upgrade.nxt = Child(ui.Upgrade, "Next").AddComponent<Button>();
        upgrade.unlockall = Child(ui.Upgrade, "UnlockAll").AddComponent<Button>();
        upgrade.SocialButtons = new[] { Child(ui.Upgrade, "Twitter"), Child(ui.Upgrade, "Facebook"), Child(ui.Upgrade, "YouTube") };
        // The weekend offer is a page of its own, inactive under Upgrade, so it shows only when
        // Upgrade turns it on.
        upgrade.Weekendobj = Page(ui.Upgrade, "WeekendOffer");
        // This is the same Shop page that UIManager holds, so opening the shop from the Upgrade
        // page and returning goes through one object.
        upgrade.ShopNew = ui.Shop;
        return root;
    }

    /// <summary>
    /// Stands for the scenes that the menu loads, which are not here: only the bike that carries
    /// UpgradeColors, with its shared material and five colours.
    /// </summary>
    public static UpgradeColors Bike()
    {
        var bike = new GameObject("Bike");
        // The bike is kept inactive so a caller can set currentcolor and selectedbike before
        // activation runs UpgradeColors.
        bike.SetActive(false);
        var colors = bike.AddComponent<UpgradeColors>();
        colors.mat = new Material { name = "BikeMaterial" };
        // The five colours are red, blue, green, yellow and black, one per bike number. Tests pick
        // the expected colour by the bike number less one.
        colors.col1 = new Color(1, 0, 0);
        colors.col2 = new Color(0, 0, 1);
        colors.col3 = new Color(0, 1, 0);
        colors.col4 = new Color(1, 1, 0);
        colors.col5 = new Color(0, 0, 0);
        return colors;
    }

    /// <summary>
    /// Setting transform.parent appends the new object to the end of the parent's child list, so
    /// the order of Child calls decides every GetChild index.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>
    /// An inactive page makes everything under it inactive in the hierarchy, whatever the
    /// children's own state, until the page is set active.
    /// </summary>
    static GameObject Page(GameObject parent, string name)
    {
        var page = Child(parent, name);
        page.SetActive(false);
        return page;
    }
}
