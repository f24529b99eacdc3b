/*
 * While enabled, listens for the difficulty-completed event and shows the end screen matching the
 * mission kind. Special and daily missions each get their own screen; a regular campaign gets a
 * completed screen plus either a highest-difficulty panel or a higher-difficulty-available panel.
 * The public methods leave this screen by loading the menu, the mission list, or the next mission
 * at a raised difficulty.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;

public partial class DifficultyFinished : MonoBehaviour
{
    public GameObject GameCompletedScreen;
    public GameObject CompletedHighestDifficulty;
    public GameObject HigherDifficultyAvailable;
    public GameObject SpecialCompletedScreen;
    public GameObject DailyCompleteScreen;

    public void Start()
    {
    }

    public void OnEnable()
    {
        // Paired with the removal in OnDisable so a disabled object receives no completion events.
        EventManager.OnDifficultyCompleted += EventManager_OnDifficultyCompleted;
    }

    public void OnDisable()
    {
        EventManager.OnDifficultyCompleted -= EventManager_OnDifficultyCompleted;
    }

    public void LoadMainMenu()
    {
        EventManager.LoadMenu();
    }

    public void LoadNewDifficulty()
    {
        // Raises difficulty by one, capped at 2: 0 becomes 1, while 2 stays 2. It then sets
        // mission 3 before loading the next mission.
        EventManager.SetDifficulty(Mathf.Min(LoadInScenes.Instance.Difficulty + 1, 2));
        EventManager.SetMission(3);
        EventManager.LoadNextMission();
    }

    public void LoadMissions()
    {
        // The flag is set before the menu loads, so it is already in place when the menu loads.
        LoadInScenes.Instance.ShowMissionScreen = true;
        EventManager.LoadMenu();
    }

    private void EventManager_OnDifficultyCompleted()
    {
        // Special takes priority over daily; only when neither flag is set does the stored
        // difficulty choose between the two panels.
        if (LoadInScenes.Instance.isSpecialMission)
        {
            SpecialCompletedScreen.SetActive(true);
        }
        else if (LoadInScenes.Instance.isDailyMission)
        {
            DailyCompleteScreen.SetActive(true);
        }
        else
        {
            GameCompletedScreen.SetActive(true);

            if (LoadInScenes.Instance.Difficulty >= 2)
                CompletedHighestDifficulty.SetActive(true);
            else
                HigherDifficultyAvailable.SetActive(true);
        }
    }
}
