/*
 * Drives the special-mission select screen in which button i stands for special mission i + 1. The
 * unlocked special-mission count read in Start decides which buttons are enabled, which page opens
 * and which mission starts selected. Every selection goes through SetSpecialMission.
 * SetSpecialMission stores a 1-based selectedLevel, raises the special-mission event and, for
 * unlocked entries, moves the highlight and refreshes the difficulty buttons from that stored
 * number. StartMission loads the selected special mission only when it is unlocked.
 */
using System.Collections.Generic;
using UnityEngine;
using WelbeVel.UI;
using Vector3 = UnityEngine.Vector3;
using DG.Tweening;
using UnityEngine.UI;
using I2.Loc;

public partial class CanPlaySpecialMission : MonoBehaviour
{
    /// <summary>
    /// SetSpecialMission indexes this list with zero-based indices, so it needs an entry for every
    /// index passed in.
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
    /// Special missions numbered up to and including this value hide the Hard and Veteran buttons.
    /// </summary>
    public int amountTutorialLevels;

    private UISwitchMenu _switchMenu;
    /// <summary>
    /// Button currently shown as Selected; it returns to Active on the next selection.
    /// </summary>
    private ButtonStateGroup lastButton;
    /// <summary>
    /// Unlocked special-mission count captured in Start; selection and page changes compare against
    /// it.
    /// </summary>
    private int currentSpecialMission;
    /// <summary>
    /// 1-based number of the special mission last passed to SetSpecialMission.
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

    void Start()
    {
        // Must be set before SetEpisode, since SetSpecialMission only highlights indices below it.
        currentSpecialMission = LevelManager.Instance.UnlockedSpecialMissions;
        SetButtonsActive();
        SetButtonsOnClickEvents();
        // Passes the zero-based index of the newest unlocked entry: with 5 unlocked this is 4.
        SetEpisode(currentSpecialMission-1);

        // Restores the toggle to the stored difficulty after the initial selection.
        DifficultyToggleGroup.SelectedIndex = LoadInScenes.Instance.Difficulty;
        LocalizeTitles();
    }

    /// <summary>
    /// Swaps two fixed English labels on this object and its active descendants for fixed
    /// replacement strings, matching both object name and exact current text.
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

    protected void SetEpisode(int currentSpecialMission)
    {
        // The argument is zero-based, so index 0–2 opens page 0, 3–9 page 1, 10–16 page 2, 17–23
        // page 3, and 24 and up page 4; index 4 opens page 1.
        if (currentSpecialMission < 3)
            _switchMenu.SetSelection(0);
        else if (currentSpecialMission < 10)
            _switchMenu.SetSelection(1);
        else if (currentSpecialMission < 17)
            _switchMenu.SetSelection(2);
        else if (currentSpecialMission < 24)
            _switchMenu.SetSelection(3);
        else
            _switchMenu.SetSelection(4);

        // With 5 unlocked, index 4 selects special mission 5. With none unlocked, index -1 gives
        // selectedLevel 0 and skips the button highlight.
        SetSpecialMission(currentSpecialMission);
    }

    protected void SetButtonsOnClickEvents()
    {
        for(int i = 0; i < buttons.Count; i++)
        {
            // The copy gives each handler its own index; the shared loop variable would leave
            // every handler with buttons.Count.
            int tempInt = i;
            buttons[i].OnClick += () => SetSpecialMission(tempInt);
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
        // Clamps the newest unlocked index into the page's range: with 6 unlocked, page 0 selects
        // index 2, and page 2 selects index 10, which is locked and so only updates selectedLevel,
        // the event and the tutorial buttons.
        int tempLevel = (currentSpecialMission - 1);
        switch (index) {
            case 0:
                SetSpecialMission (Mathf.Clamp (tempLevel, 0, 2));
                    break;
                case 1:
                SetSpecialMission (Mathf.Clamp (tempLevel, 3, 9));
                    break;
                case 2:
                SetSpecialMission (Mathf.Clamp (tempLevel, 10, 16));
                    break;
                case 3:
                SetSpecialMission (Mathf.Clamp (tempLevel, 17, 23));
                    break;
                case 4:
                SetSpecialMission (Mathf.Clamp (tempLevel, 24, 28));
                    break;


        }
        
    }

    protected void SetDifficultyUnlockedUI(int index)
    {
        if (LevelManager.Instance != null)
        {
            // The unlock level uses the 1-based number from index, while data and completion flags
            // use selectedLevel; SetSpecialMission makes them equal.
            int difficultyUnlocked = LevelManager.Instance.GetSpecialDifficultyUnlocked(index + 1);
            SpecialMissionDataObject mission = Database.Instance.GetSpecialMission(selectedLevel);
            


            bool completed;

            completed = LevelManager.IsSpecialMissioncompleted(selectedLevel, 0);
            if (NormalCompleted != null) NormalCompleted.SetActive(completed);

            bool hasHard = mission.HasDifficulty(1);
            completed = LevelManager.IsSpecialMissioncompleted(selectedLevel, 1);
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
            completed = LevelManager.IsSpecialMissioncompleted(selectedLevel, 2);
            if (VeteranCompleted != null) VeteranCompleted.SetActive(completed && hasVeteran);
            if (VeteranButton != null)
            {
                bool interactable = difficultyUnlocked > 1 && hasVeteran;
                VeteranButton.Interactable = interactable;
                VeteranLocked.SetActive(!interactable);
            }

            // Steps the stored difficulty down until it is available, checking Veteran before
            // Hard, so a stored 2 with unlock level 0 ends at 0.
            int d = LoadInScenes.Instance.Difficulty;
            if(d == 2) if(!hasVeteran || difficultyUnlocked < 2) d = 1;
            if(d == 1) if(!hasHard || difficultyUnlocked < 1) d = 0;
            
            // Only an actual change updates the stored value, the toggle and the special-mission
            // event.
            if(d != LoadInScenes.Instance.Difficulty)
            {
                LoadInScenes.Instance.Difficulty = d;
                DifficultyToggleGroup.SelectedIndex = d;
                EventManager.SetSpecialMission(selectedLevel);

            }


                    
        }
    }

    protected void OnDifficultyChanged(int index)
    {
        // Difficulty is raised before the special-mission event, so listeners refresh with the new
        // difficulty.
        EventManager.SetDifficulty(index);
        EventManager.SetSpecialMission(selectedLevel);
    }

    public void StartMission()
    {
        // selectedLevel is 1-based, so the newest unlocked entry, equal to
        // UnlockedSpecialMissions, passes.
        if (selectedLevel > LevelManager.Instance.UnlockedSpecialMissions) return;

            // The ship choice is saved before special scenes start loading.
            Account.Instance.SaveShipIndex();
            LoadInScenes.Instance.StartScenesSpecial();
        
    }

    protected void SetSpecialMission(int index)
    {
        // index is zero-based; selectedLevel and the event use the 1-based number.
        selectedLevel = index + 1;
        EventManager.SetSpecialMission(index + 1);
        // Locked entries still update selectedLevel, but the highlight and difficulty UI stay as
        // they were.
        if(index < currentSpecialMission){

            if (lastButton) {
                lastButton.SetState(WelbeVel.UI.State.Active);
            }
            buttons[index].SetState(WelbeVel.UI.State.Selected);
            lastButton = buttons[index];
            SetDifficultyUnlockedUI(index);
        }

        // Applies to locked selections too, so the tutorial rule follows the last selected number.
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
            // The first UnlockedSpecialMissions buttons are enabled; the rest show InActive.
            if (i < LevelManager.Instance.UnlockedSpecialMissions)
                buttons[i].SetState(WelbeVel.UI.State.Active);
            else
                buttons[i].SetState(WelbeVel.UI.State.InActive);
        }
    }
}
