/*
 * Keeps track of the selected campaign, mission, special mission or daily mission, and turns menu
 * and mission events into scene loads and unloads. Every loader fills the shared asyncOperators
 * list with Unity async operations and then starts ProcessSceneLoading. The campaign scene is
 * queued first in Single mode, and the Essentials, animation and mission scenes are queued
 * additively after it. ProcessSceneLoading shows the loading screen and banner, waits until every
 * queued operation is done, then hides or fakes the loading screen and raises OnDoneHandler. The
 * unload helpers must run before the selection counters change, because they build scene names
 * from the current values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using WelbeVel;
using WelbeVel.LoadingScreen;

/// <summary>
/// Loading in the scenes one by one after each other, entirely asynchronously.
/// </summary>
public partial class LoadInScenes : Singleton<LoadInScenes>
{
    public int CurrentMission;
    public int CurrentCampaign;
    public int CurrentSpecialMission;
    public int Difficulty;
    public bool isSpecialMission;
    public bool isDailyMission;
    public int dailyMissionNumber;
    public bool ShowMissionScreen;
    public bool ShowAdvertisement;
    private int currentLevel;
    private int dmNumber;
    private List<AsyncOperation> asyncOperators;

    /// <summary>
    /// Raised at the end of every ProcessSceneLoading run, after all queued scenes have finished
    /// loading. AudioSequencePlayer uses it as its start signal.
    /// </summary>
    public static event Action OnDoneHandler;

    /// <summary>
    /// The operation list is created here so that loaders can add to it even before Awake runs.
    /// Adverts start out allowed.
    /// </summary>
    public LoadInScenes()
    {
        ShowAdvertisement = true;
        asyncOperators = new List<AsyncOperation>();
    }

    public int CurrentLevel => currentLevel;

    /// <summary>
    /// Defaults to mission 1 of campaign 1, so a load before any selection queues CampaignBulge
    /// (campaign 1 maps to Bulge) together with Mission1.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        CurrentMission = 1;
        CurrentCampaign = 1;

    }

    /// <summary>
    /// The EventManager events are static and keep their handlers, so each subscription here is
    /// paired with a removal in OnDisable.
    /// </summary>
    void OnEnable()
    {
        EventManager.OnSetCampaign += EventManager_SetCampaign;
        EventManager.OnSetDifficulty += EventManager_SetDifficulty;
        EventManager.OnRequestDifficulty += EventManager_RequestDifficulty;
        EventManager.OnSetMission += EventManager_SetMission;
        EventManager.OnSetSpecialMission += EventManager_SetSpecialMission;
        EventManager.OnLoadNextMission += EventManager_LoadNextMission;
        EventManager.OnRestartMission += EventManager_RestartMission;
        EventManager.OnLoadMenu += EventManager_LoadMenu;
        EventManager.OnRestartEndless += EventManager_RestartEndless;

    }

    void OnDisable()
    {
        EventManager.OnSetCampaign -= EventManager_SetCampaign;
        EventManager.OnSetDifficulty -= EventManager_SetDifficulty;
        EventManager.OnRequestDifficulty -= EventManager_RequestDifficulty;
        EventManager.OnSetMission -= EventManager_SetMission;
        EventManager.OnSetSpecialMission -= EventManager_SetSpecialMission;
        EventManager.OnLoadNextMission -= EventManager_LoadNextMission;
        EventManager.OnRestartMission -= EventManager_RestartMission;
        EventManager.OnLoadMenu -= EventManager_LoadMenu;
        EventManager.OnRestartEndless -= EventManager_RestartEndless;
    }

    /// <summary>
    /// The event passes a zero-based index, but campaign numbers start at 1. Index 0 therefore
    /// becomes campaign 1, the first case in GetCampaignName.
    /// </summary>
    void EventManager_SetCampaign(int item)
    {
        CurrentCampaign = item + 1;
    }

    /// <summary>
    /// Choosing a regular mission clears both the daily and special flags, so the load and unload
    /// paths build the name "Mission" plus the number.
    /// </summary>
    void EventManager_SetMission(int item)
    {
        CurrentMission = item;
        isDailyMission = false;
        isSpecialMission = false;
    }

    /// <summary>
    /// Only the special flag is set here; the daily flag keeps whatever value it had.
    /// </summary>
    void EventManager_SetSpecialMission(int item)
    {
        CurrentSpecialMission = item;
        isSpecialMission = true;
    }

    /// <summary>
    /// The SharedInt is stored as the Behavior Designer global "DifficultyLevel", so behaviour
    /// trees that read that global see the change. Its int value is also cached in Difficulty.
    /// </summary>
    void EventManager_SetDifficulty(SharedInt item)
    {
        Debug.Log("Difficulty is now: " + item.Value);
        GlobalVariables.Instance.SetVariable("DifficultyLevel", item);
        Difficulty = item.Value;
    }

    /// <summary>
    /// Enemies scale their health and damage by the difficulty as the mission's objectives do: a
    /// quarter more for each step above Easy.
    /// </summary>
    float EventManager_RequestDifficulty()
    {
        return 1f + 0.25f * Difficulty;
    }

    public void StartScenes()
    {
        LoadScenes();
    }

    public void StartScenesSpecial()
    {
        LoadScenesSpecial();
    }

    void UnloadBaseScenes()
    {
        if (SceneManager.GetSceneByName("Essentials").isLoaded) SceneManager.UnloadSceneAsync("Essentials");
        if (SceneManager.GetSceneByName("VictoryAnimation").isLoaded) SceneManager.UnloadSceneAsync("VictoryAnimation");
        if (SceneManager.GetSceneByName("DefeatAnimation").isLoaded) SceneManager.UnloadSceneAsync("DefeatAnimation");
        if (SceneManager.GetSceneByName("EndlessClearAnimation").isLoaded) SceneManager.UnloadSceneAsync("EndlessClearAnimation");
        if (SceneManager.GetSceneByName("EndlessFailAnimation").isLoaded) SceneManager.UnloadSceneAsync("EndlessFailAnimation");

    }

    /// <summary>
    /// For regular missions, the mission scene is unloaded and the campaign scene is kept, except
    /// in two cases: forceUnload is set, or the mission scene was not loaded on the last level of a
    /// campaign. Because &amp;&amp; binds tighter than ||, forceUnload alone is enough. Keeping the
    /// campaign scene lets LoadScenes reuse it. Daily missions ignore both arguments and use
    /// dmNumber with the same thresholds as LoadDailyMission.
    /// </summary>
    void UnloadMissionScenes(int mission, int campaign, bool forceUnload = false)
    {
        if (!isDailyMission)
        {
            var sceneName = "Mission" + mission;
            var specialMissionString = "SpecialMission" + CurrentSpecialMission;
            var campaignName = "Campaign" + GetCampaignName(campaign);

            bool missionIsLoaded = false;
            var islastCampaignMission = LevelManager.IsLastLevelOfCampaign(mission, campaign);

                // Special missions always sit on CampaignBulge, as in LoadScenesSpecial, so the
                // campaign name is replaced here.
                if (isSpecialMission)
                {
                    SceneManager.UnloadSceneAsync(specialMissionString);
                    campaignName = "CampaignBulge";
                }
            
            // missionIsLoaded is assigned only when mission is not negative; for a negative
            // mission it stays false.
            if (mission >= 0 && (missionIsLoaded = SceneManager.GetSceneByName(sceneName).isLoaded))
            {
                MonoBehaviour.print("121212121");

                SceneManager.UnloadSceneAsync(sceneName);
            }

            if (forceUnload || !missionIsLoaded && islastCampaignMission && campaign >= 0 && SceneManager.GetSceneByName(campaignName).isLoaded)
            {
                MonoBehaviour.print("121243541");


                SceneManager.UnloadSceneAsync(campaignName);
            }
        }
        else
        {
            MonoBehaviour.print("142425453541");


            var sceneName = "Mission" + dmNumber;
            SceneManager.UnloadSceneAsync(sceneName);

            // Example: dmNumber 12 unloads Mission12 and, since 12 is at least 11 but under 18,
            // CampaignElAlamein.
            if (dmNumber < 11)
            {
                SceneManager.UnloadSceneAsync("CampaignBaltics");
            }
            else if (dmNumber < 18)
            {
                SceneManager.UnloadSceneAsync("CampaignElAlamein");
            }
            else
            {
                SceneManager.UnloadSceneAsync("CampaignBulge");
            }
        }
    }

    /// <summary>
    /// CampaignBulge is unloaded too, because LoadEndless uses it as the base scene.
    /// </summary>
    void UnloadEndless()
    {
        if (SceneManager.GetSceneByName("CampaignBulge").isLoaded) SceneManager.UnloadSceneAsync("CampaignBulge");
        if (SceneManager.GetSceneByName("Endless").isLoaded) SceneManager.UnloadSceneAsync("Endless");
    }


    /// <summary>
    /// The base scene is loaded without checking whether it is already open, and Single mode
    /// replaces every loaded scene. DOTween.KillAll stops every running tween before the old scenes
    /// go.
    /// </summary>
    public void LoadEndless()
    {
        DOTween.KillAll();
        asyncOperators.Clear();
        asyncOperators.Add(SceneManager.LoadSceneAsync("CampaignBulge", LoadSceneMode.Single)); //Start this one as soon as possible
        asyncOperators.Add(SceneManager.LoadSceneAsync("Essentials", LoadSceneMode.Additive));
        asyncOperators.Add(SceneManager.LoadSceneAsync("EndlessClearAnimation", LoadSceneMode.Additive));
        asyncOperators.Add(SceneManager.LoadSceneAsync("EndlessFailAnimation", LoadSceneMode.Additive));
        asyncOperators.Add(SceneManager.LoadSceneAsync("Endless", LoadSceneMode.Additive));
        StartCoroutine(ProcessSceneLoading());
    }

    public void ReloadAnimationScenes()
    {
        asyncOperators.Clear();
        if (SceneManager.GetSceneByName("EndlessClearAnimation").isLoaded) SceneManager.UnloadSceneAsync("EndlessClearAnimation");
        if (SceneManager.GetSceneByName("EndlessFailAnimation").isLoaded) SceneManager.UnloadSceneAsync("EndlessFailAnimation");
        asyncOperators.Add(SceneManager.LoadSceneAsync("EndlessClearAnimation", LoadSceneMode.Additive));
        asyncOperators.Add(SceneManager.LoadSceneAsync("EndlessFailAnimation", LoadSceneMode.Additive));
        StartCoroutine(ProcessSceneLoading());
    }

    /// <summary>
    /// Loads in the scenes for the current mission. Can be used for replaying your current mission too.
    /// </summary>
    public void LoadScenes()
    {
        DOTween.KillAll();
        asyncOperators.Clear();
        Debug.Log("Current mission is: " + CurrentMission);
        Debug.Log("Current campaign is: " + CurrentCampaign);

        // Queue order matters here. Single mode closes every open scene, so the campaign scene
        // goes first and the other scenes are added on top of it. If the campaign scene is still
        // loaded, for example because UnloadMissionScenes kept it, it is reused and only the
        // additive scenes load.
        if (!SceneManager.GetSceneByName("Campaign" + GetCampaignName(CurrentCampaign)).isLoaded) asyncOperators.Add(SceneManager.LoadSceneAsync("Campaign" + GetCampaignName(CurrentCampaign), LoadSceneMode.Single)); //Start this one as soon as possible
        asyncOperators.Add(SceneManager.LoadSceneAsync("Essentials", LoadSceneMode.Additive));
        asyncOperators.Add(SceneManager.LoadSceneAsync("VictoryAnimation", LoadSceneMode.Additive));
        asyncOperators.Add(SceneManager.LoadSceneAsync("DefeatAnimation", LoadSceneMode.Additive));

        // Example: after EventManager_SetMission(5) both flags are clear and Mission5 loads. After
        // a special mission is selected, SpecialMission plus its number loads instead.
        if (!isSpecialMission) asyncOperators.Add(SceneManager.LoadSceneAsync("Mission" + CurrentMission, LoadSceneMode.Additive));
        else asyncOperators.Add(SceneManager.LoadSceneAsync("SpecialMission" + CurrentSpecialMission, LoadSceneMode.Additive));
        StartCoroutine(ProcessSceneLoading());
    }

    /// <summary>
    /// Always uses CampaignBulge and always loads the special mission scene, whatever
    /// isSpecialMission holds. It does not change the selection flags.
    /// </summary>
    public void LoadScenesSpecial()
    {
        DOTween.KillAll();
        asyncOperators.Clear();
        Debug.Log("Current special mission is: " + CurrentSpecialMission);

        if (!SceneManager.GetSceneByName("CampaignBulge").isLoaded) asyncOperators.Add(SceneManager.LoadSceneAsync("CampaignBulge", LoadSceneMode.Single)); //Start this one as soon as possible
        asyncOperators.Add(SceneManager.LoadSceneAsync("Essentials", LoadSceneMode.Additive));
        asyncOperators.Add(SceneManager.LoadSceneAsync("VictoryAnimation", LoadSceneMode.Additive));
        asyncOperators.Add(SceneManager.LoadSceneAsync("DefeatAnimation", LoadSceneMode.Additive));

        asyncOperators.Add(SceneManager.LoadSceneAsync("SpecialMission" + CurrentSpecialMission, LoadSceneMode.Additive));
        StartCoroutine(ProcessSceneLoading());
    }

    /// <summary>
    /// Stores the daily number in dmNumber and in CurrentMission, and sets the daily flag so that a
    /// later unload takes the daily branch. Example: missionNumber 12 gives CurrentCampaign 3 from
    /// GetCampaign and the base scene CampaignElAlamein.
    /// </summary>
    public void LoadDailyMission(int missionNumber)
    {
        dmNumber = missionNumber;
        CurrentMission = dmNumber;
        CurrentCampaign = GetCampaign(dmNumber);
        isDailyMission = true;

        DOTween.KillAll();
        asyncOperators.Clear();

        if (dmNumber < 11) asyncOperators.Add(SceneManager.LoadSceneAsync("CampaignBaltics", LoadSceneMode.Single));
        else if (dmNumber < 18)
            asyncOperators.Add(SceneManager.LoadSceneAsync("CampaignElAlamein", LoadSceneMode.Single));
        else
            asyncOperators.Add(SceneManager.LoadSceneAsync("CampaignBulge", LoadSceneMode.Single));

        asyncOperators.Add(SceneManager.LoadSceneAsync("Essentials", LoadSceneMode.Additive));
        asyncOperators.Add(SceneManager.LoadSceneAsync("VictoryAnimation", LoadSceneMode.Additive));
        asyncOperators.Add(SceneManager.LoadSceneAsync("DefeatAnimation", LoadSceneMode.Additive));
        asyncOperators.Add(SceneManager.LoadSceneAsync("Mission" + dmNumber , LoadSceneMode.Additive));

        StartCoroutine(ProcessSceneLoading());

    }


    /// <summary>
    /// Unloading runs before the increment, because UnloadMissionScenes builds names from the
    /// current numbers. Example: after mission 10, Mission10 is unloaded and the mission moves to
    /// 11. GetCampaign(11) returns 3, and LoadScenes opens CampaignElAlamein.
    /// </summary>
    void EventManager_LoadNextMission()
    {
        MonoBehaviour.print("下一个关");
        UnloadMissionScenes(CurrentMission, CurrentCampaign);
        UnloadBaseScenes();
        UnloadEndless();
        CurrentMission++;
        CurrentCampaign = GetCampaign(CurrentMission);
        LoadScenes();
    }

    /// <summary>
    /// Maps a mission number to its campaign by upper bounds: 3 and below give 1, 4 to 10 give 2,
    /// 11 to 17 give 3, 18 to 24 give 4, and anything higher gives 5.
    /// </summary>
    int GetCampaign(int mission)
    {
        if (mission < 4)
        {
            return 1;
        }

        if (mission < 11)
        {
            return 2;
        }

        if (mission < 18)
        {
            return 3;
        }

        if (mission < 25)
        {
            return 4;
        }

        return 5;
    }

    /// <summary>
    /// Several campaign numbers share a scene: 1 and 4 use Bulge, 3 and 5 use ElAlamein. Any number
    /// outside 1 to 5 falls back to Bulge.
    /// </summary>
    string GetCampaignName(int campaign)
    {
        switch (campaign)
        {
            case 1:
                return "Bulge";
            case 2:
                return "Baltics";
            case 3:
                return "ElAlamein";
            case 4:
                return "Bulge";
            case 5:
                return "ElAlamein";
        }

        return "Bulge";
    }

    /// <summary>
    /// Repeatedly checks if each of the AsynchronousOperations are finished, every frame
    /// </summary>
    public IEnumerator ProcessSceneLoading()
    {
      
        Singleton<LoadingScreen>.Instance.ShowLoadingScreen();

        Debug.LogWarning("<color=green>Would show Heyzap banner ad here</color>");
        if (ChiefMediationHandler.Instance != null) ChiefMediationHandler.Instance.ShowBanner();

      
            // Polls once per frame until the last queued operation is done. Every loader queues at
            // least one operation before starting this, so the loop runs at least once.
            while (asyncOperators.Count > 0)
            {
                //Loop backwards so we don't have to worry about the indexing after removal
                for (var i = asyncOperators.Count - 1; i >= 0; i--)
                {
                    //Check if this current scene is finished
                    if (asyncOperators[i].isDone)
                    {
                        //Remove the operator when it's done so we don't process it later anymore
                        asyncOperators.RemoveAt(i);
                    }
                }

                //If we don't have any scenes left, then exit the loop
                yield return null;
            }

            // If an ad may be shown and ShowAdvertisement is true, LoadFake takes over the loading
            // screen instead of it being hidden. Otherwise the screen hides now and the flag is
            // set back to true for the next load.
            if (Singleton<Account>.Instance.CanShowAd && ShowAdvertisement) Singleton<LoadingScreen>.Instance.LoadFake();
            else
            {
                Singleton<LoadingScreen>.Instance.HideLoadingScreen();
                ShowAdvertisement = true;

            }

        if (ChiefMediationHandler.Instance != null) ChiefMediationHandler.Instance.HideBanner();

        // Raised only after the loading screen has been handled, so listeners start once every
        // queued scene is in place.
        if (OnDoneHandler != null) OnDoneHandler();
    }

    /// <summary>
    /// Unloads and reloads the same mission numbers; a campaign scene kept by UnloadMissionScenes
    /// is reused by LoadScenes.
    /// </summary>
    void EventManager_RestartMission()
    {
        MonoBehaviour.print("1111111111111");
        UnloadBaseScenes();
        UnloadEndless();
        UnloadMissionScenes(CurrentMission, CurrentCampaign);

        LoadScenes();
    }

    void EventManager_RestartEndless()
    {
        MonoBehaviour.print("2222222222222");
        UnloadBaseScenes();
        UnloadEndless();

        LoadEndless();
    }

    /// <summary>
    /// forceUnload makes the campaign scene go as well. GUI is requested with the default Single
    /// mode, which replaces any scene still open.
    /// </summary>
    void EventManager_LoadMenu()
    {
        UnloadBaseScenes();
        UnloadMissionScenes(CurrentMission, CurrentCampaign, true);
        UnloadEndless();
        asyncOperators.Clear();
        asyncOperators.Add(SceneManager.LoadSceneAsync("GUI")); //Start this one as soon as possible
        StartCoroutine(ProcessSceneLoading());
        Debug.Log("架子啊");
    }
}
