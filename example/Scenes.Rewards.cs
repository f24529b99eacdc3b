// The menu scene's reward area: the daily rewards window, the login streak, the wheels, the gem mine with its treasure
// chests and video button, the coins that fly to the HUD, and the rewarded-video handler. The ship rewards unlock the
// garage's Panzer IV (daily rewards, login streak) and Panther (gem mine); the paid wheel can win an in-app product.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Ads;
using WelbeVel.DailyReward;
using WelbeVel.GamerServices.DailyReward.Model;
using WelbeVel.GamerServices.DailyReward.View;
using WelbeVel.GemMine;
using WelbeVel.MiniGames.Treasury;
using WelbeVel.SpinTheWheel;
using WelbeVel.TimeHelper;
using WelbeVel.UI;

public static partial class Scenes
{
    /// <summary>
    /// These names are the keys that tie each panel's Menu entry to the OpenMenuButton.MenuName,
    /// DailyRewardMenuName, RewardMenu and CloseMenu calls below. A button whose name differs from
    /// its registered menu would open nothing.
    /// </summary>
    public const string DailyRewardsMenu = "DailyRewards", LoginStreakMenu = "LoginStreak", WheelMenu = "Wheel", GemMineMenu = "GemMine";

    /// <summary>
    /// Runs the five builders in a fixed order. They share the one "RewardPrefabs" holder, which
    /// BuildFeedBack and the daily and gem-mine builders fill with templates.
    /// </summary>
    static partial void BuildRewardArea(Transform canvas, RectTransform main, List<MenuInfo> menus, Database database)
    {
        // Prefabs stay active under an inactive holder.
        var prefabs = Ui("RewardPrefabs", canvas);
        prefabs.gameObject.SetActive(false);

        // The rewarded-video handler sits on its own root object, outside the canvas and every
        // reward panel.
        new GameObject("VideoAdHandler").AddComponent<VideoAdHandler>();
        BuildFeedBack(canvas, prefabs);
        BuildDailyRewards(canvas, main, menus, prefabs);
        BuildLoginStreak(canvas, main, menus);
        BuildWheel(canvas, main, menus);
        BuildGemMine(canvas, main, menus, prefabs);
    }

    // The coins that fly from a reward to the HUD's gold and cash counters, outside every reward panel.
    static void BuildFeedBack(Transform canvas, Transform prefabs)
    {
        // The two HUD counters are the coins' targets, 40 units apart. Gold is at (-20, 30) and
        // cash at (20, 30).
        var hud = Ui("Hud", canvas);
        var gold = Ui("GoldCounter", hud);
        gold.position = new Vector3(-20, 30, 0);
        var cash = Ui("CashCounter", hud);
        cash.position = new Vector3(20, 30, 0);

        // The coin template is built under the inactive holder and given to FeedBackManager as
        // feedbackObject.
        var coin = Ui("Coin", prefabs);
        coin.gameObject.AddComponent<Image>();
        coin.gameObject.AddComponent<FeedBackObject>();

        var feedBack = Ui("FeedBackManager", canvas).gameObject;
        // A ComponentPool shares the FeedBackManager's GameObject.
        feedBack.AddComponent<WelbeVel.Pool.Impl.ComponentPool>();
        var manager = feedBack.AddComponent<FeedBackManager>();
        manager.feedbackObject = coin.gameObject;
        manager.goldPosition = gold;
        manager.cashPosition = cash;
        // Each RewardSprite call makes a new sprite, so GoldCoin and CashCoin are distinct objects
        // told apart only by name.
        manager.goldSprite = RewardSprite("GoldCoin");
        manager.cashSprite = RewardSprite("CashCoin");
    }

    // Job 13: the daily rewards window, opened by DailyRewardInitialize when a day unlocks.
    static void BuildDailyRewards(Transform canvas, RectTransform main, List<MenuInfo> menus, Transform prefabs)
    {
        // There are three fixed days, with a ship on day 3, plus one random pool entry. MaxDays of
        // 3 below matches these three entries.
        var data = ScriptableObject.CreateInstance<DailyRewardsData>();
        data.Days.Add(DailyReward<MoneyReward>("Cash", 100, 100));
        data.Days.Add(DailyReward<GoldReward>("Gold", 5, 5));
        data.Days.Add(DailyReward<IAPReward>("Ship", 1, 1));
        // The random entry gives between 50 and 150 cash, whereas the fixed days use equal bounds
        // (100..100 gives exactly 100).
        data.RandomRewards.Add(DailyReward<MoneyReward>("RandomCash", 50, 150));

        var panel = Ui("DailyRewardsWindow", canvas);
        var window = panel.gameObject.AddComponent<DailyRewardsUI>();
        window.DailyRewardsData = data;
        window.DailyRewardMenuName = DailyRewardsMenu;
        window.MaxDays = 3;
        window.CloseWindowAfterClaim = true;
        // The per-day button is a template under the inactive holder, while the final-day button
        // is built straight into the panel.
        window.SpawnParent = Ui("Days", panel);
        window.CollectButtonPrefab = DayButton("DayButton", prefabs);
        window.FinalCollectButton = DayButton("FinalDayButton", panel);
        AddBackButton(panel);
        menus.Add(Menu(DailyRewardsMenu, "Daily Rewards", panel));
        UiButton("DailyRewardsButton", main).gameObject.AddComponent<OpenMenuButton>().MenuName = DailyRewardsMenu;

        // DailyRewardInitialize lives on its own root object and reaches the window only through
        // this reference.
        new GameObject("DailyRewardInitialize").AddComponent<DailyRewardInitialize>().DailyRewardsUI = window;
    }

    /// <summary>
    /// Creates a ScriptableObject reward of type T whose object name and "_id" are both the given
    /// id, and whose icon is a sprite of that name. DailyReward&lt;MoneyReward&gt;("Cash", 100,
    /// 100), for example, yields a Cash reward of exactly 100 at priority 1.
    /// </summary>
    static T DailyReward<T>(string id, int min, int max) where T : RewardBase
    {
        var reward = ScriptableObject.CreateInstance<T>();
        reward.name = id;
        Set(reward, "_id", id);
        Set(reward, "_icon", RewardSprite(id));
        reward.AmountMinMax.Min = min;
        reward.AmountMinMax.Max = max;
        reward.RewardPriority = 1;
        return reward;
    }

    /// <summary>
    /// The Animator, the UIButton and the collect script share the button's own object; the icon
    /// and the two texts are separate children. Icons and Buttons are one-element arrays.
    /// </summary>
    static DailyRewardCollectButton DayButton(string name, Transform parent)
    {
        var rect = Ui(name, parent);
        var button = rect.gameObject.AddComponent<DailyRewardCollectButton>();
        button.Animator = rect.gameObject.AddComponent<Animator>();
        button.Icons = new[] { Ui("Icon", rect).gameObject.AddComponent<Image>() };
        button.Buttons = new[] { rect.gameObject.AddComponent<UIButton>() };
        button.ItemAmountText = Label("Amount", rect);
        button.DayText = Label("Day", rect);
        return button;
    }

    // Job 14: the login streak, one card a day, shown by DailyRewardShower.
    static void BuildLoginStreak(Transform canvas, RectTransform main, List<MenuInfo> menus)
    {
        var panel = Ui("LoginStreakWindow", canvas);
        // Each RewardModel is one day of the streak. The third day unlocks the PanzerIV ship
        // through RewardType.Ship1.
        var mediator = panel.gameObject.AddComponent<DailyRewardMediator>();
        mediator.Rewards = new[]
        {
            new RewardModel { Name = "Cash", Amount = 200, RewardType = RewardType.Money },
            new RewardModel { Name = "Gold", Amount = 4, RewardType = RewardType.Gold },
            new RewardModel { Name = "Panzer IV", Amount = 1, ShipName = PanzerIV, RewardType = RewardType.Ship1 },
        };
        // Both reset flags are on, so the streak restarts after a missed day and after the last
        // reward.
        mediator.ResetAfterAbscence = true;
        mediator.ResetAfterMaxDays = true;
        // One card is built per reward, so the card count follows mediator.Rewards. Card1..Card3
        // are cards[0..2], in the same order as the rewards.
        var cards = new DailyCard[mediator.Rewards.Length];
        for (int i = 0; i < cards.Length; i++)
        {
            var rect = Ui("Card" + (i + 1), panel);
            var card = cards[i] = rect.gameObject.AddComponent<DailyCard>();
            card.DayText = Label("Day", rect);
            card.TitelText = Label("Title", rect);
            card.AmmountText = Label("Amount", rect);
            card.Button = rect.gameObject.AddComponent<UIButton>();
            card.ClaimedObject = Ui("Claimed", rect).gameObject;
            card.LockedObject = Ui("Locked", rect).gameObject;
        }
        Set(panel.gameObject.AddComponent<DailyRewardUI>(), "dailyCards", cards);
        // Close shuts the login streak by name rather than closing the current menu, as the wheel
        // and gem mine backs do.
        UiButton("Close", panel).onClick.AddListener(() => MenuManager.Instance.CloseMenu(LoginStreakMenu));
        menus.Add(Menu(LoginStreakMenu, "Login Rewards", panel));
        UiButton("LoginStreakButton", main).gameObject.AddComponent<OpenMenuButton>().MenuName = LoginStreakMenu;

        // The shower gets the mediator and the menu name it opens.
        var shower = Ui("DailyRewardShower", canvas).gameObject.AddComponent<DailyRewardShower>();
        shower.DWM = mediator;
        shower.RewardMenu = LoginStreakMenu;
    }

    // Job 15: the free and the paid wheel under ChangeSpinType.
    static void BuildWheel(Transform canvas, RectTransform main, List<MenuInfo> menus)
    {
        var panel = Ui("WheelWindow", canvas);
        var type = panel.gameObject.AddComponent<ChangeSpinType>();
        type.Sign = Ui("Sign", panel).gameObject.AddComponent<Image>();
        type.DailySpinSign = RewardSprite("DailySpinSign");
        type.IAPSpinSign = RewardSprite("IAPSpinSign");
        type.IAPSpinBtnText = Label("ModeCaption", panel);
        type.ChangeWheelText = Label("ChangeCaption", panel);
        type.IAPBtnGlow = Ui("ChangeGlow", panel).gameObject.AddComponent<Image>();
        type.BackBtn = UiButton("Back", panel);
        type.ChangeWheelBtn = UiButton("ChangeWheel", panel);
        type.SpinBtn = UiButton("Spin", panel);
        type.FreeSpinBtn = Ui("FreeSpinBadge", panel).gameObject;
        type.TweenStartPos = Ui("TweenStart", panel);
        type.TweenEndPos = Ui("TweenEnd", panel);
        // The tween end point is moved to x = 100; the start point keeps its position.
        type.TweenEndPos.position = new Vector3(100, 0, 0);
        // One SpinCount label and one Spin button are shared by both wheels.
        var counter = Label("SpinCount", panel);

        // The free wheel starts as the shown one. The paid wheel's script is disabled and its
        // object deactivated further down.
        type.FreeWheel = Ui("FreeWheel", panel).gameObject;
        type.IAPWheel = Ui("IAPWheel", panel).gameObject;
        type.FreeWheelScript = Wheel<DailySpin>("FreeSpin", panel, type.FreeWheel.transform, type.SpinBtn, counter);
        type.IAPWheelScript = Wheel<PaidSpin>("PaidSpin", panel, type.IAPWheel.transform, type.SpinBtn, counter);
        type.IAPWheelScript.enabled = false;
        // The paid wheel's third slice wins the gold chest product.
        var product = Ui("GoldChestSlice", type.IAPWheelScript.Wheel.transform).gameObject.AddComponent<IAPObjectWheelItem>();
        product.ProductId = GoldChestProduct;
        product.ChancesOfWinning = 20;
        // A new three-slice array keeps Wheel()'s gold and free-spin slices and appends the
        // product slice. Chances then read 50, 50 and 20.
        type.IAPWheelScript.WheelItems = new[] { type.IAPWheelScript.WheelItems[0], type.IAPWheelScript.WheelItems[1], product };
        type.IAPWheel.SetActive(false);

        // The cast holds because IAPWheelScript was created by Wheel<PaidSpin>.
        var paid = (PaidSpin)type.IAPWheelScript;
        // A foreach variable is fresh on each pass, so each lambda keeps its own amount. Buy1,
        // Buy3 and Buy5 call BuySpins(1), BuySpins(3) and BuySpins(5).
        foreach (int amount in new[] { 1, 3, 5 })
        {
            var buy = UiButton("Buy" + amount, panel);
            buy.onClick.AddListener(() => paid.BuySpins(amount));
            type.IAPBuyButtons.Add(buy.gameObject);
        }
        type.ChangeWheelBtn.onClick.AddListener(() => type.OnChangeSpinType(true));
        menus.Add(Menu(WheelMenu, "Daily Spins", panel));

        var open = UiButton("WheelButton", main);
        open.gameObject.AddComponent<OpenMenuButton>().MenuName = WheelMenu;
        var glow = open.gameObject.AddComponent<DailySpinGlow>();
        glow.Glow = Ui("Glow", open.transform).gameObject;
        // Listeners run in the order added: the menu closes first, then the glow rechecks the
        // spins.
        type.BackBtn.onClick.AddListener(() => MenuManager.Instance.CloseCurrentMenu());
        type.BackBtn.onClick.AddListener(glow.CheckSpins);
    }

    // A wheel: its turning disc with two slices, gold and free spins.
    static DailySpin Wheel<T>(string name, Transform panel, Transform wheel, UIButton spin, Text counter) where T : DailySpin
    {
        // The spin script gets its own object under the panel, not under the wheel object it
        // drives, and is returned as its DailySpin base.
        var script = Ui(name, panel).gameObject.AddComponent<T>();
        script.Wheel = Ui("Disc", wheel).gameObject;
        script.WheelImage = script.Wheel.AddComponent<Image>();
        script.SpinButton = spin;
        script.SpinCounterText = counter;
        script.SpinEffect = Ui("SpinEffect", wheel).gameObject;
        script.duration = 1f;
        // The gold and free-spin slices weigh 50 each. The free-spin slice always gives 2 spins,
        // since UseRandomAmount is off, and refers back to its own wheel.
        var gold = Ui("GoldSlice", script.Wheel.transform).gameObject.AddComponent<HardCurrencyWheelItem>();
        gold.ChancesOfWinning = 50;
        var free = Ui("FreeSpinSlice", script.Wheel.transform).gameObject.AddComponent<FreeSpinWheelItem>();
        free.ChancesOfWinning = 50;
        free.UseRandomAmount = false;
        free.Amount = 2;
        free.SpinTheWheelObject = script;
        script.WheelItems = new WheelItemBase[] { gold, free };
        // Every slice gets a Prize image and scales from 1 to 1.2, with ScaleDuration 1.
        foreach (var slice in script.WheelItems)
        {
            slice.WinningItem = Ui("Prize", slice.transform).gameObject.AddComponent<Image>();
            slice.StartScale = slice.ScaleDuration = 1;
            slice.EndScale = 1.2f;
        }
        return script;
    }

    // Job 16: the gem mine, its reward cards, the next-reward line and the video button; job 17's chests come from it.
    static void BuildGemMine(Transform canvas, RectTransform main, List<MenuInfo> menus, Transform prefabs)
    {
        var treasury = ScriptableObject.CreateInstance<TreasuryItemsData>();
        // The Normal chest has WaitTime 3600 and value 100; Epic doubles the wait to 7200 and has
        // value 250.
        treasury.TreasureChest.Add(new TreasureChest { Id = "Normal", WaitTime = 3600, Value = 100 });
        treasury.TreasureChest.Add(new TreasureChest { Id = "Epic", WaitTime = 7200, Value = 250 });
        var goldItem = ScriptableObject.CreateInstance<GoldTreasureItem>();
        Set(goldItem, "_cap", 1f);
        treasury.TreasuryItems.Add(goldItem);
        // Two chest slots, saved under the "TreasuryItems" id.
        treasury.MaxSlots = 2;
        treasury.SaveId = "TreasuryItems";

        var data = ScriptableObject.CreateInstance<GemMineRewardsData>();
        // The GemReward arguments are (id, amount, gold). Gems gives 7 with gold 3, and Repairs
        // gives 2 repair powers with gold 1.
        data.Days.Add(GemReward<GemMineGemReward>("Gems", 7, 3));
        var special = GemReward<GemMineSpecialPowerReward>("Repairs", 2, 1);
        special.SpecialType = SpecialType.Repair;
        data.Days.Add(special);
        // The chest card hands out chests from the treasury built above.
        var chest = GemReward<GemMineTreasureChestReward>("Chest", 1, 2);
        Set(chest, "_name", "Treasure Chest");
        chest.TreasuryItemsData = treasury;
        data.Days.Add(chest);
        // The fourth card is the in-app Panther reward; MaxSpawn 4 below matches these four cards.
        data.Days.Add(GemReward<GemMineIAPReward>("Panther", 1, 5));
        data.RandomRewards.Add(GemReward<GemMineGemReward>("RandomGems", 10, 4));

        var panel = Ui("GemMineWindow", canvas);
        var mine = panel.gameObject.AddComponent<GemMineRewards>();
        mine.GemMineRewardsData = data;
        mine.MaxSpawn = 4;
        mine.SpawnParent = Ui("Cards", panel);
        // The arrow and the card are templates under the inactive holder.
        mine.CollectArrows = Ui("Arrow", prefabs).gameObject;
        var card = Ui("GemCard", prefabs);
        // The collect script, the Button and the card template share one object, and every image
        // and text is its child.
        var button = mine.CollectButtonPrefab = card.gameObject.AddComponent<GemMineCollectButton>();
        button.Button = card.gameObject.AddComponent<Button>();
        button.Glow = Ui("Glow", card).gameObject.AddComponent<Image>();
        button.Icon = Ui("Icon", card).gameObject.AddComponent<Image>();
        button.LockImage = Ui("Lock", card).gameObject.AddComponent<Image>();
        button.BlackAndWhiteOverlay = Ui("Overlay", card).gameObject.AddComponent<Image>();
        button.GemIcon = Ui("Gem", card).gameObject.AddComponent<Image>();
        button.CollectText = Label("Collect", card);
        button.CollectedText = Label("Collected", card);
        button.ItemNameText = Label("Name", card);
        button.ItemAmountText = Label("Amount", card);
        button.GemAmountText = Label("Gems", card);
        button.GoldAmountText = Label("GoldAmount", card);
        panel.gameObject.AddComponent<GemMineNextRewardUI>().NextRewardText = Label("NextReward", panel);

        var video = UiButton("VideoAd", panel);
        mine.VideoAdButton = video;
        var ad = video.gameObject.AddComponent<GemMineVideoAdButton>();
        ad.GemMineRewards = mine;
        ad.FreeCardsNotificationText = Label("FreeCards", video.transform);
        ad.NotificationIcon = Ui("Notification", video.transform).gameObject;
        ad.Timer = Ui("Timer", video.transform).gameObject.AddComponent<Image>();
        // TimeInfo(0, 0, 30) is the video button's wait, with three slots in all.
        ad.WaitTime = new TimeInfo(0, 0, 30);
        ad.TotalSlots = 3;

        UiButton("Back", panel).onClick.AddListener(() => MenuManager.Instance.CloseCurrentMenu());
        menus.Add(Menu(GemMineMenu, "Gold Mine", panel));
        UiButton("GemMineButton", main).gameObject.AddComponent<OpenMenuButton>().MenuName = GemMineMenu;
    }

    /// <summary>
    /// Creates a gem-mine reward with equal min and max for both amount and gold, so it never
    /// varies. GemReward&lt;GemMineGemReward&gt;("RandomGems", 10, 4) always yields 10 with gold 4.
    /// </summary>
    static T GemReward<T>(string id, int amount, int gold) where T : GemMineRewardBase
    {
        var reward = ScriptableObject.CreateInstance<T>();
        reward.name = id;
        Set(reward, "_id", id);
        Set(reward, "_icon", RewardSprite(id));
        reward.AmountMinMax.Min = reward.AmountMinMax.Max = amount;
        reward.GoldMinMax.Min = reward.GoldMinMax.Max = gold;
        return reward;
    }


    /// <summary>
    /// Makes a sprite with a 1-by-1 rect and pivot at zero, named after the argument so rewards and
    /// coins can be matched by name.
    /// </summary>
    static Sprite RewardSprite(string name)
    {
        var sprite = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);
        sprite.name = name;
        return sprite;
    }
}
