// Jobs 19-23: choosing, playing and finishing campaign, special, daily and endless missions, from the start through the menus and screens.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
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

    // Runs the tap that loads scenes until the loader is done, and a few frames more.
    static void Load(Action tap)
    {
        int done = 0;
        Action onDone = () => done++;
        LoadInScenes.OnDoneHandler += onDone;
        tap();
        Assert.True(EngineHost.RunUntil(() => done == 1, 1200));
        LoadInScenes.OnDoneHandler -= onDone;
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
}
