// The menu scene's garage and shops: the garage on the home panel, the upgrade menu, the flag shop, the special powers and the in-app store, with their main-menu buttons.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Garage;
using WelbeVel.IAP;
using WelbeVel.IAP.SpecialOffers.UI;
using WelbeVel.IAP.UI;
using WelbeVel.UI;

public static partial class Scenes
{
    /// <summary>
    /// Used both to register the menus and as the OpenMenuButton and ShipStatsUI targets.
    /// </summary>
    public const string UpgradeMenu = "Upgrade", FlagMenu = "FlagShop", SpecialsMenu = "SpecialPowers", StoreMenu = "Store";

    // What the special-power shop sells: amount per purchase, price and currency.
    static readonly (SpecialType type, int amount, int price, CurrencyType currency)[] SpecialPowerPacks =
    {
        (SpecialType.Torpedo, 3, 1500, CurrencyType.SoftCurrency),
        (SpecialType.Missile, 3, 2000, CurrencyType.SoftCurrency),
        (SpecialType.Repair, 2, 1000, CurrencyType.SoftCurrency),
        (SpecialType.Airstrike, 1, 10, CurrencyType.HardCurrency),
    };

    /// <summary>
    /// AddShopData and AddIapCatalogue run before any panel is built.
    /// </summary>
    static partial void BuildShopArea(Transform canvas, RectTransform main, List<MenuInfo> menus, Database database)
    {
        AddShopData(database);
        AddIapCatalogue();
        // BuildGarage fills stats with one bar per upgrade slot, and BuildUpgradeMenu reads that
        // list. Swapping the two calls would give an upgrade menu with no rows.
        var stats = new List<ShipStatsUI>();
        var garage = BuildGarage(main, database, stats);
        menus.Add(Menu(UpgradeMenu, "Upgrade", BuildUpgradeMenu(canvas, garage, stats)));
        menus.Add(Menu(FlagMenu, "Flags", BuildFlagShop(canvas)));
        menus.Add(Menu(SpecialsMenu, "Special Powers", BuildSpecialPowers(canvas)));
        menus.Add(Menu(StoreMenu, "Store", BuildStore(canvas)));
        // The scene's own "FlagshopBTN" and "iap_btn" are hidden by MenuManager; these open the same menus.
        Ui("FlagShopButton", main).gameObject.AddComponent<OpenMenuButton>().MenuName = FlagMenu;
        Ui("SpecialPowersButton", main).gameObject.AddComponent<OpenMenuButton>().MenuName = SpecialsMenu;
        Ui("StoreButton", main).gameObject.AddComponent<OpenMenuButton>().MenuName = StoreMenu;
        // IAPMessage sits on its own root object.
        new GameObject("IAPMessage").AddComponent<IAPMessage>();
    }

    // The garage: GarageMenu "Shop" spawning each shop ship from its boat prefab onto the garage stand, its name, prices, stats, purchase buttons, camera and touch panel.
    static GarageMenu BuildGarage(RectTransform main, Database database, List<ShipStatsUI> stats)
    {
        var boat = Prefab(database, "GarageShip");
        boat.AddComponent<Rigidbody>();
        var player = boat.AddComponent<GaragePlayer>();
        // Both garage shaders are new Shader objects told apart only by name.
        player.selectedShader = new Shader { name = "Selected" };
        player.LockedShader = new Shader { name = "Locked" };
        player.DefaultGunMaterial = Mat("gun");
        var spawner = Child("FlagSpawner", boat.transform).AddComponent<FlagSpawner>();
        spawner.FlagPrefab = Prefab(database, "Flag");
        spawner.FlagPrefab.AddComponent<SkinnedMeshRenderer>().sharedMaterials = new[] { Mat("flag") };
        // The chained assignment gives the spawner's DefaultFlag and the flag prefab's Default the
        // same texture. Resources.Load returns null if "Flags/Default_Texture" is absent.
        spawner.FlagPrefab.AddComponent<Flag>().Default = spawner.DefaultFlag = Resources.Load<Texture>("Flags/Default_Texture");

        var panel = Ui("Garage", main);
        var garage = panel.gameObject.AddComponent<GarageMenu>();
        garage.ID = "Shop";
        garage.BoatPrefab = boat;
        // The stand is a root object outside the canvas, and the shop camera below targets it.
        garage.ItemParent = new GameObject("GarageStand").transform;
        garage.ItemName = Label("ShipName", panel);
        garage.NextButton = UiButton("NextShip", panel);
        garage.PreviousButton = UiButton("PreviousShip", panel);
        garage.AdOffer = Ui("AdOffer", panel).gameObject;
        var buy = Ui("BuyPanel", panel);
        // The label "" is not null, so each buy button still gets an empty Label child.
        garage.HardCurrencyButton = UiButton("BuyWithGold", buy, "");
        garage.SoftCurrencyButton = UiButton("BuyWithCash", buy, "");
        // Builds two price labels, HardCurrencyPrice and SoftCurrencyPrice. Each reads back the
        // Text that Label just added.
        foreach (var currency in new[] { CurrencyType.HardCurrency, CurrencyType.SoftCurrency })
        {
            var price = Label(currency + "Price", buy).gameObject.AddComponent<ItemPriceUI>();
            price.GarageMenu = garage;
            price.Currency = currency;
            price.CurrencyText = price.GetComponent<Text>();
        }
        var lockIcon = Ui("LockIcon", panel).gameObject;
        var purchaseOnly = Label("PurchaseOnly", panel, "PURCHASE ONLY!").gameObject;
        var dailyRewards = Label("DailyRewardsLabel", panel, "DAILY REWARDS").gameObject;
        garage.DailyRewardText = Label("DailyRewardText", dailyRewards.transform);
        // Each garage event switches an object through SetActive(bool). IAPOnlyInvert shows or
        // hides the whole buy panel, the opposite way to the PURCHASE ONLY! label.
        garage.Itemlocked.AddListener(lockIcon.SetActive);
        garage.IAPOnly.AddListener(purchaseOnly.SetActive);
        garage.IAPOnlyInvert.AddListener(buy.gameObject.SetActive);
        garage.DailyRewards.AddListener(dailyRewards.SetActive);

        // The same touch panel drives both the garage's item rotation and the shop camera.
        var touch = Ui("TouchPanel", panel).gameObject.AddComponent<CameraTouchPanel>();
        touch.multiplier = 2;
        touch.drag = 4;
        garage.CameraTouchPanel = touch;
        garage.CanRotateItem = true;
        garage.ShopCamera = new GameObject("ShopCamera").AddComponent<ShopCamera>();
        garage.ShopCamera.Target = garage.ItemParent.gameObject;
        garage.ShopCamera.TouchPanel = touch;

        // CurrentShipUI reads the texts under its grandparent, the garage panel.
        var current = Ui("CurrentShip", Ui("ShipInfo", panel)).gameObject.AddComponent<CurrentShipUI>();
        current.GarageMenu = garage;
        current.NameTexts = new[] { Label("Name", current.transform) };
        current.Flags = new[] { Ui("Flag", current.transform).gameObject.AddComponent<Image>() };

        // One stat bar per UpgradeSlotType value, in enum order. That order is also the stats
        // list's order and thus the upgrade rows' toggle indices.
        foreach (UpgradeSlotType slot in Enum.GetValues(typeof(UpgradeSlotType)))
        {
            var bar = Ui(slot + "Stat", panel);
            var stat = bar.gameObject.AddComponent<ShipStatsUI>();
            stat.GarageMenu = garage;
            stat.SlotType = slot;
            stat.Button = bar.gameObject.AddComponent<Button>();
            // The bar's button opens the upgrade menu by name.
            stat.UpgradeMenu = UpgradeMenu;
            stat.LevelSliderCurrent = Ui("Current", bar).gameObject.AddComponent<Image>();
            stat.LevelSliderUpgrade = Ui("Upgrade", bar).gameObject.AddComponent<Image>();
            stat.Captain = Ui("Captain", bar).gameObject.AddComponent<Image>();
            stat.BarValue = Label("Value", bar);
            stat.Level = Label("Level", bar);
            stat.FillDuration = 0.3f;
            stats.Add(stat);
        }
        return garage;
    }

    // The upgrade menu: a toggle group selecting one slot (none at first), and per slot an UpgradeItemUI with its level pips and buy button.
    static RectTransform BuildUpgradeMenu(Transform canvas, GarageMenu garage, List<ShipStatsUI> stats)
    {
        var panel = Ui("UpgradeMenu", canvas);
        var group = panel.gameObject.AddComponent<UIToggleGroup>();
        Set(group, "selectedIndex", -1);
        group.UIButtons = new UIButton[stats.Count];
        // Row i, its toggle button i and ToggleGroupIndex i all belong to stats[i]. With four slot
        // types, for example, rows 0..3 follow the enum.
        for (int i = 0; i < stats.Count; i++)
        {
            var row = Ui(stats[i].SlotType + "Upgrade", panel);
            group.UIButtons[i] = UiButton("SelectSlot", row);
            var item = row.gameObject.AddComponent<UpgradeItemUI>();
            item.GarageMenu = garage;
            item.ShipStatsUI = stats[i];
            item.UIToggleGroup = group;
            item.ToggleGroupIndex = i;
            item.SlotType = stats[i].SlotType;
            item.UpradeButton = UiButton("BuyUpgrade", row, "");
            item.GoldIcon = Ui("GoldIcon", row).gameObject;
            item.MoneyIcon = Ui("MoneyIcon", row).gameObject;
            item.UpgradeBarImages = new Image[5];
            item.UpgradeText = new Text[5];
            // Five pips, Pip1..Pip5, with labels "+1" to "+5".
            for (int level = 0; level < 5; level++)
            {
                item.UpgradeBarImages[level] = Ui("Pip" + (level + 1), row).gameObject.AddComponent<Image>();
                item.UpgradeText[level] = Label("NextLevel" + (level + 1), row, "+" + (level + 1));
            }
            item.UnlockedColor = Color.green;
            item.LockedColor = Color.yellow;
        }
        AddBackButton(panel);
        return panel;
    }

    // The flag shop: two flag slots per page (each with its "Purchase" and "Owned" marks), page count, next and previous, and the category tabs.
    static RectTransform BuildFlagShop(Transform canvas)
    {
        var panel = Ui("FlagShop", canvas);
        var shop = panel.gameObject.AddComponent<FlagShop>();
        shop.CurrentFlagImage = Ui("CurrentFlag", panel).gameObject.AddComponent<Image>();
        shop.Icons = new Image[2];
        // Two flag slots; the texts "25" and "OWNED" are fixed labels.
        for (int i = 0; i < shop.Icons.Length; i++)
        {
            var slot = UiButton("FlagSlot" + (i + 1), panel);
            shop.Icons[i] = Ui("Icon", slot.transform).gameObject.AddComponent<Image>();
            Label("Purchase", slot.transform, "25");
            Label("Owned", slot.transform, "OWNED");
            // The copy is needed because a for loop shares one i across all lambdas. Without it
            // both slots would call Purchase(2).
            int index = i;
            slot.onClick.AddListener(() => shop.Purchase(index));
        }
        shop.TextPageCount = Label("PageCount", panel);
        shop.NextButton = UiButton("NextPage", panel);
        shop.NextButton.onClick.AddListener(shop.Next);
        shop.PreviousButton = UiButton("PreviousPage", panel);
        shop.PreviousButton.onClick.AddListener(shop.Previous);
        UiButton("Special", panel).onClick.AddListener(shop.ShowSpecial);
        UiButton("National", panel).onClick.AddListener(shop.ShowNational);
        AddBackButton(panel);
        return panel;
    }

    // The special-power shop: a buy button per pack and the count of each power.
    static RectTransform BuildSpecialPowers(Transform canvas)
    {
        var panel = Ui("SpecialPowers", canvas);
        // One row per pack, named after its power. Torpedo, for example, sells 3 for 1500 soft
        // currency.
        foreach (var pack in SpecialPowerPacks)
        {
            var row = Ui(pack.type + "Power", panel);
            var buy = UiButton("Buy", row).gameObject.AddComponent<PurchaseSpecialPower>();
            buy.SpecialType = pack.type;
            buy.PowerUpAmount = pack.amount;
            buy.Price = pack.price;
            buy.currencyType = pack.currency;
            buy.PriceText = Label("Price", buy.transform);
            // The count label turns red from white in its empty state; it reads the Text that
            // Label added.
            var count = Label("Count", row).gameObject.AddComponent<SpecialPowerNotification>();
            count.SpecialType = pack.type;
            count.NotificationText = count.GetComponent<Text>();
            count.NormalColor = Color.white;
            count.EmptyColor = Color.red;
        }
        AddBackButton(panel);
        return panel;
    }

    // The in-app store: the gold pack that the daily offer puts on sale, the gold chest, no-ads, the current and a random special offer, and restore.
    static RectTransform BuildStore(Transform canvas)
    {
        var panel = Ui("Store", canvas);
        var gold = IapButton<IAPButtonSpecialOffer>("GoldPack", panel, GoldProduct);
        gold.DiscountGameObject = Ui("Discount", gold.transform).gameObject;
        gold.DiscountText = Label("DiscountText", gold.DiscountGameObject.transform);
        gold.TimerObject = Ui("Timer", gold.transform).gameObject;
        gold.TimerText = Label("TimerText", gold.TimerObject.transform);
        gold.DefaultPriceGameObject = Ui("DefaultPrice", gold.transform).gameObject;
        gold.DefaultPrice = Label("DefaultPriceText", gold.DefaultPriceGameObject.transform);
        IapButton<IAPButtonDefault>("GoldChest", panel, GoldChestProduct);
        IapButton<IAPButtonDefault>("NoAds", panel, NoAdsProductId);
        // Both offer buttons take an empty product id and put their texts in an offer box.
        // SpecialOfferGameObject is the title's parent, which depends on offerBox being true.
        foreach (var offer in new[] { IapButton<IAPButtonCurrentSpecialOffer>("CurrentOffer", panel, "", true), IapButton<IAPButtonRandomSpecialOffer>("RandomOffer", panel, "", true) })
            offer.SpecialOfferGameObject = offer.TitelText.transform.parent.gameObject;
        UiButton("RestorePurchases", panel).gameObject.AddComponent<IAPButtonRestorePurchases>();
        AddBackButton(panel);
        return panel;
    }

    // An IAP button (UIButton with its title, price, description and picture); the texts of an offer button sit in its offer box.
    static T IapButton<T>(string name, Transform parent, string productId, bool offerBox = false) where T : IAPButtonDefault
    {
        var button = UiButton(name, parent);
        var iap = button.gameObject.AddComponent<T>();
        iap.ProductId = productId;
        // With offerBox the four texts and picture go under a separate "OfferBox" object;
        // otherwise they go on the button itself.
        var texts = offerBox ? Ui("OfferBox", button.transform) : button.transform;
        iap.TitelText = Label("Title", texts);
        iap.PriceText = Label("Price", texts);
        iap.DescriptionText = Label("Description", texts);
        iap.Image = Ui("Picture", texts).gameObject.AddComponent<Image>();
        return iap;
    }

    /// <summary>
    /// Adds a Text to a new object; the text defaults to empty.
    /// </summary>
    static Text Label(string name, Transform parent, string text = "")
    {
        var label = Ui(name, parent).gameObject.AddComponent<Text>();
        label.text = text;
        return label;
    }

    // A UIButton; with a label text, its Text child.
    static UIButton UiButton(string name, Transform parent, string label = null)
    {
        var button = Ui(name, parent).gameObject.AddComponent<UIButton>();
        // Only null skips the Text child; an empty string still creates one.
        if (label != null)
            button.Text = Label("Label", button.transform, label);
        return button;
    }
}
