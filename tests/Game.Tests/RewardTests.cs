/*
 * Exercises the reward features in the running game. Each test starts the engine and lets the menu
 * scene open its windows. It taps buttons with pointer events, then reads the account, the menus
 * and the values saved in SecurePlayerPrefs and PlayerPrefs. Time-gated rewards are advanced by
 * rewriting their saved timestamps and relaunching. A relaunch resets the engine and clears the
 * statics a fresh process would not have, so every check after it reads only what was persisted.
 * The helpers are shared by all tests: Panel and Shown look menus up by id, Tap respects
 * interactability, and OpenFromMainMenu shuts the start-up windows first.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.Ads;
using WelbeVel.DailyReward;
using WelbeVel.Garage;
using WelbeVel.GamerServices.DailyReward.Model;
using WelbeVel.GamerServices.DailyReward.View;
using WelbeVel.GemMine;
using WelbeVel.MiniGames.Treasury;
using WelbeVel.Serialize;
using WelbeVel.TimeTools;
using WelbeVel.UI;
using Xunit;

// Jobs 13-18: the daily rewards window, the login streak, the wheels, the gem mine, the treasure chests and the
// rewarded videos, each started from the menu scene and tapped as a player would.
public class RewardTests : GameRun
{
    /// <summary>
    /// Each test begins as a fresh process, so statics set by another test's start do not carry
    /// into this one.
    /// </summary>
    public RewardTests() { NewProcess(); }

    // What a new process starts without: the statics a previous start left behind.
    static void NewProcess()
    {
        // The private static is reached by its name as written. If no field has that name,
        // GetField returns null and SetValue throws.
        typeof(DailyRewardInitialize).GetField("_showOnlyOnes", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        // Dropping both static event lists removes handlers subscribed by earlier starts. The
        // streak test counts OnRewardClaimed's subscribers and expects a single one from the
        // window's view.
        TimeEvents.OnCheckResult = null;
        DailyRewardModel.OnRewardClaimed = null;
    }

    /// <summary>
    /// The order matters: the engine is reset, then the statics are cleared, and only then does
    /// Start run. The new start therefore subscribes into empty events and sees only saved
    /// preferences.
    /// </summary>
    void Relaunch()
    {
        EngineHost.Reset();
        NewProcess();
        Start();
    }

    static MenuManager Menus { get { return MenuManager.Instance; } }
    static RectTransform Panel(string id) { return Menus.GetMenuInfo(id).MenuRect; }
    /// <summary>
    /// activeSelf ignores the parents, so a menu counts as shown only while its own root object is
    /// active.
    /// </summary>
    static bool Shown(string id) { return Panel(id).gameObject.activeSelf; }
    /// <summary>
    /// Read through Instance on each access rather than kept in a field.
    /// </summary>
    static Account Account { get { return Account.Instance; } }

    // A ship reward: the garage's ship unlocked and fully upgraded, as the rewards write its stats.
    static bool ShipGiven(string id)
    {
        var ship = ((GarageMenu)ItemSelect<GaragePlayer>.GetInstance("Shop")).Items.Find(i => i.ShipID == id);
        // A ship counts as given only if it is unlocked and every upgrade is at level 5.
        return ship.ShipStats.Unlocked && ship.ShipStats.Upgrades.All(u => u.Level == 5);
    }

    // A player's tap: ignored by a button that is not interactable.
    static void Tap(Component button) { button.GetComponent<Button>().OnPointerClick(new PointerEventData(null)); }

    /// <summary>
    /// Counts 60 frames per second and rounds any fraction up to a whole frame, so 1.5 seconds runs
    /// 90 frames.
    /// </summary>
    static void RunFor(float seconds) { EngineHost.Run(Mathf.CeilToInt(seconds * 60)); }

    // Opens a reward menu with its main-menu button once the windows the start opens are shut.
    static RectTransform OpenFromMainMenu(string button, string id)
    {
        // Gives the start time to open its windows, then closes the daily rewards and streak
        // windows so the main menu is in front.
        RunFor(1.2f);
        Menus.CloseMenu(Scenes.DailyRewardsMenu);
        Menus.CloseMenu(Scenes.LoginStreakMenu);
        // Tap goes through OnPointerClick, so a non-interactable main-menu button leaves the
        // current menu unchanged and the check below fails.
        Tap(Panel(Scenes.MainMenu).Find(button));
        // One frame passes before the current menu's id is checked.
        EngineHost.Step();
        Assert.Equal(id, Menus.currentMenu.Id);
        return Panel(id);
    }

    // ---- Job 13: daily rewards window ----

    static DailyRewardsUI.RewardsSaveData DailySave
    {
        // The window keeps its whole state as one JSON string under DailyRewardsUI. The getter
        // reads a new copy each time, so any edit must be written back through the setter.
        get { return SecurePlayerPrefs.GetString("DailyRewardsUI", "").JsonDeserializeFromString<DailyRewardsUI.RewardsSaveData>(); }
        set { SecurePlayerPrefs.SetString("DailyRewardsUI", value.JsonSerializeToString()); }
    }

    [Fact]
    public void TheDailyWindowOpensPaysTheUnlockedDayWithCoinsAndUnlocksTheNextDayTomorrow()
    {
        Start();
        // The window opens by itself after the start; the test allows 90 frames for it.
        Assert.True(EngineHost.RunUntil(() => Shown(Scenes.DailyRewardsMenu), 90));
        var days = Panel(Scenes.DailyRewardsMenu).GetComponentsInChildren<DailyRewardCollectButton>();
        // On a new save only the first of the four shown days is claimable.
        Assert.Equal(new[] { RewardState.UnLocked, RewardState.Locked, RewardState.Locked, RewardState.Locked }, days.Select(d => d.CurrentState));
        Assert.Equal(("100", "Daily Rewards/Day Button 1"), (days[0].ItemAmountText.text, days[0].DayText.text));
        // Showing day 1 sets the next unlock about a day ahead: more than 23 hours from now in UTC
        // ticks.
        Assert.True(DailySave.LastUnlockTime > DateTime.UtcNow.AddHours(23).Ticks);

        // More random rewards than days once made the close loop run past the generated days.
        var data = Panel(Scenes.DailyRewardsMenu).GetComponent<DailyRewardsUI>().DailyRewardsData;
        for (int i = 0; i < 5; i++) data.RandomRewards.Add(data.RandomRewards[0]);

        // Day 2 is still locked, so its tap must pay nothing. Only the day 1 tap counts.
        Tap(days[1].Buttons[0]);
        Tap(days[0].Buttons[0]);
        // The claim closes the window and returns to the main menu. The coins arrive later, so
        // they are polled for. One more second then shows that no second payment follows.
        Assert.True(EngineHost.RunUntil(() => !Shown(Scenes.DailyRewardsMenu), 200));
        Assert.Equal(Scenes.MainMenu, Menus.currentMenu.Id);
        Assert.True(EngineHost.RunUntil(() => Account.SoftCurrency == 100, 1500));
        RunFor(1);
        Assert.Equal((100, 0), (Account.SoftCurrency, Account.HardCurrency));
        // The save marks day 1 collected and keeps day 2 locked until its unlock time.
        Assert.Equal(new[] { RewardState.Collected, RewardState.Locked }, DailySave.GenerateRewards.Take(2).Select(r => r.State));

        // The same day brings nothing new; the next day unlocks day 2, the gold.
        Relaunch();
        // A relaunch on the same day does not reopen the window, but it can still be opened by
        // hand and left with Back.
        RunFor(1.2f);
        Assert.False(Shown(Scenes.DailyRewardsMenu));
        Tap(OpenFromMainMenu("DailyRewardsButton", Scenes.DailyRewardsMenu).Find("Back"));
        Assert.Equal(Scenes.MainMenu, Menus.currentMenu.Id);
        var save = DailySave;
        // Setting the unlock time a minute in the past makes the next start treat day 2 as due.
        save.LastUnlockTime = DateTime.UtcNow.AddMinutes(-1).Ticks;
        DailySave = save;
        Relaunch();
        Assert.True(EngineHost.RunUntil(() => Shown(Scenes.DailyRewardsMenu), 90));
        days = Panel(Scenes.DailyRewardsMenu).GetComponentsInChildren<DailyRewardCollectButton>();
        Assert.Equal(RewardState.UnLocked, days[1].CurrentState);
        Tap(days[1].Buttons[0]);
        // Day 2 pays 5 gold and leaves day 1's 100 coins as they were.
        Assert.True(EngineHost.RunUntil(() => Account.HardCurrency == 5, 1500));
        Assert.Equal(100, Account.SoftCurrency);
    }

    [Fact]
    public void TheDailyWindowsShipDayUnlocksThePanzerIVInTheGarageForGood()
    {
        Start();
        Assert.True(EngineHost.RunUntil(() => Shown(Scenes.DailyRewardsMenu), 90));
        Assert.False(ShipGiven(Scenes.PanzerIV));
        // Days 1 and 2 taken, and a day gone by.
        var save = DailySave;
        // Days 1 and 2 are marked collected and the unlock time is moved into the past, so the
        // third day is the one due after the relaunch.
        save.GenerateRewards[0].State = save.GenerateRewards[1].State = RewardState.Collected;
        save.LastUnlockTime = DateTime.UtcNow.AddMinutes(-1).Ticks;
        DailySave = save;
        Relaunch();
        Assert.True(EngineHost.RunUntil(() => Shown(Scenes.DailyRewardsMenu), 90));
        var day = Panel(Scenes.DailyRewardsMenu).GetComponentsInChildren<DailyRewardCollectButton>()[2];
        Assert.Equal(RewardState.UnLocked, day.CurrentState);
        Tap(day.Buttons[0]);
        // The ship is checked straight after the tap, with no wait, while the window is still
        // closing.
        Assert.True(ShipGiven(Scenes.PanzerIV));
        Assert.True(EngineHost.RunUntil(() => !Shown(Scenes.DailyRewardsMenu), 200));
        Assert.Equal(RewardState.Collected, DailySave.GenerateRewards[2].State);

        Relaunch();
        // After a relaunch the ship is still owned, read back from saved data, and no currency
        // came with it.
        Assert.True(ShipGiven(Scenes.PanzerIV));
        Assert.Equal((0, 0), (Account.SoftCurrency, Account.HardCurrency));
    }

    [Fact]
    public void OnceEveryDayIsTakenTheNextRowGoesOnFromDayFiveAndDoesNotRepeatTheFirstDays()
    {
        Start();
        Assert.True(EngineHost.RunUntil(() => Shown(Scenes.DailyRewardsMenu), 90));
        var save = DailySave;
        // Every generated day is marked collected and the unlock time is moved back, so the next
        // start must build a new row.
        foreach (var reward in save.GenerateRewards) reward.State = RewardState.Collected;
        save.LastUnlockTime = DateTime.UtcNow.AddMinutes(-1).Ticks;
        DailySave = save;
        Relaunch();
        Assert.True(EngineHost.RunUntil(() => Shown(Scenes.DailyRewardsMenu), 90));
        var day = Panel(Scenes.DailyRewardsMenu).GetComponentsInChildren<DailyRewardCollectButton>()[0];
        // The new row's first card is numbered day 5, not day 1, and can be claimed at once.
        Assert.Equal(("Daily Rewards/Day Button 5", RewardState.UnLocked), (day.DayText.text, day.CurrentState));
        // Days 5 to 8 lie past the three fixed days: all four are drawn from the random rewards.
        Assert.All(DailySave.GenerateRewards, r => Assert.Equal("RandomCash", r.id));
    }

    // ---- Job 14: login streak ----

    static DailyCard[] Cards { get { return Panel(Scenes.LoginStreakMenu).GetComponentsInChildren<DailyCard>(true); } }
    /// <summary>
    /// Describes each card as one word, in order, including inactive cards. Claimed wins over
    /// locked, and an interactable button means claimable. "?" marks a card in none of these
    /// states, and no assertion expects it.
    /// </summary>
    static string CardStates { get { return string.Join(",", Cards.Select(c => c.ClaimedObject.activeSelf ? "got" : c.LockedObject.activeSelf ? "locked" : c.Button.interactable ? "claim" : "?")); } }

    // The next day as the streak's service stores it: the last reward 25 hours back.
    static void StreakDayPassed()
    {
        // The time is written as text in the en-GB date format. Setting it 25 hours back lets the
        // next start see a full day gone by.
        PlayerPrefs.SetString("LAST_REWARDED_TIME_PREFIX", DateTime.Now.AddHours(-25).ToString(CultureInfo.CreateSpecificCulture("en-GB")));
    }

    [Fact]
    public void TheStreakCardOfTheDayPaysOnceAndTheNextCardTheNextDay()
    {
        Start();
        Assert.True(EngineHost.RunUntil(() => Shown(Scenes.LoginStreakMenu), 90));
        Assert.Equal("claim,locked,locked", CardStates);
        Assert.Equal("200", Cards[0].AmmountText.text);
        // The open window's view hears each claim once.
        Assert.Single(DailyRewardModel.OnRewardClaimed.GetInvocationList(), h => h.Target is DailyRewardUI);

        // A tap on the locked second card and a repeated tap on the first must add up to a single
        // 200-coin payment.
        Tap(Cards[1].Button);
        Tap(Cards[0].Button);
        Tap(Cards[0].Button);
        Assert.Equal((200, 0), (Account.SoftCurrency, Account.HardCurrency));
        Assert.Equal("got,locked,locked", CardStates);

        // The same-day relaunch keeps the window shut. Only the relaunch after StreakDayPassed
        // opens it, on card 2.
        Relaunch();
        RunFor(1.2f);
        Assert.False(Shown(Scenes.LoginStreakMenu));
        StreakDayPassed();
        Relaunch();
        Assert.True(EngineHost.RunUntil(() => Shown(Scenes.LoginStreakMenu), 90));
        Assert.Equal("got,claim,locked", CardStates);
        // A later time check in the same session unlocks no further day.
        TimeEvents.ForceTimeCheck();
        // REWARDED_DAY_PREFIX holds the streak day reached, which is 2 here, and the forced check
        // must leave it there.
        Assert.Equal(("got,claim,locked", 2), (CardStates, PlayerPrefs.GetInt("REWARDED_DAY_PREFIX", 0)));
        Tap(Cards[1].Button);
        // Card 2 pays 4 gold and leaves the coins at 200.
        Assert.Equal((200, 4), (Account.SoftCurrency, Account.HardCurrency));
    }

    [Fact]
    public void TheLastStreakDaysShipIsClaimableAndKeptAndTheNextDayStartsANewStreak()
    {
        Start();
        // Seeds a streak on day 2 with the first two cards claimed, saved as an XML array of
        // flags. A passed day is then added, so day 3 is due.
        PlayerPrefs.SetInt("REWARDED_DAY_PREFIX", 2);
        SecurePlayerPrefs.SetString("claimedRewards", new[] { true, true, false }.XmlSerializeToString());
        StreakDayPassed();
        Relaunch();
        Assert.True(EngineHost.RunUntil(() => Shown(Scenes.LoginStreakMenu), 90));
        Assert.Equal("got,got,claim", CardStates);
        Assert.False(ShipGiven(Scenes.PanzerIV));
        Tap(Cards[2].Button);
        Assert.True(ShipGiven(Scenes.PanzerIV));
        // The ship card pays no coins.
        Assert.Equal(0, Account.SoftCurrency);

        StreakDayPassed();
        Relaunch();
        Assert.True(EngineHost.RunUntil(() => Shown(Scenes.LoginStreakMenu), 90));
        Assert.Equal("claim,locked,locked", CardStates);
        // After the last day, a passed day restarts the streak at day 1 with every card reset, but
        // the ship stays owned.
        Assert.Equal(1, PlayerPrefs.GetInt("REWARDED_DAY_PREFIX", 0));
        Assert.True(ShipGiven(Scenes.PanzerIV));
        Tap(Cards[0].Button);
        Assert.Equal(200, Account.SoftCurrency);
    }

    [Fact]
    public void TheStreakStartsOnADeviceWhoseDatesReadAnotherWay()
    {
        // Switches to Korean, whose dates are written year first, unlike en-GB. The finally block
        // restores the culture so later tests parse dates as before.
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("ko-KR");
        try
        {
            Start();
            Assert.True(EngineHost.RunUntil(() => Shown(Scenes.LoginStreakMenu), 90));
            Assert.Equal("claim,locked,locked", CardStates);
        }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    // ---- Job 15: the wheels ----

    static void SpinAndWait(ChangeSpinType wheels, WelbeVel.SpinTheWheel.DailySpin wheel)
    {
        // Returns as soon as the count differs from its value before the tap, waiting at most 120
        // frames. The callers check counts and payouts straight after.
        int before = wheel.SpinCount;
        Tap(wheels.SpinBtn);
        Assert.True(EngineHost.RunUntil(() => wheel.SpinCount != before, 120));
    }

    [Fact]
    public void ASpinPaysTheItemTheWheelStopsOnAndTheDailyFreeSpinComesOnceADay()
    {
        Start();
        var wheels = OpenFromMainMenu("WheelButton", Scenes.WheelMenu).GetComponent<ChangeSpinType>();
        var free = wheels.FreeWheelScript;
        // A new save starts with three free spins and the spin button enabled.
        Assert.Equal(("3", true), (free.SpinCounterText.text, wheels.SpinBtn.interactable));

        SpinAndWait(wheels, free);
        // The gold slice pays 50 gold, the free-spin slice 2 spins, less the one used.
        bool gold = free.CurrentItem == 0;
        Assert.Equal(gold ? (50, 2) : (0, 4), (Account.HardCurrency, free.SpinCount));
        // The count is saved straight away under SpinTheWheel_SpinCount, so it survives the
        // relaunch below.
        Assert.Equal(free.SpinCount, SecurePlayerPrefs.GetInt("SpinTheWheel_SpinCount", -1));
        // The won slice's prize grows, and shrinks back once the wheel is left.
        var prize = free.WheelItems[free.CurrentItem].WinningItem.transform;
        RunFor(1.1f);
        // After just over a second the prize's scale is 1.2, compared to three decimal places.
        Assert.Equal(1.2f, prize.localScale.x, 3);
        Tap(wheels.BackBtn);
        RunFor(1.1f);
        Assert.Equal(1f, prize.localScale.x, 3);

        Relaunch();
        free = OpenFromMainMenu("WheelButton", Scenes.WheelMenu).GetComponent<ChangeSpinType>().FreeWheelScript;
        Assert.Equal(gold ? 2 : 4, free.SpinCount);
        // Moving the next free spin a minute into the past makes the next start grant the daily
        // spin, one more than the saved count: 2 or 4 becomes 3 or 5.
        SecurePlayerPrefs.SetString("SpinTheWheel_NextFreeSpin", DateTime.UtcNow.AddMinutes(-1).Ticks.ToString());
        Relaunch();
        free = OpenFromMainMenu("WheelButton", Scenes.WheelMenu).GetComponent<ChangeSpinType>().FreeWheelScript;
        Assert.Equal(gold ? 3 : 5, free.SpinCount);
    }

    [Fact]
    public void TheSwitchFlipsToThePaidWheelWhoseBoughtSpinsWinItsProductAndTheGlowFollowsTheSpinsLeft()
    {
        Start();
        var panel = OpenFromMainMenu("WheelButton", Scenes.WheelMenu);
        var wheels = panel.GetComponent<ChangeSpinType>();
        var paid = wheels.IAPWheelScript;
        Tap(wheels.ChangeWheelBtn);
        // The switch animates, so the wait ends only when the paid wheel is active and the switch
        // button is usable again.
        Assert.True(EngineHost.RunUntil(() => wheels.IAPWheel.activeSelf && wheels.ChangeWheelBtn.interactable, 200));
        Assert.Equal((ChangeSpinType.WheelMode.IAP, "Daily Spins/Premium Spins"), (wheels.CurrentMode, wheels.IAPSpinBtnText.text));
        Assert.False(wheels.FreeWheel.activeSelf);

        // No paid spins: the spin button does nothing.
        Assert.False(wheels.SpinBtn.interactable);
        // Tap is ignored by the disabled button, so 1.5 seconds later neither the spin count nor
        // the gold has changed.
        Tap(wheels.SpinBtn);
        RunFor(1.5f);
        Assert.Equal((0, 0), (paid.SpinCount, Account.HardCurrency));

        // The Buy3 tap and the direct BuySpins(2) call together must leave 3 spins, both in memory
        // and under SpinTheWheel_IAPSpins.
        Tap(panel.Find("Buy3"));
        ((PaidSpin)paid).BuySpins(2);
        Assert.Equal((3, 3), (paid.SpinCount, SecurePlayerPrefs.GetInt("SpinTheWheel_IAPSpins", -1)));
        // The wheel made to stop on the gold chest slice: its product pays 550 gold.
        paid.WheelItems[0].ChancesOfWinning = paid.WheelItems[1].ChancesOfWinning = 0;
        SpinAndWait(wheels, paid);
        Assert.Equal((2, 550, 2), (paid.CurrentItem, Account.HardCurrency, paid.SpinCount));
        // The payout is also counted under PurchasedIAPCurrency, and the won slice is saved as
        // SpinTheWheel_LastGenerateItem.
        Assert.Equal((550, 2), (SecurePlayerPrefs.GetInt("PurchasedIAPCurrency", 0), SecurePlayerPrefs.GetInt("SpinTheWheel_LastGenerateItem", -1)));
        // Won again, the slice last won weighs a third of its own chance: 20 / 3, so 7.
        SpinAndWait(wheels, paid);
        Assert.Equal((2, 1100, 1), (paid.CurrentItem, Account.HardCurrency, paid.SpinCount));
        // The reduced chance is saved as a whole number.
        Assert.Equal(7, SecurePlayerPrefs.GetInt("SpinTheWheel_ChancesOfWinningCurrentItem", 0));

        // Back on the main menu the glow shows while either wheel has spins.
        var glow = Panel(Scenes.MainMenu).GetComponentInChildren<DailySpinGlow>().Glow;
        Tap(wheels.BackBtn);
        // Leaving the wheel sets it back to free mode, and the glow is on because spins remain.
        Assert.Equal((Scenes.MainMenu, ChangeSpinType.WheelMode.Free, true), (Menus.currentMenu.Id, wheels.CurrentMode, glow.activeSelf));
        Tap(Panel(Scenes.MainMenu).Find("WheelButton"));
        // Both counts are zeroed while the wheel menu is open. Leaving it again refreshes the
        // glow, which must now be off.
        wheels.FreeWheelScript.SpinCount = 0;
        paid.SpinCount = 0;
        Tap(wheels.BackBtn);
        Assert.False(glow.activeSelf);
    }

    // ---- Job 16: gem mine ----

    static GemMineCollectButton[] GemCards(RectTransform panel) { return panel.GetComponentsInChildren<GemMineCollectButton>(); }

    static void Claim(GemMineCollectButton card)
    {
        Tap(card.Button);
        // A claim runs over several frames, so the card is polled for up to 600 frames until it
        // reads Collected.
        Assert.True(EngineHost.RunUntil(() => card.CurrentState == RewardState.Collected, 600));
    }

    [Fact]
    public void GemMineCardsUnlockAsTheGemsReachEachStepPayTheirGoldPowersAndShipAndAFullRowIsReplaced()
    {
        Start();
        // No code in the game adds gems: the run seeds them where GemMineCollectedGems reads them.
        SecurePlayerPrefs.SetInt("GemMine_CollectedGems", 25);
        var panel = OpenFromMainMenu("GemMineButton", Scenes.GemMineMenu);
        var cards = GemCards(panel);
        // With 25 gems the cards at 10 and 20 are unlocked and those at 30 and 40 stay locked, so
        // the next step shown is 25/30.
        Assert.Equal(new[] { RewardState.UnLocked, RewardState.UnLocked, RewardState.Locked, RewardState.Locked }, cards.Select(c => c.CurrentState));
        Assert.Equal("10,20,30,40", string.Join(",", cards.Select(c => c.GemAmountText.text)));
        Assert.Equal("GemMine/Next Reward 25/30", panel.GetComponent<GemMineNextRewardUI>().NextRewardText.text);

        Tap(cards[2].Button);
        RunFor(1);
        // A tap on a locked card does nothing, even a second later.
        Assert.Equal(RewardState.Locked, cards[2].CurrentState);
        // A second tap while the first is under way counts no second reward.
        Tap(cards[0].Button);
        Claim(cards[0]);
        // CollectedRewards counts claimed cards, which is one here. The 10 gold arrives later and
        // is polled for.
        Assert.Equal(1, GemMineCollectedGems.CollectedRewards);
        Assert.True(EngineHost.RunUntil(() => Account.HardCurrency == 10, 1500));
        // Card 2 leaves two Repair powers and one more gold: 10 + 1 = 11.
        Claim(cards[1]);
        Assert.Equal(2, Account.SpecialPowerAmounts[SpecialType.Repair]);
        Assert.True(EngineHost.RunUntil(() => Account.HardCurrency == 11, 1500));

        // With 45 gems after a relaunch, the cards at 30 and 40 unlock while the first two stay
        // collected.
        SecurePlayerPrefs.SetInt("GemMine_CollectedGems", 45);
        Relaunch();
        panel = OpenFromMainMenu("GemMineButton", Scenes.GemMineMenu);
        cards = GemCards(panel);
        // A fifth scheduled reward: the next row's first card.
        var days = panel.GetComponent<GemMineRewards>().GemMineRewardsData.Days;
        days.Add(days[1]);
        Assert.Equal(new[] { RewardState.Collected, RewardState.Collected, RewardState.UnLocked, RewardState.UnLocked }, cards.Select(c => c.CurrentState));
        Claim(cards[2]);
        Tap(cards[3].Button);
        // The full row makes way for a new one, paid for with 40 of the gems.
        Assert.True(EngineHost.RunUntil(() => cards.All(c => c.CurrentState == RewardState.Locked), 600));
        // 45 - 40 leaves 5 gems, and four cards have been claimed in all.
        Assert.Equal((5, 4), (GemMineCollectedGems.CollectedGems, GemMineCollectedGems.CollectedRewards));
        Assert.Equal("2,10,10,10", string.Join(",", cards.Select(c => c.ItemAmountText.text)));
        // The last card was the Panther: the ship and 5 gold.
        Assert.True(EngineHost.RunUntil(() => Account.HardCurrency == 11 + 2 + 5, 2000));
        Assert.True(ShipGiven(Scenes.Panther));
        Relaunch();
        // The ship survives a relaunch, so it was saved and not only set in memory.
        Assert.True(ShipGiven(Scenes.Panther));
    }

    // ---- Job 17: treasure chests ----

    [Fact]
    public void AGemMineChestGoesIntoASlotUnlocksOnItsTimerAndOpensForItsGoldAcrossRestarts()
    {
        Start();
        // 30 gems unlock the first three cards. The third scheduled reward is the chest reward
        // that the cast below expects.
        SecurePlayerPrefs.SetInt("GemMine_CollectedGems", 30);
        var panel = OpenFromMainMenu("GemMineButton", Scenes.GemMineMenu);
        var chestReward = (GemMineTreasureChestReward)panel.GetComponent<GemMineRewards>().GemMineRewardsData.Days[2];
        Claim(GemCards(panel)[2]);
        // Claiming puts exactly one chest in a saved slot and pays 2 gold.
        Assert.Single(chestReward.TreasuryItemsData.GetSavedSlotOnlyTreasureSlots());
        Assert.True(EngineHost.RunUntil(() => Account.HardCurrency == 2, 1500));

        Relaunch();
        RunFor(0.1f);
        // After the relaunch the treasury is reached again through the new scene's reward data.
        var treasury = ((GemMineTreasureChestReward)Panel(Scenes.GemMineMenu).GetComponent<GemMineRewards>().GemMineRewardsData.Days[2]).TreasuryItemsData;
        var chest = Assert.Single(treasury.TreasureSaveData);
        var kind = treasury.GetTreasureChest(chest);
        Assert.Equal(kind.Value, chest.Value);
        Assert.False(treasury.SlotsFull());
        // Adding one random chest makes the slots full.
        treasury.GetNewRandom(true, true);
        Assert.True(treasury.SlotsFull());

        treasury.UnlockTreasure(chest);
        long expected = DateTime.UtcNow.AddSeconds(kind.WaitTime).Ticks;
        Assert.True(chest.Unlocking);
        // Unlocking stores in RemainingTime the UTC tick at which the chest opens: now plus the
        // kind's WaitTime, within one second.
        Assert.InRange(chest.RemainingTime, expected - TimeSpan.TicksPerSecond, expected);

        // Opening gives a single gold item worth the chest's value. GetTreasury adds it to the 2
        // gold already held.
        var items = treasury.OpenTreasure(chest.TreasureChestId);
        var gold = Assert.IsType<GoldTreasureItem>(Assert.Single(items));
        Assert.Equal(kind.Value, gold.Amount);
        gold.GetTreasury();
        Assert.Equal(2 + kind.Value, Account.HardCurrency);
        Relaunch();
        // After the relaunch the saved slots hold one chest, and it is not unlocking.
        Assert.False(Assert.Single(treasury.Load()).Unlocking);
    }

    // ---- Job 18: rewarded videos ----

    [Fact]
    public void AWatchedVideoTakesASlotForItsWaitTimeAndGivesAFreeCardUntilTheSlotsRunOut()
    {
        Start();
        var panel = OpenFromMainMenu("GemMineButton", Scenes.GemMineMenu);
        var video = panel.Find("VideoAd");
        var label = video.Find("FreeCards").GetComponent<Text>();
        var cards = GemCards(panel);
        // Three free videos are offered, and card 1 is locked because no gems were seeded.
        Assert.Equal(("3", RewardState.Locked), (label.text, cards[0].CurrentState));

        Tap(video);
        // A watched video unlocks the next locked card in order and takes one slot.
        Assert.Equal(("2", RewardState.UnLocked, RewardState.Locked), (label.text, cards[0].CurrentState, cards[1].CurrentState));
        // The slots are saved as XML ticks. The first is now taken until about 30 minutes ahead.
        long[] slots = SecurePlayerPrefs.GetString("FreeCardVideoAdCount", "").XmlDeserializeFromString<long[]>();
        Assert.InRange(slots[0], DateTime.UtcNow.AddMinutes(29).Ticks, DateTime.UtcNow.AddMinutes(30).Ticks);

        Tap(video);
        Tap(video);
        // After three videos no slot is left and the button is disabled. The fourth Tap is
        // ignored, so card 4 stays locked.
        Assert.Equal(("0", false), (label.text, video.GetComponent<Button>().interactable));
        Tap(video);
        Assert.Equal(RewardState.Locked, cards[3].CurrentState);
        // A click that still reaches the button finds no slot and shows the error.
        video.GetComponent<Button>().onClick.Invoke();
        // The error is shown in the OkayBox message menu.
        Assert.Equal(Scenes.OkayBox, Menus.currentMenu.Id);
        Assert.Equal("Messages/Video Ad Error", Panel(Scenes.OkayBox).GetComponent<MessageMenu>().Text.text);

        // The slots free again once their wait is over.
        Relaunch();
        label = OpenFromMainMenu("GemMineButton", Scenes.GemMineMenu).Find("VideoAd/FreeCards").GetComponent<Text>();
        // The slots are saved, so the count stays at 0 after a relaunch.
        Assert.Equal("0", label.text);
        // Three slots at tick 0 lie long in the past, so after the relaunch all three videos are
        // offered again.
        SecurePlayerPrefs.SetString("FreeCardVideoAdCount", new long[3].XmlSerializeToString());
        Relaunch();
        label = OpenFromMainMenu("GemMineButton", Scenes.GemMineMenu).Find("VideoAd/FreeCards").GetComponent<Text>();
        Assert.Equal("3", label.text);
    }
}
