// Jobs 19-23: every mission the menus reach (the missions, special and daily menus and the endless button in the menu scene, the Database's
// missions), the campaign and mission scenes, the objective HUD and the finish screens in Essentials, the animation scenes, and endless.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Hud;
using WelbeVel.UI;

public static partial class Scenes
{
    /// <summary>
    /// Each id names its menu in Menu(...) and is also passed to AddOpenMenuButton for the main
    /// menu's button, so both uses must match.
    /// </summary>
    public const string SpecialMissionsMenu = "SpecialMissions", DailyMissionsMenu = "DailyMissions";
    /// <summary>
    /// MissionCount bounds the mission scenes, the Database fill and the level buttons.
    /// SpecialMissionCount bounds the special scenes, their data and their buttons.
    /// </summary>
    public const int MissionCount = 29, SpecialMissionCount = 3;

    // The other campaigns' seas, missions 2 to 29 (mission 1 is Scenes.Mission.cs'), the special missions, and endless with its animation scenes.
    static void RegisterCampaignScenes()
    {
        // Both campaign scenes are built by the same BuildCampaign.
        EngineHost.RegisterScene(7, "CampaignBaltics", BuildCampaign);
        EngineHost.RegisterScene(8, "CampaignElAlamein", BuildCampaign);
        for (int n = 2; n <= MissionCount; n++)
        {
            // A for loop has one variable shared by all iterations, so each lambda captures this
            // copy. Capturing n would give every scene 30, its value after the loop.
            int number = n;
            // Mission n takes scene index 7 + n: mission 2 is scene 9 and mission 29 is scene 36.
            EngineHost.RegisterScene(7 + n, "Mission" + n, () => BuildMission<Mission>(number));
        }
        for (int n = 1; n <= SpecialMissionCount; n++)
        {
            int number = n;
            // Special mission n takes index 40 + n (41 to 43). It is built with SpecialMission, so
            // none of BuildMission's per-number branches apply to it.
            EngineHost.RegisterScene(40 + n, "SpecialMission" + n, () => BuildMission<SpecialMission>(number));
        }
        EngineHost.RegisterScene(44, "Endless", BuildEndless);
        // The two animation scenes differ only in the clip name, the event their clip fires and
        // the list field that receives the banner.
        EngineHost.RegisterScene(45, "EndlessClearAnimation", () => BuildFinishAnimation<EndlessEventsHandler>("EndlessClear", "WaveClearedAnimationFinished", "EnableOnWaveEnd"));
        EngineHost.RegisterScene(46, "EndlessFailAnimation", () => BuildFinishAnimation<EndlessEventsHandler>("EndlessFail", "WaveFailedAnimationFinished", "EnableOnWaveFailed"));
    }

    // The menu scene's part: every mission in the Database (named "Mission01".., as the daily missions read their number) and the special missions,
    // the missions menu's other levels, description and Battle button, the special and daily missions menus, and the mission tallies.
    static partial void BuildMissionArea(Transform canvas, RectTransform main, List<MenuInfo> menus, Database database)
    {
        for (int n = 1; n <= MissionCount; n++)
        {
            // Existing Database entries are reused and renamed in place, and numbers past the
            // current count get a new object. The list therefore ends with at least 29 missions,
            // which BuildDailyMissionsMenu's indices up to 19 rely on.
            var mission = n <= database.Missions.Count ? database.Missions[n - 1] : ScriptableObject.CreateInstance<MissionDataObject>();
            mission.name = "Mission" + n.ToString("00");
            mission.Title = "Mission" + n;
            mission.SubTitle = "Operation " + n;
            mission.Description = "- Destroy the enemy ships";
            // Only new missions get rewards; existing ones keep theirs. A new mission 6 gets 1000
            // money and 10 gold on easy, 2000/20 on medium and 4000/40 on hard.
            if (n > database.Missions.Count)
            {
                SetRewards(mission, 400 + 100 * n, 4 + n);
                // When this runs, Count is n - 1, so appending keeps index n - 1 valid for the
                // next n.
                database.Missions.Add(mission);
            }
        }
        for (int n = 1; n <= SpecialMissionCount; n++)
        {
            // Special missions are always created anew and appended, never reused. Special 2 gets
            // 1600/16, 3200/32 and 6400/64 across the difficulties.
            var special = ScriptableObject.CreateInstance<SpecialMissionDataObject>();
            special.name = special.Title = "SpecialMission" + n;
            special.SubTitle = "Strike " + n;
            special.Description = "- Sink the raiders";
            special.EasyMoneyReward = 800 * n; special.EasyGoldReward = 8 * n;
            special.MediumMoneyReward = 1600 * n; special.MediumGoldReward = 16 * n;
            special.HardMoneyReward = 3200 * n; special.HardGoldReward = 32 * n;
            database.SpecialMissions.Add(special);
        }

        // The missions menu must already be in menus; otherwise Find returns null and reading
        // MenuRect throws.
        var rect = menus.Find(m => m.Id == MissionsMenu).MenuRect;
        var missions = rect.GetComponent<CanPlayMission>();
        var pages = rect.GetComponent<UISwitchMenu>().Menus;
        // Starts after the buttons already there, so only missing levels are added. Levels 1-3 go
        // to page 0, 4-10 to page 1, 11-17 to page 2, 18-24 to page 3 and 25-29 to page 4. For
        // example, Level 11 goes to pages[2], so Menus needs five pages.
        for (int n = missions.buttons.Count + 1; n <= MissionCount; n++)
            missions.buttons.Add(LevelButton("Level" + n, pages[n < 4 ? 0 : n < 11 ? 1 : n < 18 ? 2 : n < 25 ? 3 : 4]));
        // The description texts and Battle go on the missions menu itself, beside CanPlayMission,
        // whose StartMission the button calls.
        Descriptions(rect);
        Ui("Battle", rect).gameObject.AddComponent<Button>().onClick.AddListener(missions.StartMission);

        // Each menu is added to menus before its opening button is made under main.
        menus.Add(Menu(SpecialMissionsMenu, "Special Missions", BuildSpecialMissionsMenu(canvas)));
        AddOpenMenuButton(main, "SpecialMissionsBTN", SpecialMissionsMenu);
        menus.Add(Menu(DailyMissionsMenu, "Daily Missions", BuildDailyMissionsMenu(canvas, database)));
        AddOpenMenuButton(main, "DailyMissionsBTN", DailyMissionsMenu);

        // GameStats sits on its own root object, outside the canvas.
        new GameObject("GameStats").AddComponent<GameStats>();
        var modes = Ui("Modes", main);
        // PlayEndless goes on the same object as its UIButton.
        Ui("PlayEndless", modes).gameObject.AddComponent<UIButton>().gameObject.AddComponent<PlayEndless>();
        // Only enemies already in database.Enemies at this point get Stats on their prefab.
        foreach (var enemy in database.Enemies) enemy.Prefab.AddComponent<Stats>();
    }

    /// <summary>
    /// Medium pays twice, and hard four times, the easy money and gold.
    /// </summary>
    static void SetRewards(MissionDataObject mission, int money, int gold)
    {
        mission.EasyMoneyReward = money; mission.EasyGoldReward = gold;
        mission.MediumMoneyReward = 2 * money; mission.MediumGoldReward = 2 * gold;
        mission.HardMoneyReward = 4 * money; mission.HardGoldReward = 4 * gold;
    }

    /// <summary>
    /// Three state children (Active, InActive, Selected), each with empty text, are held by one
    /// ButtonStateGroup.
    /// </summary>
    static ButtonStateGroup LevelButton(string name, Transform parent)
    {
        var level = Ui(name, parent).gameObject.AddComponent<ButtonStateGroup>();
        level.ActiveButton = UiButton("Active", level.transform, "");
        level.InActiveButton = UiButton("InActive", level.transform, "");
        level.SelectedButton = UiButton("Selected", level.transform, "");
        return level;
    }

    // The chosen mission's episode, number, title, description, overview and rewards.
    static void Descriptions(RectTransform rect)
    {
        var texts = Ui("Description", rect);
        // All seven labels sit under one Description child, while the component goes on rect
        // itself.
        rect.gameObject.AddComponent<MissionDescriptions>().DescriptionComponents = new MissionDescriptions.Components
        {
            episodeTitle = Label("EpisodeTitle", texts), missionNumber = Label("MissionNumber", texts), missionTitle = Label("MissionTitle", texts),
            missionDescription = Label("MissionDescription", texts), missionOverview = Label("Overview", texts), gold = Label("Gold", texts), money = Label("Money", texts),
        };
    }

    // The special missions menu: one page of level buttons, the difficulty group, the description and Battle.
    static RectTransform BuildSpecialMissionsMenu(Transform canvas)
    {
        var rect = Ui("SpecialMissionsMenu", canvas);
        // With a single page, the switch menu has one entry.
        rect.gameObject.AddComponent<UISwitchMenu>().Menus = new[] { Ui("Specials", rect) };
        var specials = rect.gameObject.AddComponent<CanPlaySpecialMission>();
        // GetChild(0) is rect's first child. It must be the Specials page for the buttons to land
        // on the only page, so nothing may be added under rect before it.
        for (int n = 1; n <= SpecialMissionCount; n++) specials.buttons.Add(LevelButton("Special" + n, rect.GetChild(0)));
        var difficulty = DifficultyGroup(rect);
        specials.DifficultyToggleGroup = difficulty;
        // UIButtons[1] and [2] are taken as Hard and Veteran, so the difficulty group needs at
        // least three buttons; each of these gets a Locked child.
        specials.HardButton = difficulty.UIButtons[1];
        specials.VeteranButton = difficulty.UIButtons[2];
        specials.HardLocked = Ui("Locked", specials.HardButton.transform).gameObject;
        specials.VeteranLocked = Ui("Locked", specials.VeteranButton.transform).gameObject;
        Descriptions(rect);
        // Battle starts through CanPlaySpecialMission.StartMission, as the missions menu's Battle
        // does with CanPlayMission.
        Ui("Battle", rect).gameObject.AddComponent<Button>().onClick.AddListener(specials.StartMission);
        AddBackButton(rect);
        return rect;
    }

    // The daily missions menu: two missions (of missions 8, 12, 15 and 20) with their texts, difficulty buttons, Start, reroll and reroll by video,
    // the day's timers and the reroll counters.
    static RectTransform BuildDailyMissionsMenu(Transform canvas, Database database)
    {
        var rect = Ui("DailyMissionsMenu", canvas);
        var daily = rect.gameObject.AddComponent<DailyMissionsHandler>();
        // Indices 7, 11, 14 and 19 need at least 20 missions, which BuildMissionArea's fill
        // provides before calling this.
        daily.missions = new[] { database.Missions[7], database.Missions[11], database.Missions[14], database.Missions[19] };
        var rerolls = new List<GameObject>();
        var timers = new List<Text>();
        var counters = new List<Text>();
        for (int m = 1; m <= 2; m++)
        {
            // Copied per block so the difficulty and video lambdas see 1 or 2, not the loop's
            // final 3.
            int number = m;
            var block = Ui("Mission" + m, rect);
            var texts = new DailyMissionsHandler.Descriptions { missionName = Label("Name", block), missionDescription = Label("Description", block), gold = Label("Gold", block), Money = Label("Money", block) };
            // Block 1's texts and widgets go to the Mission1 fields, block 2's to the Mission2
            // fields.
            if (m == 1) daily.DescriptionComponentsMission1 = texts; else daily.DescriptionComponentsMission2 = texts;
            for (int d = 0; d < 3; d++)
            {
                // Copied for the same reason, so each button passes its own 0, 1 or 2.
                int difficulty = d;
                Ui("Difficulty" + d, block).gameObject.AddComponent<Button>().onClick.AddListener(() => { if (number == 1) daily.SetMission1Difficulty(difficulty); else daily.SetMission2Difficulty(difficulty); });
            }
            // Two method groups have no common type for ?:, so one is cast to UnityAction and the
            // other converts to it.
            Ui("Start", block).gameObject.AddComponent<Button>().onClick.AddListener(m == 1 ? (UnityEngine.Events.UnityAction)daily.StartMission1 : daily.StartMission2);
            var reroll = Ui("Reroll", block).gameObject;
            reroll.AddComponent<Button>().onClick.AddListener(m == 1 ? (UnityEngine.Events.UnityAction)daily.RefreshMission1 : daily.RefreshMission2);
            // The video reroll is nested in the Reroll object and passes the block number.
            Ui("VideoReroll", reroll.transform).gameObject.AddComponent<Button>().onClick.AddListener(() => daily.WatchAdForRefresh(number));
            // The counters, reroll objects and timers are filled in block order, so index 0 is
            // mission 1 and index 1 is mission 2.
            counters.Add(Label("Rerolls", reroll.transform));
            rerolls.Add(reroll);
            timers.Add(Label("Timer", block));
            var done = Ui("Completed", block).gameObject;
            // The Completed cover starts hidden, as do the all-completed and refresh texts below.
            done.SetActive(false);
            if (m == 1) daily.mission1Deactive = done; else daily.mission2Deactive = done;
        }
        daily.rerollObj = rerolls.ToArray();
        daily.timers = timers.ToArray();
        daily.rerollCounters = counters.ToArray();
        daily.missionsCompletedText = Ui("AllCompleted", rect).gameObject;
        daily.refreshText = Ui("RefreshTomorrow", rect).gameObject;
        daily.missionsCompletedText.SetActive(false);
        daily.refreshText.SetActive(false);
        AddBackButton(rect);
        return rect;
    }

    // Mission N (and special mission N): enemy ships placed ahead, and the mission with its objectives. Mission 2 destroys both ships, then reaches
    // a marked destination; mission 3 protects an ally until its timer runs out; mission 4 reaches a checkpoint it enables, short of the side
    // guns' reach of the ships, then destroys the ships through a global objective; mission 5 destroys them within a time limit; the others destroy them.
    static void BuildMission<T>(int n) where T : Mission
    {
        // Both ships use the same type and sit ahead at z 320 and 340, 120 apart on x.
        var first = Target<Enemy, EnemyHealth>("EnemyShip", "Enemy", TankType.German_PanzerIV, new Vector3(0, 0, 320));
        var second = Target<Enemy, EnemyHealth>("EnemyShip2", "Enemy", TankType.German_PanzerIV, new Vector3(120, 0, 340));
        var targets = new GameObject("EnemyShips").AddComponent<MissionDestructibles>();
        targets.DestructibleItems = new[] { first.transform, second.transform };
        // RequiredTargets 2 equals the two ships listed, so both must be destroyed.
        var destroy = new ObjectiveConditionData { ConditionType = ConditionType.DestroyTargets, Destructibles = new[] { targets }, RequiredTargets = 2 };
        // T decides the component. For SpecialMission every typeof(T) == typeof(Mission) test
        // fails, so special missions keep just the destroy condition.
        var mission = new GameObject("Mission").AddComponent<T>();
        var objectives = new List<ObjectiveConditionData> { destroy };
        // The harbour objective is added now and the main objective is inserted before it at the
        // end, so the ships come first and the harbour second.
        if (typeof(T) == typeof(Mission) && n == 2)
        {
            var destination = new GameObject("Destination").transform;
            destination.position = new Vector3(0, 0, 200);
            var marker = destination.gameObject.AddComponent<ObjectiveIcon>();
            // The icon is set by the name _UIIcon, and marker.UIIcon on the next line has to
            // return it, so this step comes first.
            Set(marker, "_UIIcon", Ui("DestinationIcon", destination).gameObject.AddComponent<Image>());
            marker.Arrow = Ui("Arrow", marker.UIIcon.transform).gameObject.AddComponent<Image>();
            marker.TextLeft = Label("Left", marker.UIIcon.transform); marker.TextRight = Label("Right", marker.UIIcon.transform);
            marker.TextTop = Label("Top", marker.UIIcon.transform); marker.TextBottem = Label("Bottom", marker.UIIcon.transform);
            Objective(mission, "Reach the harbour", new ObjectiveConditionData { ConditionType = ConditionType.ReachDestination, Destination = destination });
        }
        else if (typeof(T) == typeof(Mission) && n == 3)
        {
            var ally = Target<AllyShip, AllyHealth>("AllyShip", "Ally", TankType.German_Panther, new Vector3(-40, 0, 60));
            var protect = new GameObject("Allies").AddComponent<MissionDestructibles>();
            protect.DestructibleItems = new[] { ally.transform };
            // The list is replaced, so mission 3 drops the destroy condition. Its one objective
            // holds protecting the ally and a 20 s limit with SuccessOnZero set.
            objectives = new List<ObjectiveConditionData>
            {
                new ObjectiveConditionData { ConditionType = ConditionType.ProtectTargets, Destructibles = new[] { protect }, RequiredTargets = 1 },
                new ObjectiveConditionData { ConditionType = ConditionType.TimeLimit, TimeLimit = 20, SuccessOnZero = true },
            };
        }
        else if (typeof(T) == typeof(Mission) && n == 4)
        {
            // The checkpoint sits on the PlayerTriggers layer at z 50 with a trigger box. It
            // starts inactive until the EnableGameObjects condition turns it on.
            var checkpoint = new GameObject("Checkpoint") { layer = LayerMask.NameToLayer("PlayerTriggers") };
            checkpoint.transform.position = new Vector3(0, 0, 50);
            checkpoint.AddComponent<BoxCollider>().isTrigger = true;
            var status = checkpoint.AddComponent<MissionStatusEvent>();
            // The listener ignores which object hit and whether it entered, so any reported
            // collision clears the condition.
            checkpoint.AddComponent<BoxCollisionEvents>().OnCollision.AddListener((other, entered) => status.ClearEnableGameObjectsCondition());
            checkpoint.SetActive(false);
            // The destroy condition becomes global. GlobalIndex 0 below refers to it, which holds
            // only while it is the first global condition.
            mission.GlobalConditions.Add(destroy);
            // Mission 4's main objective now holds only the checkpoint, and "Sink the fleet"
            // follows it through SubscribeToGlobal.
            objectives = new List<ObjectiveConditionData> { new ObjectiveConditionData { ConditionType = ConditionType.EnableGameObjects, EnableGameObjects = new[] { checkpoint }, ObjectiveDescriptionKey = "Reach the checkpoint" } };
            Objective(mission, "Sink the fleet", new ObjectiveConditionData { ConditionType = ConditionType.SubscribeToGlobal, GlobalIndex = 0 });
        }
        else if (typeof(T) == typeof(Mission) && n == 5)
            objectives.Add(new ObjectiveConditionData { ConditionType = ConditionType.TimeLimit, TimeLimit = 10 });
        // Insert at 0 puts this objective before any added by Objective above. For mission 5 it
        // carries the destroy condition plus a 10 s limit without SuccessOnZero.
        mission.Objectives.Insert(0, new MissionObjective { ObjectiveDescription = "Destroy the enemy ships", ObjectiveConditionData = objectives });
    }

    /// <summary>
    /// Builds one objective with a single condition and appends it after those already there.
    /// </summary>
    static void Objective(Mission mission, string description, ObjectiveConditionData condition)
    {
        mission.Objectives.Add(new MissionObjective { ObjectiveDescription = description, ObjectiveConditionData = new List<ObjectiveConditionData> { condition } });
    }

    // Essentials' part: the objective HUD (objective texts, the time slider, the markers), the skip dialog, the finish screens with their
    // buttons, and DifficultyFinished.
    static void BuildMissionUi()
    {
        // The HUD is its own root canvas, which the finish events below disable.
        var hud = new GameObject("ObjectiveHUD", typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler)).transform;
        var objectives = Ui("Objectives", hud).gameObject.AddComponent<MissionObjectiveUI>();
        objectives.ObjectiveText = Label("ObjectiveText", objectives.transform);
        var holder = Ui("Prefabs", hud).gameObject;
        // The holder is inactive, so the ObjectiveLine template under it stays hidden.
        holder.SetActive(false);
        objectives.ObjectiveTextPrefab = Label("ObjectiveLine", holder.transform).gameObject;
        var slider = Ui("TimeSlider", hud).gameObject;
        slider.AddComponent<Image>();
        var time = slider.AddComponent<MissionTimeSliderUI>();
        time.TimeSlider = Ui("Fill", slider.transform).gameObject.AddComponent<Image>();
        time.ObjectiveDescriptionText = Label("Description", slider.transform);
        var markers = Ui("Markers", hud).gameObject.AddComponent<HudObjective>();
        markers.UnitType = "m";
        markers.UnitScale = 1;
        var skip = Ui("SkipDialog", hud);
        var skipButton = Ui("Skip", skip).gameObject;
        skipButton.tag = "SkipMenu";
        // MissionSkipper is added on the Skip button itself, and its SkipMission is the click
        // listener.
        skipButton.AddComponent<Button>().onClick.AddListener(skipButton.AddComponent<MissionSkipper>().SkipMission);

        var canvas = new GameObject("FinishCanvas", typeof(RectTransform), typeof(Canvas)).transform;
        // Both panels come back hidden from FinishPanel; the events below enable them after the
        // complete or fail animation.
        var win = FinishPanel<MissionFinishUI>("WinPanel", canvas, MissionFinishUI.eFailType.Complete);
        var fail = FinishPanel<MissionFinishUI>("FailPanel", canvas, MissionFinishUI.eFailType.Failed);
        var events = canvas.gameObject.AddComponent<MissionFinishEvents>();
        // These lists are filled by field name, so the HUD is disabled on mission complete,
        // special complete and fail.
        Set(events, "disableOnMissionComplete", new[] { hud.gameObject });
        Set(events, "disableOnspecialMissionComplete", new[] { hud.gameObject });
        Set(events, "disableOnMissionFail", new[] { hud.gameObject });
        Set(events, "enableAfterMissionCompleteAnimation", new[] { win.gameObject });
        Set(events, "enableAfterMissionFailAnimation", new[] { fail.gameObject });

        var screens = canvas.gameObject.AddComponent<MissionEndScreenHandler>();
        // The win and fail rows both get Restart and Menu and start hidden; only the win row has
        // Next.
        screens.WinScreen = Ui("WinButtons", canvas).gameObject;
        screens.FailScreen = Ui("FailButtons", canvas).gameObject;
        Ui("Next", screens.WinScreen.transform).gameObject.AddComponent<Button>().onClick.AddListener(screens.LoadNextMission);
        foreach (var buttons in new[] { screens.WinScreen.transform, screens.FailScreen.transform })
        {
            Ui("Restart", buttons).gameObject.AddComponent<Button>().onClick.AddListener(screens.RestartMission);
            Ui("Menu", buttons).gameObject.AddComponent<Button>().onClick.AddListener(screens.LoadMenu);
            buttons.gameObject.SetActive(false);
        }

        var finished = Ui("DifficultyFinished", canvas).gameObject.AddComponent<DifficultyFinished>();
        finished.GameCompletedScreen = Ui("GameCompleted", finished.transform).gameObject;
        finished.CompletedHighestDifficulty = Ui("HighestDifficulty", finished.GameCompletedScreen.transform).gameObject;
        finished.HigherDifficultyAvailable = Ui("HigherDifficulty", finished.GameCompletedScreen.transform).gameObject;
        finished.SpecialCompletedScreen = Ui("SpecialCompleted", finished.transform).gameObject;
        finished.DailyCompleteScreen = Ui("DailyCompleted", finished.transform).gameObject;
        // All five screens start hidden. NewDifficulty is nested in HigherDifficultyAvailable,
        // while Missions and MainMenu sit directly under DifficultyFinished.
        foreach (var screen in new[] { finished.GameCompletedScreen, finished.CompletedHighestDifficulty, finished.HigherDifficultyAvailable, finished.SpecialCompletedScreen, finished.DailyCompleteScreen })
            screen.SetActive(false);
        Ui("NewDifficulty", finished.HigherDifficultyAvailable.transform).gameObject.AddComponent<Button>().onClick.AddListener(finished.LoadNewDifficulty);
        Ui("Missions", finished.transform).gameObject.AddComponent<Button>().onClick.AddListener(finished.LoadMissions);
        Ui("MainMenu", finished.transform).gameObject.AddComponent<Button>().onClick.AddListener(finished.LoadMainMenu);
    }

    // A finish screen's tally: the difficulty, the current currency and the reward, ship bonus, units, drops, repair and total bars, and the
    // double-reward video button.
    static T FinishPanel<T>(string name, Transform canvas, MissionFinishUI.eFailType type) where T : MissionFinishUI
    {
        var panel = Ui(name, canvas);
        var ui = panel.gameObject.AddComponent<T>();
        ui.FailType = type;
        ui.Speed = 0.2f;
        ui.DifficultyText = Label("Difficulty", panel);
        // Three difficulty entries are listed in order (Normal, Hard, Veteran), all white.
        ui.Difficultys = new[] { "Normal", "Hard", "Veteran" }.Select(d => new MissionFinishUI.DifficultyInfo { Difficulty = d, Color = Color.white }).ToArray();
        ui.CurrentCurrency = Bar("Currency", panel);
        ui.MissionRewardBar = Bar("MissionReward", panel);
        ui.GoldenShipBonus = Bar("ShipBonus", panel);
        ui.UnitsDestroyedBar = Bar("UnitsDestroyed", panel);
        ui.ItemDropsBar = Bar("ItemDrops", panel);
        ui.RepairBar = Bar("Repair", panel);
        ui.TotalBar = Bar("Total", panel);
        ui.RewardVideo = Ui("RewardVideo", panel).gameObject.AddComponent<UIButton>();
        // The panel is hidden only after every field is set, so callers receive it inactive.
        panel.gameObject.SetActive(false);
        return ui;
    }

    static MissionFinishUI.StatsBar Bar(string name, Transform parent)
    {
        var bar = Ui(name, parent);
        // Cash and gold share one object: both CashObject and GoldObject are the bar itself.
        return new MissionFinishUI.StatsBar { CashText = Label("Cash", bar), GoldText = Label("Gold", bar), CashObject = bar, GoldObject = bar };
    }

    // An animation scene: the banner the finish events enable plays its clip, whose last event (at 2 s) calls the finish handler on the banner.
    static void BuildFinishAnimation<T>(string clipName, string finishedEvent, params string[] listFields) where T : MonoBehaviour
    {
        var root = new GameObject(clipName);
        var banner = Child(clipName + "Banner", root.transform);
        // The banner starts inactive; the root's list fields set below hold it.
        banner.SetActive(false);
        // T goes on the banner because an AnimationEvent calls its function on components of the
        // Animator's object. The second T, on the root, carries the lists.
        banner.AddComponent<T>();
        var clip = new AnimationClip { name = clipName };
        // The event calls finishedEvent 2 s into the clip, e.g. WaveClearedAnimationFinished in
        // the clear scene.
        clip.AddEvent(new AnimationEvent { functionName = finishedEvent, time = 2f });
        banner.AddComponent<Animator>().runtimeAnimatorController = EngineHost.CreateAnimatorController(clipName, clip);
        var events = root.AddComponent<T>();
        // Each named field gets a one-element array holding the banner, e.g. EnableOnWaveEnd for
        // EndlessClear.
        foreach (var field in listFields) Set(events, field, new[] { banner });
    }

    /// <summary>
    /// WaveComplete and EndofEndless are also the ids that CloseMenu and the endless menu list use
    /// below.
    /// </summary>
    public const string WaveCompleteMenu = "WaveComplete", EndOfEndlessMenu = "EndofEndless", EmergencyRepairMenu = "EmergencyRepair";

    // Endless: the wave manager with three spawn points and one enemy type of weight 1 (2 enemies in wave 1, one more each wave), and its
    // menus: the wave-complete screen (pays, then Next Wave), the emergency repair (by video, or Close) and the end screen with the leaderboard.
    static void BuildEndless()
    {
        var spawns = new GameObject("Spawns").transform;
        // Spawns are placed at x -120, 0 and 120 (120 × (i - 1)), all at z 300.
        for (int i = 0; i < 3; i++) Child("Spawn" + i, spawns).transform.position = new Vector3(120 * (i - 1), 0, 300);
        var endless = new GameObject("EndlessManager").AddComponent<EndlessManager>();
        endless.SpawnsParent = spawns;
        endless.Enemies = new[] { new EndlessManager.EndlessEnemy { TankType = TankType.German_PanzerIV, Weight = 1 } };
        endless.StartWeight = 2;
        endless.WeightIncreasePerLevel = 1;
        endless.StatsIncreasePerLevel = 10;
        endless.BossSpawnInterval = 5;
        endless.MaxEnemiesOnLevel = 3;

        var canvas = new GameObject("EndlessCanvas", typeof(RectTransform), typeof(Canvas));
        var menus = canvas.AddComponent<MenuManager>();
        var complete = EndlessPanel("WaveComplete", canvas.transform, MissionFinishUI.eFailType.Complete);
        var next = Ui("NextWave", complete.transform).gameObject.AddComponent<Button>();
        // Listeners run in the order added, so the wave-complete menu closes before the next wave
        // loads.
        next.onClick.AddListener(() => menus.CloseMenu(WaveCompleteMenu));
        next.onClick.AddListener(endless.LoadNextWave);
        var end = EndlessPanel("EndOfEndless", canvas.transform, MissionFinishUI.eFailType.Failed);
        // The end screen restarts endless through its own RestartEndless and shows the leaderboard
        // panel.
        Ui("Restart", end.transform).gameObject.AddComponent<Button>().onClick.AddListener(end.RestartEndless);
        LeaderboardPanel(end.transform, true).gameObject.SetActive(true);
        var repair = Ui("EmergencyRepair", canvas.transform);
        var repairs = repair.gameObject.AddComponent<EmergencyRepair>();
        Ui("Repair", repair).gameObject.AddComponent<Button>().onClick.AddListener(repairs.WatchAd);
        Ui("Close", repair).gameObject.AddComponent<Button>().onClick.AddListener(repairs.Close);
        // The repair panel starts hidden.
        repair.gameObject.SetActive(false);
        menus.Menus = new[] { Menu(WaveCompleteMenu, "Wave Complete", (RectTransform)complete.transform), Menu(EndOfEndlessMenu, "End of Endless", (RectTransform)end.transform), Menu(EmergencyRepairMenu, "Emergency Repair", repair) };
        // Indices follow the array above: wave complete and the end screen get time scale 0, while
        // emergency repair keeps its default.
        menus.Menus[0].TimeScale = menus.Menus[1].TimeScale = 0f;
    }

    static EndlessFinishUI EndlessPanel(string name, Transform canvas, MissionFinishUI.eFailType type)
    {
        var ui = FinishPanel<EndlessFinishUI>(name, canvas, type);
        // An endless panel is a normal finish panel plus a bar for the shop currency.
        ui.SpecialWeaponShopCurrency = Bar("ShopCurrency", ui.transform);
        return ui;
    }
}
