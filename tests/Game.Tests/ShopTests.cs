// Garage, ship purchase, upgrades, flag shop, special powers and the in-app store (jobs 7-12), tapped from the start.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelbeVel.Garage;
using WelbeVel.IAP;
using WelbeVel.IAP.SpecialOffers;
using WelbeVel.UI;
using Xunit;

/// <summary>
/// Base for the shop tests: each helper finds scene objects by name or type, so it reads whatever
/// the last Tap or engine step left in the scene.
/// </summary>
public abstract class ShopRun : GameRun
{
    /// <summary>
    /// Looks up the item select registered as "Shop" and casts it to GarageMenu. The cast throws if
    /// that instance is of another kind.
    /// </summary>
    protected static GarageMenu Garage { get { return (GarageMenu)ItemSelect<GaragePlayer>.GetInstance("Shop"); } }
    protected static string CurrentMenu { get { return MenuManager.Instance.currentMenu.Id; } }
    /// <summary>
    /// Reads MessageMenu off the current menu's rect, so it is only useful while a message box is
    /// the current menu; under any other menu GetComponent gives null.
    /// </summary>
    protected static MessageMenu Box { get { return MenuManager.Instance.currentMenu.MenuRect.GetComponent<MessageMenu>(); } }

    // The active component on the object of that name (under a parent of that name).
    protected static T Named<T>(string name, string parent = null) where T : Component
    {
        // FindObjectsOfType returns only active objects, and Single throws on zero or several
        // matches. A name therefore has to be unique among active objects, or unique under the
        // given parent.
        return UnityEngine.Object.FindObjectsOfType<T>().Single(c => c.name == name && (parent == null || c.transform.parent.name == parent));
    }

    // A tap as the event system delivers it: nothing on an inactive or non-interactable button.
    protected static void Tap(Button button)
    {
        // The event data has no event system, and OnPointerClick runs the button's own checks. The
        // engine is then stepped once before the caller reads any state.
        button.OnPointerClick(new PointerEventData(null));
        EngineHost.Step();
    }

    /// <summary>
    /// Resolves the button through Named, so the same uniqueness rule applies.
    /// </summary>
    protected static void Tap(string name, string parent = null) { Tap(Named<Button>(name, parent)); }

    protected static void CloseBox()
    {
        // Presses the first confirm button of the box that is current; it needs a message box
        // open, because Box reads the current menu.
        Tap(Box.ConfirmButton[0]);
    }

    protected static Material[] Materials(string name, Transform root)
    {
        // GetComponentsInChildren includes root itself, and First throws if no renderer has that
        // name. sharedMaterials is read so the check does not create material copies.
        return root.GetComponentsInChildren<MeshRenderer>().First(r => r.name == name).sharedMaterials;
    }
}

public class GarageTests : ShopRun
{
    [Fact]
    public void TheGarageShowsEachShipNextAndPreviousChangeItAndADragTurnsIt()
    {
        Start();
        Assert.Equal(5, Garage.Items.Count);
        Assert.Equal("Panzer III", Garage.ItemName.text);
        Assert.Equal("铠装坦克 III", Named<CurrentShipUI>("CurrentShip").NameTexts[0].text);
        Assert.Equal("German", Named<CurrentShipUI>("CurrentShip").Flags[0].sprite.name);
        Assert.Equal(("50", "等级<Size=18>0</size>"), (Named<ShipStatsUI>("ArmorStat").BarValue.text, Named<ShipStatsUI>("ArmorStat").Level.text));
        Assert.False(Garage.HardCurrencyButton.gameObject.activeSelf);

        int shown = 0;
        // Counts OnItemChanged raises, so each Next or Previous tap below must raise it exactly
        // once.
        Garage.OnItemChanged += () => shown++;
        Tap(Garage.NextButton);
        Assert.Equal(1, shown);
        Assert.Equal(("Tiger", "泰格号"), (Garage.ItemName.text, Named<CurrentShipUI>("CurrentShip").NameTexts[0].text));
        // The locked Tiger is priced at 50 gold or 12,000 cash and shows the lock icon.
        Assert.Equal(("50", "12,000"), (Named<Text>("HardCurrencyPrice").text, Named<Text>("SoftCurrencyPrice").text));
        Assert.True(Garage.HardCurrencyButton.gameObject.activeInHierarchy && Named<RectTransform>("LockIcon") != null);
        // Browsing alone changes the account's ship index, which points into Database.Tanks.
        Assert.Equal(Scenes.Tiger, Database.Instance.Tanks[Account.Instance.CurrentShipIndex].ID);
        // Only the shown ship's object stays active.
        Assert.Equal(new[] { false, true, false, false, false }, Garage.Items.Select(i => i.gameObject.activeSelf));

        // A locked ship's stat bar opens nothing; the owned one's opens the upgrade menu.
        Tap("ArmorStat");
        Assert.Equal(Scenes.MainMenu, CurrentMenu);
        // From Tiger, one Previous goes back to Panzer III and the next reaches Panther. The count
        // is then 3: one Next plus two Previous taps.
        Tap(Garage.PreviousButton);
        Tap(Garage.PreviousButton);
        Assert.Equal(("Panther", 3), (Garage.ItemName.text, shown));
        // Next from Panther lands on the owned Panzer III, whose stat bar now opens the upgrade
        // menu.
        Tap(Garage.NextButton);
        Tap("ArmorStat");
        Assert.Equal(Scenes.UpgradeMenu, CurrentMenu);

        // A 30-pixel horizontal drag, then 10 frames. The range rejects both no turn and a turn
        // past a quarter.
        Garage.CameraTouchPanel.OnDrag(new PointerEventData(null) { delta = new Vector2(30, 0) });
        EngineHost.Run(10);
        Assert.InRange(Garage.CurrentItem.transform.localEulerAngles.y, 0.5f, 90f);
        Assert.InRange(Garage.ShopCamera.transform.eulerAngles.y, 0.5f, 90f);
    }

    // Database.Tanks may hold ships the shop doesn't list; the account keeps the chosen ship's Database index, as the missions read it.
    [Fact]
    public void TheChosenShipIsTheDatabaseShipAMissionTakes()
    {
        // Inserts an extra entry at the front of Database.Tanks on every load of the GUI scene.
        // Database indices then run one ahead of the shop's indices.
        UnityEngine.Events.UnityAction<Scene, LoadSceneMode> addEnemyShip = (scene, mode) =>
        {
            if (scene.name == "GUI") Database.Instance.Tanks.Insert(0, new Database.Tank { ID = "Enemy_Gunboat" });
        };
        SceneManager.sceneLoaded += addEnemyShip;
        // The handler is removed in finally so the extra ship does not leak into later tests.
        try
        {
            Start();
            Assert.Equal("Panzer III", Garage.ItemName.text);
            Tap(Garage.NextButton);
            // Tiger is shop item 1 but Database entry 2, because of the inserted entry.
            Assert.Equal(Scenes.Tiger, Database.Instance.Tanks[Account.Instance.CurrentShipIndex].ID);

            Account.Instance.SaveShipIndex();
            Restart();
            // After the restart the shop shows Tiger at its own index 1, while the account keeps
            // Database index 2.
            Assert.Equal(("Tiger", 1), (Garage.ItemName.text, Garage.CurrentItemIndex));
            Assert.Equal(2, Account.Instance.CurrentShipIndex);
        }
        finally { SceneManager.sceneLoaded -= addEnemyShip; }
    }
}

public class ShipPurchaseTests : ShopRun
{
    [Fact]
    public void AShipIsBoughtWithGoldOrCashAndKeptButTooLittleIsRefused()
    {
        Start();
        // 10 gold against Tiger's price of 50. The box shows the message and title keys as they
        // stand.
        Account.Instance.HardCurrency = 10;
        Tap(Garage.NextButton);
        Tap(Garage.HardCurrencyButton);
        Assert.Equal((Scenes.OkayBox, "Messages/Not Enough Gold Message", "Messages/Insufficient Funds Title"), (CurrentMenu, Box.Text.text, Box.TitelText.text));
        CloseBox();
        Assert.False(Garage.CurrentItem.ShipStats.Unlocked);

        // 60 gold minus the 50 price leaves 10. Once the ship is owned, both price buttons hide.
        Account.Instance.HardCurrency = 60;
        Tap(Garage.HardCurrencyButton);
        Assert.Equal(10, Account.Instance.HardCurrency);
        Assert.True(Garage.CurrentItem.ShipStats.Unlocked);
        Assert.False(Garage.HardCurrencyButton.gameObject.activeSelf || Garage.SoftCurrencyButton.gameObject.activeSelf);

        Tap(Garage.NextButton);
        // The next ship costs 30,000 cash: 29,999 is refused, while exactly 30,000 is accepted and
        // leaves 0.
        Account.Instance.SoftCurrency = 29999;
        Tap(Garage.SoftCurrencyButton);
        Assert.Equal("Messages/Not Enough Cash Message", Box.Text.text);
        CloseBox();
        Account.Instance.SoftCurrency = 30000;
        Tap(Garage.SoftCurrencyButton);
        Assert.Equal((0, true), (Account.Instance.SoftCurrency, Garage.CurrentItem.ShipStats.Unlocked));

        Restart();
        // The first three ships are owned after the restart, and the gold balance is kept too.
        Assert.Equal(new[] { true, true, true, false, false }, Garage.Items.Select(i => i.ShipStats.Unlocked));
        Assert.Equal(10, Account.Instance.HardCurrency);
    }

    [Fact]
    public void AnInAppOnlyOrRewardShipOffersNoGoldOrCashButton()
    {
        Start();
        // Previous from the first ship reaches Panther, which is sold only in-app. Neither
        // currency button is shown, only the purchase-only label.
        Tap(Garage.PreviousButton);
        Assert.Equal("Panther", Garage.ItemName.text);
        Assert.False(Garage.HardCurrencyButton.gameObject.activeInHierarchy || Garage.SoftCurrencyButton.gameObject.activeInHierarchy);
        Assert.True(Named<Text>("PurchaseOnly").gameObject.activeSelf);

        Tap(Garage.PreviousButton);
        Assert.Equal("Panzer IV", Garage.ItemName.text);
        Assert.False(Garage.HardCurrencyButton.gameObject.activeInHierarchy);
        Assert.True(Named<Text>("DailyRewardsLabel").gameObject.activeSelf);
    }
}

public class UpgradeTests : ShopRun
{
    /// <summary>
    /// The row name is the enum name plus "Upgrade", e.g. Armor gives "ArmorUpgrade".
    /// </summary>
    static UpgradeItemUI Row(UpgradeSlotType slot) { return Named<UpgradeItemUI>(slot + "Upgrade"); }
    /// <summary>
    /// Reads the stored level of the current ship's upgrade in that slot.
    /// </summary>
    static int Level(UpgradeSlotType slot) { return Garage.CurrentItem.ShipStats.GetUpgrade(slot).Level; }

    [Fact]
    public void AnUpgradeIsPreviewedBoughtAndKept()
    {
        Start();
        Account.Instance.SoftCurrency = 5000;
        Tap("ArmorStat");
        // The first armour level costs 100 cash.
        Assert.Equal("100", Row(UpgradeSlotType.Armor).UpradeButton.Text.text);

        // Selecting a slot starts the preview. After 60 frames the preview fill is compared to
        // three decimals.
        Tap("SelectSlot", "ArmorUpgrade");
        EngineHost.Run(60);
        Assert.Equal(0.417f, Named<ShipStatsUI>("ArmorStat").LevelSliderUpgrade.fillAmount, 3);
        // During the preview the hull gets a material named "Selected" that keeps the hull's own
        // texture.
        var hull = Materials("Hull", Garage.CurrentItem.transform)[0];
        Assert.Equal(("Selected", Scenes.PanzerIII + "_hull"), (hull.name, hull.mainTexture.name));

        // Buying takes 100 from 5000, leaving 4900. It raises the level to 1, the bar from 50 to
        // 60, and the next price to 200.
        Tap(Row(UpgradeSlotType.Armor).UpradeButton);
        Assert.Equal((4900, 1), (Account.Instance.SoftCurrency, Level(UpgradeSlotType.Armor)));
        Assert.Equal(("60", "等级<Size=18>1</size>"), (Named<ShipStatsUI>("ArmorStat").BarValue.text, Named<ShipStatsUI>("ArmorStat").Level.text));
        Assert.Equal("200", Row(UpgradeSlotType.Armor).UpradeButton.Text.text);

        // Leaving the upgrade menu puts the hull's own material back.
        Tap("Back", "UpgradeMenu");
        Assert.Equal(Scenes.MainMenu, CurrentMenu);
        Assert.Equal(Scenes.PanzerIII + "_hull", Materials("Hull", Garage.CurrentItem.transform)[0].name);

        Restart();
        Assert.Equal(1, Level(UpgradeSlotType.Armor));
        Assert.Equal("60", Named<ShipStatsUI>("ArmorStat").BarValue.text);
    }

    [Fact]
    public void AnUpgradeIsRefusedWhenTheMoneyIsShortOrTheSlotIsFull()
    {
        Start();
        // Speed upgrades cost gold, and 4 is too little for the first one. Gold and level stay
        // unchanged.
        Account.Instance.HardCurrency = 4;
        Tap("SpeedStat");
        Tap(Row(UpgradeSlotType.Speed).UpradeButton);
        Assert.Equal("Messages/Not Enough Gold Message", Box.Text.text);
        CloseBox();
        Assert.Equal((4, 0), (Account.Instance.HardCurrency, Level(UpgradeSlotType.Speed)));

        Account.Instance.HardCurrency = 100;
        // Six taps with 100 gold: five upgrades cost 75 in all and leave 25. The sixth tap hits a
        // non-interactable button, so level 5 is the cap.
        for (int i = 0; i < 6; i++) Tap(Row(UpgradeSlotType.Speed).UpradeButton);
        Assert.Equal((25, 5), (Account.Instance.HardCurrency, Level(UpgradeSlotType.Speed)));
        Assert.False(Row(UpgradeSlotType.Speed).UpradeButton.Interactable);
        Assert.Equal("Upgrade Menu/Full Label", Row(UpgradeSlotType.Speed).UpradeButton.Text.text);
    }

    // The main guns preview in the gun material; a ship without tracks previews its speed without a fault.
    [Fact]
    public void TheGunPreviewUsesTheGunMaterialAndAShipWithoutTracksPreviewsSpeed()
    {
        Start();
        Tap("PrimairyGunStat");
        // The gun preview swaps the barrel to "Selected" with the gun texture, and Back restores
        // the "gun" material.
        Tap("SelectSlot", "PrimairyGunUpgrade");
        var barrel = Materials("Barrel", Garage.CurrentItem.transform)[0];
        Assert.Equal(("Selected", "gun"), (barrel.name, barrel.mainTexture.name));
        Tap("Back", "UpgradeMenu");
        Assert.Equal("gun", Materials("Barrel", Garage.CurrentItem.transform)[0].name);

        Account.Instance.HardCurrency = 50;
        // Buys Tiger with exactly 50 gold, then previews its speed. The menu stays open and the
        // hull keeps Tiger's material.
        Tap(Garage.NextButton);
        Tap(Garage.HardCurrencyButton);
        Tap("SpeedStat");
        Tap("SelectSlot", "SpeedUpgrade");
        Assert.Equal(Scenes.UpgradeMenu, CurrentMenu);
        Assert.Equal(Scenes.Tiger + "_hull", Materials("Hull", Garage.CurrentItem.transform)[0].name);
    }
}

public class FlagShopTests : ShopRun
{
    static FlagShop Shop { get { return UnityEngine.Object.FindObjectOfType<FlagShop>(); } }
    /// <summary>
    /// The texture on the flag's skinned mesh, which shows which flag is flown.
    /// </summary>
    static Texture Flown { get { return UnityEngine.Object.FindObjectOfType<Flag>().GetComponent<SkinnedMeshRenderer>().material.mainTexture; } }
    /// <summary>
    /// Looks up a marker child, such as "Purchase" or "Owned", beside the slot's icon.
    /// </summary>
    static bool Shown(string mark, int slot) { return Shop.Icons[slot].transform.parent.Find(mark).gameObject.activeSelf; }

    [Fact]
    public void AFlagIsBoughtFlownEquippedAndKeptButTooLittleGoldIsRefused()
    {
        Start();
        Assert.Equal("Default", Flown.name);
        Tap("FlagShopButton");
        Assert.Equal(Scenes.FlagMenu, CurrentMenu);
        // Two pages, starting on the first, so only Next is enabled.
        Assert.Equal("1 / 2", Shop.TextPageCount.text);
        Assert.Equal((true, false), (Shop.NextButton.Interactable, Shop.PreviousButton.Interactable));
        Assert.Equal((true, false), (Shown("Purchase", 0), Shown("Owned", 0)));

        // The first flag costs 25: 30 gold leaves 5. One tap buys it, equips it and flies it, and
        // the slot switches to owned.
        Account.Instance.HardCurrency = 30;
        Tap("FlagSlot1");
        Assert.Equal((5, "Navy", "Navy"), (Account.Instance.HardCurrency, Account.Instance.CurrentFlag, Flown.name));
        Assert.Equal((false, true), (Shown("Purchase", 0), Shown("Owned", 0)));

        // The second flag costs more than 5 gold, so it is refused and Navy stays equipped.
        Tap("FlagSlot2");
        Assert.Equal("Messages/Not Enough Gold Message", Box.Text.text);
        CloseBox();
        Assert.Equal((5, "Navy"), (Account.Instance.HardCurrency, Account.Instance.CurrentFlag));

        // Page 2 shows only one slot. Its flag is Default, which is equipped without any charge.
        Tap(Shop.NextButton);
        Assert.Equal("2 / 2", Shop.TextPageCount.text);
        Assert.False(Shop.Icons[1].transform.parent.gameObject.activeSelf);
        Tap("FlagSlot1");
        Assert.Equal((5, "Default", "Default"), (Account.Instance.HardCurrency, Account.Instance.CurrentFlag, Flown.name));
        // Back on page 1, tapping the owned Navy re-equips it free, leaving gold at 5.
        Tap(Shop.PreviousButton);
        Tap("FlagSlot1");
        Assert.Equal((5, "Navy"), (Account.Instance.HardCurrency, Account.Instance.CurrentFlag));

        // A quit with the shop still open keeps the flag.
        Restart();
        Assert.Equal(("Navy", "Navy"), (Account.Instance.CurrentFlag, Flown.name));
    }
}

public class SpecialPowerTests : ShopRun
{
    /// <summary>
    /// Single throws unless exactly one active pack has that type.
    /// </summary>
    static PurchaseSpecialPower Pack(SpecialType type) { return UnityEngine.Object.FindObjectsOfType<PurchaseSpecialPower>().Single(p => p.SpecialType == type); }
    /// <summary>
    /// The "Count" label under the object named by the type plus "Power".
    /// </summary>
    static Text Count(SpecialType type) { return Named<Text>("Count", type + "Power"); }

    [Fact]
    public void SpecialPowersAreBoughtCountedAndKeptButTooLittleMoneyIsRefused()
    {
        Start();
        Account.Instance.SoftCurrency = 4900;
        Tap("SpecialPowersButton");
        // With no torpedoes the count shows 0 in red. Each pack costs 1,500 cash.
        Assert.Equal(("1,500", "0", Color.red), (Pack(SpecialType.Torpedo).PriceText.text, Count(SpecialType.Torpedo).text, Count(SpecialType.Torpedo).color));

        // Each pack adds 3, so the count reads 3, 6 and 9. Three packs cost 4,500 of the 4,900,
        // leaving 400, and the count turns white.
        for (int i = 1; i <= 3; i++)
        {
            Tap(Pack(SpecialType.Torpedo).GetComponent<Button>());
            Assert.Equal((3 * i).ToString(), Count(SpecialType.Torpedo).text);
        }
        Assert.Equal((400, Color.white), (Account.Instance.SoftCurrency, Count(SpecialType.Torpedo).color));
        // A fourth pack needs 1,500 against 400, so it is refused and the count stays 9.
        Tap(Pack(SpecialType.Torpedo).GetComponent<Button>());
        Assert.Equal("Messages/Not Enough Cash Message", Box.Text.text);
        CloseBox();
        Assert.Equal((400, "9"), (Account.Instance.SoftCurrency, Count(SpecialType.Torpedo).text));

        Restart();
        Assert.Equal(9, Account.Instance.SpecialPowerAmounts[SpecialType.Torpedo]);
    }
}

public class StoreTests : ShopRun
{
    static Text Title(string button) { return Named<WelbeVel.IAP.UI.IAPButtonDefault>(button).TitelText; }
    static WelbeVel.IAP.SpecialOffers.UI.IAPButtonSpecialOffer GoldPack { get { return Named<WelbeVel.IAP.SpecialOffers.UI.IAPButtonSpecialOffer>("GoldPack"); } }
    /// <summary>
    /// GameObject.Find sees only active objects, but Transform.Find also finds inactive children,
    /// so OfferBox can be read while hidden.
    /// </summary>
    static GameObject OfferBox { get { return GameObject.Find("CurrentOffer").transform.Find("OfferBox").gameObject; } }

    // The daily offer's running data, moved in time as the clock would move it.
    static DailyOfferData Offer
    {
        get
        {
            // Assumes the first special offer is the daily one; the cast throws otherwise.
            // Reflection reads its private data so the tests can move the offer's times.
            var offer = (DailyOffer)IAPManager.Instance.GetSpecialOffers()[0];
            return (DailyOfferData)typeof(DailyOffer).GetField("data", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(offer);
        }
    }

    [Fact]
    public void AnInAppButtonShowsItsProductAndATapAnswersUnpaid()
    {
        Start();
        Tap("StoreButton");
        Assert.Equal(Scenes.StoreMenu, CurrentMenu);
        // The title comes from the game's own product info. The price is blank, as no store has
        // supplied one.
        Assert.Equal(("550 Gold", ""), (Title("GoldChest").text, Named<WelbeVel.IAP.UI.IAPButtonDefault>("GoldChest").PriceText.text));
        Assert.Null(GameObject.Find("RestorePurchases"));

        // With no paying store opened, the purchase is answered as failed with PaymentDeclined. No
        // gold is given and ads stay on.
        Tap("GoldChest");
        Assert.Equal((Scenes.OkayBox, "IAP Error", "Purchase failed: PaymentDeclined"), (CurrentMenu, Box.TitelText.text, Box.Text.text));
        CloseBox();
        Assert.Equal((0, true), (Account.Instance.HardCurrency, Account.Instance.CanShowAd));
    }

    [Fact]
    public void TheDailyOfferShowsItsDiscountAndCountdown()
    {
        Start();
        Tap("StoreButton");
        Assert.Equal("50%", GoldPack.DiscountText.text);
        Assert.True(GoldPack.DiscountGameObject.activeSelf && GoldPack.TimerObject.activeSelf);
        // The timer must match the time left until next midnight within 2 seconds. For example, at
        // 21:00 it reads about 03:00:00.
        var left = TimeSpan.Parse(GoldPack.TimerText.text);
        Assert.InRange((DateTime.Today.AddDays(1) - DateTime.Now - left).TotalSeconds, -2, 2);
        Assert.True(OfferBox.activeSelf);
        Assert.Equal("Gold sale", Title("CurrentOffer").text);
    }

    // When the offer ends the pack sells its own product again; an offer starting later shows on the current-offer button.
    [Fact]
    public void AnEndedOfferSellsTheProductAgainAndALaterOfferShows()
    {
        Start();
        // A countdown time of now ends the offer on the next step, hiding both the offer box and
        // the discount.
        Offer.CountDownTime = DateTime.Now.Ticks;
        EngineHost.Step();
        Tap("StoreButton");
        Assert.False(OfferBox.activeSelf || GoldPack.DiscountGameObject.activeSelf);

        // A delay of 0 starts the next offer on the next step.
        Offer.NextOfferDelay = 0;
        EngineHost.Step();
        Assert.True(OfferBox.activeSelf && GoldPack.DiscountGameObject.activeSelf);

        // Ending the offer again, then buying through the paying store, gives the pack's own
        // product of 100 gold.
        Offer.CountDownTime = DateTime.Now.Ticks;
        EngineHost.Step();
        Assert.False(GoldPack.DiscountGameObject.activeSelf);
        PaidStore.Open();
        Tap("GoldPack");
        Assert.Equal(100, Account.Instance.HardCurrency);
    }

    [Fact]
    public void APaidPurchaseGivesTheProductAndNoAdsIsKept()
    {
        Start();
        PaidStore.Open();
        Tap("StoreButton");
        Tap("GoldChest");
        // On success the box title is the product title.
        Assert.Equal(("550 Gold", "Messages/Purchase Success Text"), (Box.TitelText.text, Box.Text.text));
        CloseBox();
        Assert.Equal(550, Account.Instance.HardCurrency);

        // Bought twice more, with the gold pack on sale beside it, the chest pays each time, and the store's buttons listen
        // for a purchase as often as before.
        int listening = PurchaseListeners();
        for (int i = 0; i < 2; i++) { Tap("GoldChest"); CloseBox(); Tap("GoldPack"); CloseBox(); }
        Assert.Equal((1650, listening), (Account.Instance.HardCurrency, PurchaseListeners()));

        // Buying NoAds turns ads off and disables its button.
        Tap("NoAds");
        CloseBox();
        Assert.False(Account.Instance.CanShowAd);
        Assert.False(Named<Button>("NoAds").interactable);

        Restart();
        Tap("StoreButton");
        Assert.False(Account.Instance.CanShowAd);
        Assert.False(Named<Button>("NoAds").interactable);
        // The button is disabled after the restart too, so the tap leaves the store menu current.
        Tap("NoAds");
        Assert.Equal(Scenes.StoreMenu, CurrentMenu);
    }

    static int PurchaseListeners()
    {
        // Reads a non-public field named listeners on the OnPurchase event through reflection and
        // counts its entries.
        var listeners = typeof(UnityEngine.Events.UnityEventBase).GetField("listeners", BindingFlags.Instance | BindingFlags.NonPublic);
        return ((System.Collections.ICollection)listeners.GetValue(IAPManager.Instance.OnPurchase)).Count;
    }

    // Test-only store: it charges every purchase and hands it to the listener as paid.
    sealed class PaidStore : IStoreController, IExtensionProvider
    {
        /// <summary>
        /// The manager that receives every purchase, and the product set built in Open.
        /// </summary>
        readonly IStoreListener listener;
        readonly Product[] all;

        /// <summary>
        /// Private, so only Open builds one.
        /// </summary>
        PaidStore(IStoreListener listener, Product[] all) { this.listener = listener; this.all = all; }

        /// <summary>
        /// A new collection over the same products is built each time, through its non-public
        /// constructor.
        /// </summary>
        public ProductCollection products { get { return New<ProductCollection>(new object[] { all }); } }

        public void InitiatePurchase(string productId)
        {
            // First throws for an unknown id. The purchase goes straight to ProcessPurchase with
            // no payment step, and the result is not checked.
            listener.ProcessPurchase(New<PurchaseEventArgs>(all.First(p => p.definition.id == productId)));
        }

        public static void Open()
        {
            var manager = IAPManager.Instance;
            // One product per entry in the game's IAP info, each with blank price and title
            // metadata.
            var products = IAPInfo.LoadIAPInfo().IAPProducts.Select(p => New<Product>(new ProductDefinition(p.ID, p.productType), new ProductMetadata("", ""))).ToArray();
            var store = new PaidStore(manager, products);
            // The store is handed to the manager as both its controller and its extensions, so the
            // purchases that follow go through it.
            manager.OnInitialized(store, store);
        }

        static T New<T>(params object[] args)
        {
            // Calls the type's non-public constructor with these arguments. Activator throws if no
            // constructor matches.
            return (T)Activator.CreateInstance(typeof(T), BindingFlags.Instance | BindingFlags.NonPublic, null, args, null);
        }
    }
}
