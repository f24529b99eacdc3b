// Jobs 19-23: choosing, playing and finishing campaign, special, daily and endless missions, from the start through the menus and screens.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelbeVel.UI;
using Xunit;

public class MissionFlowTests : GameRun, IDisposable
{
    readonly StringWriter log = new StringWriter();

    public MissionFlowTests() { Console.SetOut(log); }

    // No run may log an exception.
    void IDisposable.Dispose()
    {
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        base.Dispose();
        Assert.True(!log.ToString().Contains("Exception"), log.ToString());
    }

    static GameObject Find(string path) { return GameObject.Find(path); }
    static string TextOf(string path) { return Find(path).GetComponent<Text>().text; }
    static void Tap(string path) { Find(path).GetComponent<Button>().onClick.Invoke(); }
    static void Open(string menu) { MenuManager.Instance.OpenMenu(menu); EngineHost.Step(); }
    static bool Loaded(string scene) { return SceneManager.GetSceneByName(scene).isLoaded; }
    static string[] LoadedScenes() { return Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name).ToArray(); }
    static void Seconds(float seconds) { EngineHost.Run((int)(seconds * 60)); }

    // Runs the tap that loads scenes until the loader is done and its loading screen (or ad) is gone, and a few frames more.
    static void Load(Action tap)
    {
        int done = 0;
        Action onDone = () => done++;
        LoadInScenes.OnDoneHandler += onDone;
        tap();
        Assert.True(EngineHost.RunUntil(() => done == 1, 1200));
        LoadInScenes.OnDoneHandler -= onDone;
        Assert.True(EngineHost.RunUntil(() => !WelbeVel.Singleton<WelbeVel.LoadingScreen.LoadingScreen>.Instance.OverLay.activeSelf, 600));
        EngineHost.Run(5);
    }

    // Starts on a save with mission 1 won on Normal: level 2 is unlocked.
    void StartAfterFirstWin()
    {
        Start();
        SecurePlayerPrefs.SetInt("completedLevel", 2);
        PlayerPrefs.SetInt("Completed1Difficulty0", 1);
        Restart();
    }

    [Fact]
    public void Job19TheMissionsMenuShowsTheUnlockedLevelsTheirRewardAndBattleLoadsTheChosenMission()
    {
        StartAfterFirstWin();
        Open(Scenes.MissionsMenu);
        const string menu = "MenuCanvas/MissionsMenu/";
        var levels = Find("MenuCanvas/MissionsMenu").GetComponent<CanPlayMission>().buttons;
        Assert.Equal(new[] { State.Active, State.Selected, State.InActive }, levels.Take(3).Select(l => l.ButtonState));
        Assert.Equal(("600", "6", "Operation 2"), (TextOf(menu + "Description/Money"), TextOf(menu + "Description/Gold"), TextOf(menu + "Description/MissionTitle")));
        Assert.False(Find(menu + "Difficulty/Hard").GetComponent<UIButton>().Interactable);

        // A completed level pays half and no gold on a replay; a locked one can't be chosen.
        levels[0].ActiveButton.onClick.Invoke();
        Assert.Equal(("250", "0"), (TextOf(menu + "Description/Money"), TextOf(menu + "Description/Gold")));
        levels[2].InActiveButton.onClick.Invoke();
        Assert.Equal(1, LoadInScenes.Instance.CurrentMission);

        // Episode 2 selects level 4, which is locked: Battle loads nothing.
        Find(menu + "NextEpisode").GetComponent<UIButton>().onClick.Invoke();
        Assert.Equal(4, LoadInScenes.Instance.CurrentMission);
        Tap(menu + "Battle");
        EngineHost.Run(30);
        Assert.Equal("GUI", SceneManager.GetActiveScene().name);

        Find(menu + "PreviousEpisode").GetComponent<UIButton>().onClick.Invoke();
        Assert.Equal(2, LoadInScenes.Instance.CurrentMission);
        Load(() => Tap(menu + "Battle"));
        Assert.Equal(new[] { "CampaignBulge", "Essentials", "VictoryAnimation", "DefeatAnimation", "Mission2" }, LoadedScenes().Where(s => s != "DontDestroyOnLoad"));
        Assert.Equal("Objectives/Destroy Targets Objective<color=orange>0/2</color>", TextOf("ObjectiveHUD/Objectives/ObjectiveLine(Clone)"));
    }

    const string Menu = "MenuCanvas/MissionsMenu/";

    // Sinks every enemy ship in the mission.
    static void SinkAll() { foreach (var enemy in UnityEngine.Object.FindObjectsOfType<EnemyHealth>()) enemy.Damage(100000); EngineHost.Run(5); }
    static GameObject Part(string root, string path) { return Find(root).transform.Find(path).gameObject; }
    static (int, int) Money() { return (Account.Instance.SoftCurrency, Account.Instance.HardCurrency); }

    [Fact]
    public void Job22AWinPlaysTheVictoryThenPaysTheTallyOnceUnlocksTheNextLevelAndNextRestartAndMenuWork()
    {
        Start();
        var (soft, gold) = Money();
        Open(Scenes.MissionsMenu);
        Load(() => Tap(Menu + "Battle"));
        var music = UnityEngine.Object.FindObjectOfType<AudioSequencePlayer>().GetComponent<AudioSource>();
        SinkAll();
        int kills = GameStats.Instance.UnitsDestroyed;
        Assert.True(Find("Victory/VictoryBanner").activeSelf);
        Assert.False(Part("FinishCanvas", "WinPanel").activeSelf);
        Seconds(2.1f);
        Assert.True(Part("FinishCanvas", "WinPanel").activeSelf && Part("FinishCanvas", "WinButtons").activeSelf);
        Assert.Equal((0f, 0f), (Time.timeScale, music.volume));
        EngineHost.Run(120);
        Assert.Equal((soft + 500 + kills, gold + 5), Money());
        Assert.Equal("+ " + (500 + kills), TextOf("FinishCanvas/WinPanel/Total/Cash"));
        Assert.Equal((2, 1), (SecurePlayerPrefs.GetInt("completedLevel", 0), PlayerPrefs.GetInt("Completed1Difficulty0", 0)));

        // The video doubles the mission's reward.
        Part("FinishCanvas", "WinPanel/RewardVideo").GetComponent<UIButton>().onClick.Invoke();
        EngineHost.Run(120);
        Assert.Equal((soft + 1000 + kills, gold + 10), Money());

        Load(() => Tap("FinishCanvas/WinButtons/Next"));
        Assert.Equal(new[] { "CampaignBulge", "Essentials", "VictoryAnimation", "DefeatAnimation", "Mission2" }, LoadedScenes().Where(s => s != "DontDestroyOnLoad"));

        Assert.True(EngineHost.RunUntil(() => Time.timeScale == 1f, 600));

        // A fail plays the defeat, then the fail tally; Restart brings the mission back on its campaign scene, Menu the menus.
        GameObject.FindWithTag("Player").GetComponent<Health>().Damage(100000);
        EngineHost.Run(5);
        Assert.True(Find("Defeat/DefeatBanner").activeSelf);
        Seconds(2.1f);
        Assert.True(Part("FinishCanvas", "FailPanel").activeSelf && Part("FinishCanvas", "FailButtons").activeSelf);
        Load(() => Tap("FinishCanvas/FailButtons/Restart"));
        Assert.Equal(new[] { "CampaignBulge", "Essentials", "VictoryAnimation", "DefeatAnimation", "Mission2" }, LoadedScenes().Where(s => s != "DontDestroyOnLoad"));
        Assert.Equal(0, GameStats.Instance.UnitsDestroyed);

        // The skip dialog wins the mission; Menu goes back to the menus.
        Tap("ObjectiveHUD/SkipDialog/Skip");
        Assert.Null(Find("ObjectiveHUD"));
        Seconds(2.1f);
        Assert.True(Part("FinishCanvas", "WinPanel").activeSelf);
        Assert.Equal(3, SecurePlayerPrefs.GetInt("completedLevel", 0));
        Load(() => Tap("FinishCanvas/WinButtons/Menu"));
        Assert.Equal("GUI", SceneManager.GetActiveScene().name);

        // A later replay of won level 1 pays its half reward: the skip's mark went with the skipped win.
        Open(Scenes.MissionsMenu);
        Find("MenuCanvas/MissionsMenu").GetComponent<CanPlayMission>().buttons[0].ActiveButton.onClick.Invoke();
        Load(() => Tap(Menu + "Battle"));
        (soft, gold) = Money();
        Win();
        Assert.Equal((soft + 250 + GameStats.Instance.UnitsDestroyed, gold), Money());
    }

    // Wins the loaded mission: its ships sink, the victory plays and the finish screen shows.
    static void Win()
    {
        SinkAll();
        Seconds(2.1f);
        Assert.True(Part("FinishCanvas", "WinPanel").activeSelf);
        EngineHost.Run(120);
    }

    [Fact]
    public void Job20ASpecialMissionWinsAndUnlocksTheNextAndTheDailyMissionsRerollStartAndPayDoubleOnce()
    {
        Start();
        var (soft, gold) = Money();
        Open(Scenes.SpecialMissionsMenu);
        const string specials = "MenuCanvas/SpecialMissionsMenu/";
        Assert.Equal(("Strike 1", "800", "8"), (TextOf(specials + "Description/MissionTitle"), TextOf(specials + "Description/Money"), TextOf(specials + "Description/Gold")));
        Assert.False(Find(specials + "Difficulty/Hard").GetComponent<UIButton>().Interactable);
        Load(() => Tap(specials + "Battle"));
        Assert.True(Loaded("SpecialMission1") && Loaded("CampaignBulge"));
        Win();
        int kills = GameStats.Instance.UnitsDestroyed;
        Assert.Equal((soft + 800 + kills, gold + 8), Money());
        Assert.Equal((2, 1), (LevelManager.Instance.UnlockedSpecialMissions, LevelManager.Instance.GetSpecialDifficultyUnlocked(1)));
        Tap("FinishCanvas/WinButtons/Next");
        Assert.True(Find("FinishCanvas/DifficultyFinished/SpecialCompleted").activeSelf);

        Load(() => Tap("FinishCanvas/DifficultyFinished/MainMenu"));
        Open(Scenes.SpecialMissionsMenu);
        var levels = Find("MenuCanvas/SpecialMissionsMenu").GetComponent<CanPlaySpecialMission>().buttons;
        Assert.Equal(new[] { State.Active, State.Selected, State.InActive }, levels.Select(l => l.ButtonState));
        levels[0].ActiveButton.onClick.Invoke();
        Assert.True(Find(specials + "Difficulty/Hard").GetComponent<UIButton>().Interactable);
        Assert.Equal(("400", "0"), (TextOf(specials + "Description/Money"), TextOf(specials + "Description/Gold")));

        // The daily missions: two with their double reward and timers; three rerolls, one by video; then none is offered.
        Open(Scenes.DailyMissionsMenu);
        const string daily = "MenuCanvas/DailyMissionsMenu/";
        var missions = Find("MenuCanvas/DailyMissionsMenu").GetComponent<DailyMissionsHandler>().missions;
        Func<int, MissionDataObject> shown = m => missions[SecurePlayerPrefs.GetInt("dailyMission" + m + "Number", -1)];
        Assert.Equal((shown(1).SubTitle, (2 * shown(1).EasyMoneyReward).ToString()), (TextOf(daily + "Mission1/Name"), TextOf(daily + "Mission1/Money")));
        Assert.Equal(shown(2).SubTitle, TextOf(daily + "Mission2/Name"));
        Assert.Matches(@"^\d+:\d+:\d+$", TextOf(daily + "Mission1/Timer"));
        Tap(daily + "Mission1/Reroll");
        Assert.Equal(("2", 2), (TextOf(daily + "Mission2/Reroll/Rerolls"), SecurePlayerPrefs.GetInt("missionRerolls", 0)));
        Tap(daily + "Mission2/Reroll/VideoReroll");
        EngineHost.Run(60);
        Assert.Equal("1", TextOf(daily + "Mission1/Reroll/Rerolls"));
        Tap(daily + "Mission2/Reroll");
        EngineHost.Step();
        Assert.Null(Find(daily + "Mission1/Reroll"));

        (soft, gold) = Money();
        var mission = shown(1);
        Tap(daily + "Mission1/Difficulty1");
        Load(() => Tap(daily + "Mission1/Start"));
        Assert.Equal((int.Parse(mission.name.Substring(7)), true, 1), (LoadInScenes.Instance.CurrentMission, LoadInScenes.Instance.isDailyMission, LoadInScenes.Instance.Difficulty));
        Assert.True(Loaded(mission.name.Replace("Mission0", "Mission")));
        Win();
        Assert.Equal((soft + 2 * mission.MediumMoneyReward + GameStats.Instance.UnitsDestroyed, gold + mission.MediumGoldReward), Money());
        Assert.Equal(1, SecurePlayerPrefs.GetInt("dailyMission1Completed", 0));
        Load(() => Tap("FinishCanvas/WinButtons/Menu"));
        Open(Scenes.DailyMissionsMenu);
        Assert.True(Find(daily + "Mission1/Completed").activeSelf);
        // Level 1's Hard is locked: the missions menu falls back from the daily's Hard to Normal and its reward.
        Open(Scenes.MissionsMenu);
        Assert.Equal((0, 0, "500"), (LoadInScenes.Instance.Difficulty, Find(Menu + "Difficulty").GetComponent<UIToggleGroup>().SelectedIndex, TextOf(Menu + "Description/Money")));

        // A new day brings three rerolls and new missions.
        SecurePlayerPrefs.SetString("tomorrow", DateTime.UtcNow.AddDays(-2).ToBinary().ToString());
        Restart();
        Open(Scenes.DailyMissionsMenu);
        Assert.Equal(("3", 0, false), (TextOf(daily + "Mission1/Reroll/Rerolls"), SecurePlayerPrefs.GetInt("dailyMission1Completed", 1), Find(daily + "Mission1/Completed") != null));
    }

    // After a daily mission on Hard, special mission 1 (Hard locked) falls back to Normal and its reward.
    [Fact]
    public void Job19AfterADailyMissionOnHardTheSpecialMissionsMenuFallsBackToNormal()
    {
        Start();
        const string daily = "MenuCanvas/DailyMissionsMenu/", specials = "MenuCanvas/SpecialMissionsMenu/";
        Open(Scenes.DailyMissionsMenu);
        Tap(daily + "Mission1/Difficulty1");
        Load(() => Tap(daily + "Mission1/Start"));
        Win();
        Load(() => Tap("FinishCanvas/WinButtons/Menu"));
        Open(Scenes.SpecialMissionsMenu);
        Assert.Equal((0, 0, "800"), (LoadInScenes.Instance.Difficulty, Find(specials + "Difficulty").GetComponent<UIToggleGroup>().SelectedIndex, TextOf(specials + "Description/Money")));
    }

    // The objective HUD's lines shown now.
    static string Objectives() { return string.Join(" | ", Find("ObjectiveHUD/Objectives").GetComponentsInChildren<Text>().Select(t => t.text)); }
    static void Sink(string ship) { Find(ship).GetComponent<Health>().Damage(100000); EngineHost.Run(5); }
    static void SailTo(string place) { GameObject.FindWithTag("Player").transform.position = Find(place).transform.position; EngineHost.Run(10); }

    [Fact]
    public void Job21EachObjectiveShowsOnTheHudAdvancesAndCompletesOrFailsTheMission()
    {
        // Mission 2: destroy both ships, then reach the marked harbour.
        StartAfterFirstWin();
        Open(Scenes.MissionsMenu);
        Load(() => Tap(Menu + "Battle"));
        Assert.Equal("Objectives/Objectives Text 1/2 | Objectives/Destroy Targets Objective<color=orange>0/2</color>", Objectives());
        Sink("EnemyShip");
        Assert.EndsWith("<color=orange>1/2</color>", Objectives());
        Sink("EnemyShip2");
        Assert.Equal("Objectives/Objectives Text 2/2 | Objectives/Reach Destination Objective", Objectives());
        Assert.Equal("220 m", Find("ObjectiveHUD/Markers/DestinationIcon").GetComponentInChildren<Text>().text);
        SailTo("Destination");
        Assert.True(Find("Victory/VictoryBanner").activeSelf);

        // Mission 3: protect the ally while the timer runs; losing it fails the mission.
        Seconds(2.1f);
        Load(() => Tap("FinishCanvas/WinButtons/Next"));
        Assert.Matches(@"^Objectives/Objectives Text 1/1 \| Objectives/Protect Targets Objective<color=green>1/1</color> \| Objectives/Time Limit Objective <color=orange>00:1\d</color>$", Objectives());
        Assert.Matches(@"^Objectives/Time Limit Objective - 1\ds$", TextOf("ObjectiveHUD/TimeSlider/Description"));
        Assert.True(Find("ObjectiveHUD/TimeSlider/Fill").GetComponent<Image>().enabled);
        Sink("AllyShip");
        Assert.True(Find("Defeat/DefeatBanner").activeSelf);

        // Mission 4: sailing ahead reaches the checkpoint it enables; sailing on, the side guns sink both ships of the global objective.
        Seconds(2.1f);
        Load(() => Tap("FinishCanvas/FailButtons/Menu"));
        EventManager.SetCampain(1);
        EventManager.SetMission(4);
        Load(() => LoadInScenes.Instance.StartScenes());
        Assert.Equal("Objectives/Objectives Text 1/2 | Reach the checkpoint", Objectives());
        Find("HUD/Joystick/Throttle").GetComponent<EventTrigger>().OnPointerDown(new PointerEventData(null));
        Assert.True(EngineHost.RunUntil(() => Objectives().StartsWith("Objectives/Objectives Text 2/2"), 1200));
        Assert.Equal("Objectives/Objectives Text 2/2 | Objectives/Destroy Targets Objective<color=orange>0/2</color>", Objectives());
        Assert.True(EngineHost.RunUntil(() => Objectives().EndsWith("<color=orange>1/2</color>"), 1200));
        Assert.True(EngineHost.RunUntil(() => Find("Victory/VictoryBanner") != null, 1200));

        // Mission 5, on the same sea: a new tally; the time runs out before the ships are sunk.
        Seconds(2.1f);
        Load(() => Tap("FinishCanvas/WinButtons/Next"));
        Assert.Equal((true, 0), (Loaded("CampaignBaltics"), GameStats.Instance.UnitsDestroyed));
        Seconds(10.2f);
        Assert.True(Find("Defeat/DefeatBanner").activeSelf);
    }

    static int EnemiesLeft() { return UnityEngine.Object.FindObjectsOfType<EnemyHealth>().Length; }

    [Fact]
    public void Job23EndlessWavesPayTheWaveClearOfferOneRepairThenTheEndScreenPaysSavesTheKillsAndPostsTheScore()
    {
        Start();
        var (soft, gold) = Money();
        Load(() => Find("MenuCanvas/MainMenu/Modes/PlayEndless").GetComponent<UIButton>().onClick.Invoke());
        Assert.True(Loaded("Endless") && Loaded("EndlessClearAnimation") && Loaded("EndlessFailAnimation") && Loaded("CampaignBulge"));
        Assert.Equal((2, "Objectives/Endless Objective 1"), (EnemiesLeft(), Objectives().Split(" | ").Last()));
        SinkAll();
        Assert.True(Find("EndlessClear/EndlessClearBanner").activeSelf);
        Seconds(2.1f);
        EngineHost.Run(60);
        Assert.True(Find("EndlessCanvas/WaveComplete").activeSelf);
        Assert.Equal((soft + 100 + 2, gold + 1, 0f), (Account.Instance.SoftCurrency, Account.Instance.HardCurrency, Time.timeScale));

        Tap("EndlessCanvas/WaveComplete/NextWave");
        EngineHost.Run(30);
        Assert.Equal((3, "Objectives/Endless Objective 2"), (EnemiesLeft(), Objectives().Split(" | ").Last()));

        // Wave 2's enemies start 10% stronger; with the spawn points in their reach, the side guns fire on them.
        Assert.All(UnityEngine.Object.FindObjectsOfType<EnemyHealth>(), e => Assert.Equal(110, e.StartHealth, 3));
        GameObject.FindWithTag("Player").transform.position = new Vector3(0, 0, 80);
        Seconds(2);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<EnemyHealth>(), e => e.CurrentHealth < 110);

        // The first death offers a repair by video, which repairs the ship and starts the wave again; the second ends the run.
        var hull = GameObject.FindWithTag("Player").GetComponent<Health>();
        hull.Damage(100000);
        EngineHost.Step();
        Assert.True(Find("EndlessCanvas/EmergencyRepair").activeSelf);
        Tap("EndlessCanvas/EmergencyRepair/Repair");
        EngineHost.Run(60);
        Assert.Null(Find("EndlessCanvas/EmergencyRepair"));
        Assert.Equal((hull.StartHealth, 3), (hull.CurrentHealth, EnemiesLeft()));
        (soft, gold) = Money();
        hull.Damage(100000);
        EngineHost.Step();
        Assert.Null(Find("EndlessCanvas/EmergencyRepair"));
        Seconds(2.1f);
        EngineHost.Run(60);
        Assert.True(Find("EndlessCanvas/EndOfEndless").activeSelf);
        // Only the failed wave is paid: wave 1 was paid on its own screen.
        Assert.Equal((soft + 125, gold + 1), Money());
        Assert.Equal((2, 0), (SecurePlayerPrefs.GetInt("EndlessKills", 0), GameStats.Instance.DamageCost));
        Load(() => Tap("EndlessCanvas/EndOfEndless/Restart"));
        Assert.Equal((2, "Objectives/Endless Objective 1"), (EnemiesLeft(), Objectives().Split(" | ").Last()));
    }

    static EnemyHealth[] Living() { return UnityEngine.Object.FindObjectsOfType<EnemyHealth>().Where(e => e.CurrentHealth > 0).ToArray(); }
    static void Kill(EnemyHealth enemy) { enemy.Damage(100000); }

    // Sinks the endless wave's enemies till it is cleared, then Next Wave.
    static void ClearWave()
    {
        while (Living().Length > 0) SinkAll();
        Seconds(2.1f);
        EngineHost.Run(60);
        Tap("EndlessCanvas/WaveComplete/NextWave");
        EngineHost.Run(30);
    }

    [Fact]
    public void Job23EndlessKeepsToThreeEnemiesAtATimeAtFreeSpawnPointsWhenKillsComeTogether()
    {
        Start();
        Load(() => Find("MenuCanvas/MainMenu/Modes/PlayEndless").GetComponent<UIButton>().onClick.Invoke());
        for (int wave = 1; wave < 4; wave++) ClearWave();

        // Wave 4 holds five enemies, three at a time: a kill brings one more, at the sunk one's spawn point.
        var point = Find("Spawns/Spawn2").transform.position;
        Assert.Equal(3, Living().Length);
        var sunk = Living().OrderBy(e => (e.transform.position - point).sqrMagnitude).First();
        var others = Living().Where(e => e != sunk).ToArray();
        Kill(sunk);
        EngineHost.Step();
        var spawned = Living().Except(others).ToArray();
        Assert.Equal((3, 1), (Living().Length, spawned.Length));
        Assert.True((spawned[0].transform.position - point).magnitude < 5);

        // Wave 5 holds six: two kills in one frame bring two more, and the spawning runs on.
        ClearWave();
        Assert.Equal(3, Living().Length);
        Kill(Living()[0]);
        Kill(Living()[0]);
        EngineHost.Run(30);
        Assert.Equal(3, Living().Length);
    }

    // Opens the missions menu on a save with levels up to 29 unlocked (it shows episode 5), goes back to the level's episode and battles the level.
    static void Battle(int level, int episode)
    {
        Open(Scenes.MissionsMenu);
        for (int i = episode; i < 5; i++) Find(Menu + "PreviousEpisode").GetComponent<UIButton>().onClick.Invoke();
        Find("MenuCanvas/MissionsMenu").GetComponent<CanPlayMission>().buttons[level - 1].ActiveButton.onClick.Invoke();
        Load(() => Tap(Menu + "Battle"));
    }

    [Fact]
    public void AWinPaysOnceWhereverTheAnimationEventGoesUnlocksTheCampaignsHardLevelsAndTheLastLevelShowsDifficultyFinished()
    {
        Start();
        SecurePlayerPrefs.SetInt("completedLevel", 29);
        Restart();
        Battle(10, 2);
        // A marker without its icon gets one on the HUD.
        new GameObject("Buoy").AddComponent<WelbeVel.Hud.ObjectiveIcon>();
        EngineHost.Step();
        Assert.NotNull(Find("ObjectiveHUD/Markers/UIIcon"));

        // The animation event reaches the finish events that list the finish panel: it pays once.
        var (soft, gold) = Money();
        SinkAll();
        Find("Victory/VictoryBanner").GetComponent<Animator>().enabled = false;
        Find("FinishCanvas").GetComponent<MissionFinishEvents>().MissionCompleteAnimationFinished();
        EngineHost.Run(120);
        Assert.Equal((soft + 1400 + GameStats.Instance.UnitsDestroyed, gold + 14), Money());
        Assert.Equal(1, LevelManager.Instance.GetDifficultyUnlocked(4));

        Load(() => Tap("FinishCanvas/WinButtons/Menu"));
        Open(Scenes.MissionsMenu);
        Find("MenuCanvas/MissionsMenu").GetComponent<CanPlayMission>().buttons[6].ActiveButton.onClick.Invoke();
        Assert.True(Find(Menu + "Difficulty/Hard").GetComponent<UIButton>().Interactable);

        // The last level: Next shows DifficultyFinished, which offers the next difficulty from mission 4.
        Battle(29, 5);
        Win();
        Tap("FinishCanvas/WinButtons/Next");
        Assert.True(Find("FinishCanvas/DifficultyFinished/GameCompleted/HigherDifficulty").activeSelf);
        Load(() => Tap("FinishCanvas/DifficultyFinished/GameCompleted/HigherDifficulty/NewDifficulty"));
        Assert.Equal((4, 1), (LoadInScenes.Instance.CurrentMission, LoadInScenes.Instance.Difficulty));
        Assert.True(Loaded("Mission4") && Loaded("CampaignBaltics"));
    }
}
