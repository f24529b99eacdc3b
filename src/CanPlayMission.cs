/*
 * Drives a mission-select screen in which button i stands for mission i + 1. The unlocked level
 * count read in Start decides which buttons are enabled, which episode page opens and which
 * mission starts selected. Every selection (a click, a page change or startup) goes through
 * SetMission. SetMission records a 1-based selectedLevel, raises the mission event and, for
 * unlocked missions, moves the highlight and refreshes the difficulty buttons.
 * SetDifficultyUnlockedUI reads selectedLevel, so it must run after SetMission assigns it, and
 * StartMission loads the selected mission only when it is unlocked.
 */
using System.Collections.Generic;
using UnityEngine;
using WelbeVel.UI;
using Vector3 = UnityEngine.Vector3;
using DG.Tweening;
using UnityEngine.UI;
using I2.Loc;

public partial class CanPlayMission : MonoBehaviour
{
    /// <summary>
    /// SetMission indexes this list directly with zero-based indices, so it must hold an entry for
    /// every index passed in.
    /// </summary>
    public List<ButtonStateGroup> buttons;
    public UIToggleGroup DifficultyToggleGroup;
    public UIButton HardButton;
    public UIButton VeteranButton;
    public GameObject HardLocked;
    public GameObject VeteranLocked;
    public GameObject NormalCompleted;
    public GameObject HardCompleted;
    public GameObject VeteranCompleted;
    public Text EpisodeNumber;
    /// <summary>
    /// Missions numbered up to and including this value hide the Hard and Veteran buttons.
    /// </summary>
    public int amountTutorialLevels;

    private UISwitchMenu _switchMenu;
    /// <summary>
    /// Button currently shown as Selected, so the next selection can return it to Active.
    /// </summary>
    private ButtonStateGroup lastButton;
    /// <summary>
    /// Unlocked level count captured once in Start; SetMission and OnMenuChanged compare against
    /// it.
    /// </summary>
    private int currentLevel;
    /// <summary>
    /// 1-based number of the mission last passed to SetMission.
    /// </summary>
    private int selectedLevel;

    protected virtual void Awake()
    {
        // Requires a UISwitchMenu on the same GameObject; Awake runs before Start, so SetEpisode
        // can use it.
        _switchMenu = GetComponent<UISwitchMenu>();
        _switchMenu.OnIndexChanged.AddListener(OnMenuChanged);

        if(DifficultyToggleGroup != null) DifficultyToggleGroup.OnSelected += OnDifficultyChanged;
    }

    /// <summary>
    /// Replaces two fixed English labels among this object and its active descendants with fixed
    /// replacement strings, matching on both object name and exact current text, so
    /// already-replaced text is left alone.
    /// </summary>
    void LocalizeTitles()
    {
        RectTransform[] kids = this.gameObject.GetComponentsInChildren<RectTransform>();
        for(int i = 0; i<kids.Length; i++)
        {
            if(kids[i].gameObject.name == "EpisodeTitle" && kids[i].transform.GetComponent<Text>().text == "Special Missions")
            {
                kids[i].transform.GetComponent<Text>().text = "特殊任务";
            }
            else if(kids[i].gameObject.name == "Text" && kids[i].transform.GetComponent<Text>().text == "BATTLE!")
            {
                kids[i].transform.GetComponent<Text>().text = "战斗!";
            }
        }
    }

    void Start()
    {
        // Must be set before SetEpisode, because SetMission only highlights indices below
        // currentLevel.
        currentLevel = LevelManager.Instance.UnlockedLevels;
        SetButtonsActive();
        SetButtonsOnClickEvents();
        SetEpisode(currentLevel);

        // Restores the toggle to the stored difficulty after the initial selection.
        DifficultyToggleGroup.SelectedIndex = LoadInScenes.Instance.Difficulty;
        LocalizeTitles();
    }

    protected void SetEpisode(int currentLevel)
    {
        // Pages by unlocked count: 1–3 opens page 0, 4–10 page 1, 11–17 page 2, 18–24 page 3, 25
        // and up page 4; for example 12 opens page 2.
        if (currentLevel < 4)
            _switchMenu.SetSelection(0);
        else if (currentLevel < 11)
            _switchMenu.SetSelection(1);
        else if (currentLevel < 18)
            _switchMenu.SetSelection(2);
        else if (currentLevel < 25)
            _switchMenu.SetSelection(3);
        else
            _switchMenu.SetSelection(4);

        // Selects the newest unlocked mission: currentLevel 12 gives index 11, mission 12.
        SetMission(currentLevel - 1);
    }

    protected void SetButtonsOnClickEvents()
    {
        for(int i = 0; i < buttons.Count; i++)
        {
            // A C# for-loop variable is shared by all iterations, so without this copy every
            // handler would see buttons.Count.
            int tempInt = i;
            buttons[i].OnClick += () => SetMission(tempInt);
        }
    }

    protected void OnMenuChanged(int index)
    {
        RectTransform menu = _switchMenu.Menus[index];
        EventManager.SetCampain(index);

        if (EpisodeNumber != null) {
            // The localized template's "%" is replaced by the 1-based episode number.
            EpisodeNumber.text = ScriptLocalization.Get ("Missions Screen/Episode Text").Replace ("%", (index + 1).ToString());
        }
        // Clamps the newest unlocked index into the page's range, so a page opens on its latest
        // reachable mission or, if it is wholly locked, its first. With currentLevel 6, page 0
        // selects index 2 and page 2 selects index 10, which is locked and so only changes
        // selectedLevel, the event and the tutorial buttons. Indices outside 0–4 select nothing.
        int tempLevel = (currentLevel - 1);
        switch (index) {
            case 0:
                SetMission (Mathf.Clamp (tempLevel, 0, 2));
                    break;
                case 1:
                SetMission (Mathf.Clamp (tempLevel, 3, 9));
                    break;
                case 2:
                SetMission (Mathf.Clamp (tempLevel, 10, 16));
                    break;
                case 3:
                SetMission (Mathf.Clamp (tempLevel, 17, 23));
                    break;
                case 4:
                SetMission (Mathf.Clamp (tempLevel, 24, 28));
                    break;


        }
        
    }

    protected void SetDifficultyUnlockedUI(int index)
    {
        if (LevelManager.Instance != null)
        {
                // The unlock level is looked up by 1-based mission number, while the mission data
                // and completion flags use selectedLevel; SetMission makes both the same number.
                int difficultyUnlocked = LevelManager.Instance.GetDifficultyUnlocked(index + 1);

            
            MissionDataObject mission = Database.Instance.GetMission(selectedLevel);
            bool completed;

            completed = LevelManager.IsLevelCompleted(selectedLevel, 0);
            if (NormalCompleted != null) NormalCompleted.SetActive(completed);

            bool hasHard = mission.HasDifficulty(1);
            completed = LevelManager.IsLevelCompleted(selectedLevel, 1);
            if (HardCompleted != null) HardCompleted.SetActive(completed && hasHard);
            if (HardButton != null)
            {
                // Hard needs an unlock level above 0 and a Hard variant; the lock overlay shows
                // whenever the button is disabled.
                bool interactable = difficultyUnlocked > 0 && hasHard;
                HardButton.Interactable = interactable;
                HardLocked.SetActive(!interactable);
            }

            bool hasVeteran = mission.HasDifficulty(2);
            completed = LevelManager.IsLevelCompleted(selectedLevel, 2);
            if (VeteranCompleted != null) VeteranCompleted.SetActive(completed && hasVeteran);
            if (VeteranButton != null)
            {
                bool interactable = difficultyUnlocked > 1 && hasVeteran;
                VeteranButton.Interactable = interactable;
                VeteranLocked.SetActive(!interactable);
            }

                    // Lowers the stored difficulty until it is available: Veteran drops to Hard,
                    // then Hard drops to Normal. The Veteran check runs first, so a stored 2 with
                    // unlock level 0 falls to 0 in one pass.
                    int d = LoadInScenes.Instance.Difficulty;
                    if(d == 2) if(!hasVeteran || difficultyUnlocked < 2) d = 1;
                    if(d == 1) if(!hasHard || difficultyUnlocked < 1) d = 0;
                    
                    // Only on a change are the stored value, the toggle and the mission event
                    // updated.
                    if(d != LoadInScenes.Instance.Difficulty)
                    {
                        LoadInScenes.Instance.Difficulty = d;
                        DifficultyToggleGroup.SelectedIndex = d;
                        EventManager.SetMission(selectedLevel);

                    }

                    
        }
    }

    /// <summary>
    /// Difficulty is raised before the mission, so listeners see the new difficulty together with
    /// the current mission.
    /// </summary>
    protected void OnDifficultyChanged(int index)
    {
        EventManager.SetDifficulty(index);
        EventManager.SetMission(selectedLevel);
    }

    public void StartMission()
    {
        // selectedLevel is 1-based, so the newest unlocked mission, equal to UnlockedLevels, still
        // passes.
        if (selectedLevel > LevelManager.Instance.UnlockedLevels) return;

            // The ship choice is saved before scenes start loading.
            Account.Instance.SaveShipIndex();
            LoadInScenes.Instance.StartScenes();
        
    }

    protected void SetMission(int index)
    {
        // index is zero-based; selectedLevel and the event use the 1-based number.
        selectedLevel = index + 1;
        EventManager.SetMission(index + 1);

        // Locked missions still become selectedLevel, but the highlight and difficulty UI stay as
        // they were.
        if(index < currentLevel){

            if (lastButton) {
                lastButton.SetState(WelbeVel.UI.State.Active);
            }
            buttons[index].SetState(WelbeVel.UI.State.Selected);
            lastButton = buttons[index];
            SetDifficultyUnlockedUI(index);
        }

        // Runs for locked missions too, so the tutorial rule follows whatever was last selected.
        if (selectedLevel <= amountTutorialLevels){
            HardButton.gameObject.SetActive(false);
            VeteranButton.gameObject.SetActive(false);
        }else{
            HardButton.gameObject.SetActive(true);
            VeteranButton.gameObject.SetActive(true);
        }
    }

    private void SetButtonsActive()
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            buttons[i].SetText((i + 1).ToString());
            // The first UnlockedLevels buttons are enabled; the rest are shown InActive.
            if (i < LevelManager.Instance.UnlockedLevels)
                buttons[i].SetState(WelbeVel.UI.State.Active);
            else
                buttons[i].SetState(WelbeVel.UI.State.InActive);
        }
    }
}
