/*
 * Checks that starting a mission loads the campaign scene alone, then its helper scenes
 * additively, and that the menu event returns to the GUI scene only. The test listens for scene
 * loads and load-done events, sets campaign, mission and difficulty, then runs the engine until
 * each load finishes and the overlay hides. The finally block removes both handlers so later tests
 * see neither.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using WelbeVel.LoadingScreen;
using WelbeVel.UI;
using Xunit;

public class SceneLoadingTests : GameRun
{
    [Fact]
    public void StartScenesLoadsTheMissionAndTheMenuEventBringsTheGuiBack()
    {
        Start();
        var loads = new List<string>();
        int done = 0;
        UnityAction<Scene, LoadSceneMode> loaded = (s, m) => loads.Add(s.name + " " + m);
        Action onDone = () => done++;
        SceneManager.sceneLoaded += loaded;
        LoadInScenes.OnDoneHandler += onDone;
        try
        {
            EventManager.SetCampain(0);
            EventManager.SetMission(1);
            EventManager.SetDifficulty(2);
            var overlay = LoadingScreen.Instance.OverLay;
            LoadInScenes.Instance.StartScenes();
            Assert.True(overlay.activeSelf);
            // done counts completion events, so the mission load is the first.
            Assert.True(EngineHost.RunUntil(() => done == 1, 600));
            Assert.Equal(new[] { "CampaignBulge Single", "Essentials Additive", "VictoryAnimation Additive", "DefeatAnimation Additive", "Mission1 Additive" }, loads);
            Assert.False(SceneManager.GetSceneByName("GUI").isLoaded);
            Assert.True(EngineHost.RunUntil(() => !overlay.activeSelf, 600));

            EventManager.LoadMenu();
            // The menu load is the second completion, hence done == 2.
            Assert.True(EngineHost.RunUntil(() => done == 2 && !overlay.activeSelf, 600));
            Assert.Equal("GUI", SceneManager.GetActiveScene().name);
            Assert.Equal(1, SceneManager.sceneCount);
            Assert.Equal(Scenes.MainMenu, MenuManager.Instance.currentMenu.Id);
            // Exactly one Account exists after returning to the menu.
            Assert.Single(UnityEngine.Object.FindObjectsOfType<Account>());
            // Campaign set as 0 is expected back as 1, while mission and difficulty keep 1 and 2.
            Assert.Equal((1, 1, 2), (LoadInScenes.Instance.CurrentCampaign, LoadInScenes.Instance.CurrentMission, LoadInScenes.Instance.Difficulty));
        }
        finally
        {
            SceneManager.sceneLoaded -= loaded;
            LoadInScenes.OnDoneHandler -= onDone;
        }
    }
}
