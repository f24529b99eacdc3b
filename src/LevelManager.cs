/*
 * Holds several Unity components that react to game events. LevelManager is a persistent
 * singleton: it loads campaign and special-mission progress from PlayerPrefs and SecurePlayerPrefs
 * in Start, and on each mission-complete event it updates completion flags, unlock counts and
 * per-level difficulty lists and writes them back. Most of the other behaviours subscribe to
 * EventManager or MissionEvents in OnEnable and unsubscribe in OnDisable. In response they toggle
 * GameObjects, invoke inspector-bound UnityEvents, shake or step-zoom the camera, or apply
 * flamethrower particle damage. Bouncing eases a scale back to rest, and FeedBackObject flies a
 * pooled item along a bend to a target and credits currency when it arrives.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using WelbeVel;
using WelbeVel.Serialize;

/// Singleton responsible for the level management and saving.
public partial class LevelManager : MonoBehaviour
{
    public enum Difficulty
    {
        None,
        One,
        Two,
        Three
    }

    /// <summary>
    /// Set by the first LevelManager to wake; any later copy destroys its own GameObject in Awake.
    /// </summary>
    public static LevelManager Instance;
    private int currentLevel;
    private int unlockedLevels;
    private int currentSpecialMission;
    private int unlockedSpecialMissions;
    private int lastNewCompletedLevel;
    private int lastSpecialMissionCompleted;
    /// <summary>
    /// Indexed by level number, so index 0 stays unused. Each entry holds the difficulty index plus
    /// one, and 0 means nothing is saved. It is stored as XML under "DifficultyUnlocked".
    /// </summary>
    private List<int> _difficultyUnlocked;
    /// <summary>
    /// Indexed by special mission number. Each entry holds the highest completed difficulty plus
    /// one, and it is stored as XML under "SpecialDifficultyUnlocked".
    /// </summary>
    private List<int> _specialDifficultyUnlocked;

    /// Current level
    public int CurrentLevel { get { return currentLevel; } }

    /// total amount of unlocked missions
    public int UnlockedLevels { get { return unlockedLevels; } }

    /// Current special mission
    public int CurrentspecialMission { get { return currentSpecialMission; } }

    /// total amount of unlocked special missions
    public int UnlockedSpecialMissions { get { return unlockedSpecialMissions; } }

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            // Keeps the singleton and its in-memory progress alive across scene loads.
            DontDestroyOnLoad(Instance);
        }
    }

    private void Start()
    {
        // Both difficulty lists stay null until this runs, so the two GetDifficulty methods need
        // Start to have happened first.
        Load();
    }

    private void OnEnable()
    {
        EventManager.OnMissionComplete += EventManager_OnMissionComplete;
        EventManager.OnSetMission += EventManager_SetMission;
        EventManager.OnSetCampaign += EventManager_SetCampaign;
        EventManager.OnSetSpecialMission += EventManager_SetSpecialMission;
    }

    private void OnDisable()
    {
        EventManager.OnMissionComplete -= EventManager_OnMissionComplete;
        EventManager.OnSetMission -= EventManager_SetMission;
        EventManager.OnSetCampaign -= EventManager_SetCampaign;
        EventManager.OnSetSpecialMission -= EventManager_SetSpecialMission;
    }

    /// <summary>
    /// Maps a zero-based campaign index to that campaign's first level, matching the first entry of
    /// GetCampaignLevels. For example, item 2 becomes case 3, which is level 11. Indexes outside 0
    /// to 4 leave currentLevel unchanged.
    /// </summary>
    private void EventManager_SetCampaign(int item)
    {
        switch (item + 1)
        {
            case 1: currentLevel = 1; break;
            case 2: currentLevel = 4; break;
            case 3: currentLevel = 11; break;
            case 4: currentLevel = 18; break;
            case 5: currentLevel = 25; break;
        }
    }

    /// <summary>
    /// Gets difficulty of the specific level
    /// </summary>
    /// <param name="level">Level</param>
    /// <returns>difficulty of given level</returns>
    public int GetDifficultyUnlocked(int level)
    {
        // Levels past the end of the list were never written, so they read as 0, meaning no
        // difficulty saved.
        if (level < _difficultyUnlocked.Count)
        {
            return _difficultyUnlocked[level];
        }
        else
        {
            return 0;
        }
    }
    /// <summary>
    /// Gets difficulty of the specific level
    /// </summary>
    /// <param name="level">Level</param>
    /// <returns>difficulty of given level</returns>
    public int GetSpecialDifficultyUnlocked(int level)
    {
        if (level < _specialDifficultyUnlocked.Count)
        {
            return _specialDifficultyUnlocked[level];
        }
        else
        {
            return 0;
        }
    }

    /// Loads level progress through serialization.
    protected void Load()
    {
        //Firstly, load normal difficulty
        unlockedLevels = SecurePlayerPrefs.GetInt("completedLevel", 1);
        // A default of 1 means the first level and the first special mission count as unlocked on
        // a fresh save.
        unlockedSpecialMissions = SecurePlayerPrefs.GetInt("completedSpecialMission", 1);

        // If the deserializer gives null, an empty list is used, so later code can index and grow
        // it without a null check.
        _difficultyUnlocked = SerializeToString.XmlDeserializeFromString<List<int>>(PlayerPrefs.GetString("DifficultyUnlocked", string.Empty)) ?? new List<int>();
        _specialDifficultyUnlocked = SerializeToString.XmlDeserializeFromString<List<int>>(PlayerPrefs.GetString("SpecialDifficultyUnlocked", string.Empty)) ?? new List<int>();
    }

    private void EventManager_SetMission(int item)
    {
        currentLevel = item;
    }

    private void EventManager_SetSpecialMission(int item)
    {
        currentSpecialMission = item;
    }

    /// <summary>
    /// Special missions take a separate path and return early, so campaign progress is never
    /// touched by them.
    /// </summary>
    private void EventManager_OnMissionComplete()
    {
        if (LoadInScenes.Instance.isSpecialMission)
        {
            EventManager_OnSpecialMissionComplete();
            return;
        }


        // -1 means no new completion happened; DidJustComplete compares the current mission
        // against this value.
        lastNewCompletedLevel = -1;

        // The key has the form "Completed{mission}Difficulty{difficulty}", so mission 5 at
        // difficulty 2 reads "Completed5Difficulty2". Only a first completion at that difficulty
        // is recorded as new.
        if (PlayerPrefs.GetInt("Completed" + LoadInScenes.Instance.CurrentMission + "Difficulty" + LoadInScenes.Instance.Difficulty, 0) == 0)
            lastNewCompletedLevel = LoadInScenes.Instance.CurrentMission;

        // Progress advances only when the highest unlocked level is beaten; replaying an earlier
        // level changes nothing. The cap of 29 is the last level of campaign 5.
        if (LoadInScenes.Instance.CurrentMission == unlockedLevels)
        {
            if (unlockedLevels < 29)
            {
                unlockedLevels += 1;
                // On a daily mission the in-memory count still rises but is not saved, so the next
                // Load restores the stored value.
                if (!LoadInScenes.Instance.isDailyMission)
                    SecurePlayerPrefs.SetInt("completedLevel", unlockedLevels);
            }
        }
        // Daily missions set no completion flag and write no difficulty.
        if (!LoadInScenes.Instance.isDailyMission)
        {
            PlayerPrefs.SetInt("Completed" + LoadInScenes.Instance.CurrentMission + "Difficulty" + LoadInScenes.Instance.Difficulty, 1);
            UnlockedDifficulty(LoadInScenes.Instance.CurrentMission, (DifficultyType)LoadInScenes.Instance.Difficulty);
        }

        // This counter rises on every completion, including daily missions.
        PlayerPrefs.SetInt("AskToRate", PlayerPrefs.GetInt("AskToRate", 0) + 1);
    }

    /// <summary>
    /// Mirrors the campaign path with "CompletedSpecial" keys. The unlock cap here is the number of
    /// special missions held in Database.
    /// </summary>
    private void EventManager_OnSpecialMissionComplete()
    {
        lastSpecialMissionCompleted = -1;

        if (PlayerPrefs.GetInt("CompletedSpecial" + LoadInScenes.Instance.CurrentSpecialMission + "Difficulty" + LoadInScenes.Instance.Difficulty, 0) == 0)
            lastSpecialMissionCompleted = LoadInScenes.Instance.CurrentSpecialMission;

        if (LoadInScenes.Instance.CurrentSpecialMission == unlockedSpecialMissions)
        {
            if (unlockedSpecialMissions < Database.Instance.SpecialMissions.Count)
            {
                unlockedSpecialMissions += 1;
                if (!LoadInScenes.Instance.isDailyMission)
                    SecurePlayerPrefs.SetInt("completedSpecialMission", unlockedSpecialMissions);
            }
        }
        if (!LoadInScenes.Instance.isDailyMission)
        {
            PlayerPrefs.SetInt("CompletedSpecial" + LoadInScenes.Instance.CurrentSpecialMission + "Difficulty" + LoadInScenes.Instance.Difficulty, 1);
            while (_specialDifficultyUnlocked.Count <= LoadInScenes.Instance.CurrentSpecialMission) _specialDifficultyUnlocked.Add(0);
            // Math.Max keeps the best result. If 3 is stored (difficulty 2) and difficulty 1 is
            // then beaten, the result is Max(3, 2), which is still 3.
            _specialDifficultyUnlocked[LoadInScenes.Instance.CurrentSpecialMission] = Mathf.Max(_specialDifficultyUnlocked[LoadInScenes.Instance.CurrentSpecialMission], LoadInScenes.Instance.Difficulty + 1);
            PlayerPrefs.SetString("SpecialDifficultyUnlocked", SerializeToString.XmlSerializeToString(_specialDifficultyUnlocked));
        }

        PlayerPrefs.SetInt("AskToRate", PlayerPrefs.GetInt("AskToRate", 0) + 1);
    }

    /// <summary>
    /// Saves if specified level has been completed.
    /// </summary>
    /// <param name="level">Which level was completed?</param>
    /// <param name="difficulty">What difficulty was completed</param>
    public void UnlockedDifficulty(int level, DifficultyType difficulty)
    {
        // The level argument is not read. The check uses LoadInScenes' current mission and
        // campaign, so only beating that campaign's final level writes anything; for campaign 2
        // that is mission 10.
        if (!IsLastLevelOfCampaign(LoadInScenes.Instance.CurrentMission, LoadInScenes.Instance.CurrentCampaign))
        {
            return;
        }

        // Every level of the finished campaign receives the same difficulty value.
        int[] _levels = GetCampaignLevels(LoadInScenes.Instance.CurrentCampaign);
        for (int i = 0; i < _levels.Length; i++)
        {
            // Grows the list so that index _levels[i] exists. For campaign 5 with a list of length
            // 20, zeros are added for indexes 20 through 29.
            if (_levels[i] + 1 > _difficultyUnlocked.Count)
            {
                for (int x = _difficultyUnlocked.Count; x < _levels[i] + 1; x++)
                {
                    _difficultyUnlocked.Add(0);
                }
            }



            // After the padding above this test always holds, so the error branch is not reached.
            if (_levels[i] < _difficultyUnlocked.Count)
            {
                // The value is assigned outright, not maximised, so a later completion on a lower
                // difficulty replaces a higher stored value.
                _difficultyUnlocked[_levels[i]] = (int)difficulty + 1; //count from 0 , so every level holds +1 saved difficulty
            }
            else
            {
                //Shouldnt happen, hopefully
                Debug.LogError("Something went horribly wrong with saving difficulty");
            }

        }


        // The whole list is written each time, not just the changed entries.
        PlayerPrefs.SetString("DifficultyUnlocked", SerializeToString.XmlSerializeToString(_difficultyUnlocked));
    }

    /// Did we just complete a level?
    public bool DidJustComplete()
    {
        // In special mode the current special mission is compared with the one recorded by the
        // special completion handler.
        if (LoadInScenes.Instance.isSpecialMission)
            return LoadInScenes.Instance.CurrentSpecialMission == lastSpecialMissionCompleted;
        if (LoadInScenes.Instance.CurrentMission == lastNewCompletedLevel)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A negative argument means "use the current mission or difficulty". In special mode the
    /// explicit arguments are passed through unchanged.
    /// </summary>
    public static bool IsLevelCompleted(int level = -1, int difficulty = -1)
    {
        if (LoadInScenes.Instance.isSpecialMission)
            return IsSpecialMissioncompleted(level, difficulty);

        if (level < 0)
            level = LoadInScenes.Instance.CurrentMission;
        if (difficulty < 0)
            difficulty = LoadInScenes.Instance.Difficulty;

        // Only a stored 1 counts as completed; a missing key defaults to 0.
        return PlayerPrefs.GetInt("Completed" + level + "Difficulty" + difficulty, 0) == 1;
    }
    public static bool IsSpecialMissioncompleted(int level = -1, int difficulty = -1)
    {
        if (level < 0)
            level = LoadInScenes.Instance.CurrentSpecialMission;
        if (difficulty < 0)
            difficulty = LoadInScenes.Instance.Difficulty;

        return PlayerPrefs.GetInt("CompletedSpecial" + level + "Difficulty" + difficulty, 0) == 1;
    }
    /// <summary>
    /// These final levels must match the last entry of each array in GetCampaignLevels. The pair
    /// (2, 10) is true, while (2, 9) or (3, 10) is false.
    /// </summary>
    public static bool IsLastLevelOfCampaign(int level, int campaign)
    {
        if ((campaign == 1 && level == 3) ||
            (campaign == 2 && level == 10) ||
            (campaign == 3 && level == 17) ||
            (campaign == 4 && level == 24) ||
            (campaign == 5 && level == 29)
            )
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The campaigns cover levels 1 to 29 in contiguous ranges. An unknown campaign logs an error
    /// and returns an empty array, so UnlockedDifficulty then saves the list unchanged.
    /// </summary>
    public static int[] GetCampaignLevels(int campaign)
    {
        if (campaign == 1)
        {
            return new int[] { 1, 2, 3 };
        }

        if (campaign == 2)
        {
            return new int[] { 4, 5, 6, 7, 8, 9, 10 };
        }

        if (campaign == 3)
        {
            return new int[] { 11, 12, 13, 14, 15, 16, 17 };
        }

        if (campaign == 4)
        {
            return new int[] { 18, 19, 20, 21, 22, 23, 24 };
        }

        if (campaign == 5)
        {
            return new int[] { 25, 26, 27, 28, 29 };
        }

        Debug.LogError("No campaign levels could be found");
        return new int[0];
    }



}



public partial class EndlessEventsHandler : MonoBehaviour
{
    /// <summary>
    /// Each array is walked element by element with SetActive in response to wave events; elements
    /// are not null-checked.
    /// </summary>
    public GameObject[] EnableOnWaveEnd;
    public GameObject[] EnableOnWaveFailed;
    public GameObject[] DisableOnWaveClearAnimationFinished;
    public GameObject[] DisableOnWaveFailedAnimationFinished;

    void OnEnable()
    {
        EventManager.OnWaveClear += EventManager_OnWaveEnd;
        EventManager.OnWaveFailed += EventManager_OnWaveFailed;
        EventManager.OnWaveClearAnimationFinished += EventManager_OnWaveClearAnimationFinished;
        EventManager.OnWaveFailAnimationFinished += EventManager_OnWaveFailAnimationFinished;
        // The text replacement runs on every enable.
        TranslateTexts();
    }

    void OnDisable()
    {
        EventManager.OnWaveClear -= EventManager_OnWaveEnd;
        EventManager.OnWaveFailed -= EventManager_OnWaveFailed;
        EventManager.OnWaveClearAnimationFinished -= EventManager_OnWaveClearAnimationFinished;
        EventManager.OnWaveFailAnimationFinished -= EventManager_OnWaveFailAnimationFinished;
    }

    /// <summary>
    /// GetComponentsInChildren by default collects only active children, including this object
    /// itself. A "Text" object showing exactly "OBJECTIVES", or an "N" object showing exactly "N",
    /// gets a fixed replacement string. Once replaced, the text no longer matches, so later enables
    /// leave it alone.
    /// </summary>
    void TranslateTexts()
    {

        RectTransform[] rects = gameObject.transform.GetComponentsInChildren<RectTransform>();

        for (int i = 0; i < rects.Length; i++)
        {
            if (rects[i].gameObject.name == "Text")
            {
                if (rects[i].transform.GetComponent<UnityEngine.UI.Text>().text == "OBJECTIVES")
                {
                    rects[i].transform.GetComponent<UnityEngine.UI.Text>().text = "目标";
                }
                continue;
            }
            if (rects[i].gameObject.name == "N")
            {
                if (rects[i].transform.GetComponent<UnityEngine.UI.Text>().text == "N")
                {
                    rects[i].transform.GetComponent<UnityEngine.UI.Text>().text = "北";
                }
                continue;
            }

        }
    }

    /// <summary>
    /// Call this from an animation event to fire off an event that the Wave clear is finished
    /// </summary>
    public void WaveClearedAnimationFinished()
    {
        EventManager.WaveClearAnimationFinished();
    }

    /// <summary>
    /// Call this from an animation event to fire off an event that the Wave failed is finished
    /// </summary>
    public void WaveFailedAnimationFinished()
    {
        EventManager.WaveFailAnimationFinished();
    }

    void EventManager_OnWaveFailAnimationFinished()
    {
        DisableCollection(DisableOnWaveFailedAnimationFinished);
    }

    void EventManager_OnWaveClearAnimationFinished()
    {
        DisableCollection(DisableOnWaveClearAnimationFinished);
    }

    /// <summary>
    /// The wave number passed with the event is ignored; the same objects are enabled for every
    /// wave.
    /// </summary>
    void EventManager_OnWaveFailed(int item)
    {
        EnableCollection(EnableOnWaveFailed);
    }

    void EventManager_OnWaveEnd(int item)
    {
        EnableCollection(EnableOnWaveEnd);
    }

    void EnableCollection(GameObject[] collection)
    {
        for (int i = 0; i < collection.Length; i++)
            collection[i].SetActive(true);
    }

    void DisableCollection(GameObject[] collection)
    {
        for (int i = 0; i < collection.Length; i++)
            collection[i].SetActive(false);
    }


}



public partial class MissionEndStatusEvent : MonoBehaviour
{
    public UnityEngine.Events.UnityEvent OnVictory;
    public UnityEngine.Events.UnityEvent OnDefeat;
    public UnityEngine.Events.UnityEvent OnAbort;

    private void OnEnable()
    {
        // Regular and special mission completion both lead to the same OnVictory response.
        MissionEvents.OnMissionComplete += Victory;
        MissionEvents.OnSpecialMissionComplete += Victory;
        MissionEvents.OnMissionFail += Fail;
        MissionEvents.OnAbort += Abort;
    }

    private void Abort()
    {
        // The null checks let an unassigned UnityEvent be skipped instead of invoked.
        if (OnAbort != null)
            OnAbort.Invoke();
    }

    private void Fail()
    {
        if (OnDefeat != null)
            OnDefeat.Invoke();
    }

    private void Victory()
    {
        if (OnVictory != null)
        {

            Debug.Log("字体");

            OnVictory.Invoke();
        }
    }

    private void OnDisable()
    {
        MissionEvents.OnMissionComplete -= Victory;
        MissionEvents.OnSpecialMissionComplete -= Victory;
        MissionEvents.OnMissionFail -= Fail;
        MissionEvents.OnAbort -= Abort;
    }
}



/// Used within editor to bind mission start and end to designated functions.
public partial class MissionStatusEvent : MonoBehaviour
{
    public UnityEngine.Events.UnityEvent OnStart;

    /// Bound in the editor to what completes an enable-objects objective.
    public void ClearEnableGameObjectsCondition()
    {
        // Forwards an inspector-bound call to MissionEvents, so a UnityEvent on any object can
        // complete that objective.
        MissionEvents.ClearEnableGameObjectsCondition();
    }

    private void Begin()
    {
        // Runs the bound responses each time MissionEvents raises mission begin while this
        // component is enabled.
        if (OnStart != null)
            OnStart.Invoke();
    }

    private void OnEnable()
    {
        MissionEvents.OnMissionBegin += Begin;
    }

    private void OnDisable()
    {
        MissionEvents.OnMissionBegin -= Begin;
    }
}



/// Used within editor to designate responses to special activation
public partial class PowerUpsEvent : MonoBehaviour
{
    public UnityEngine.Events.UnityEvent<SpecialType> OnClick;
    public UnityEngine.Events.UnityEvent<SpecialType> OnUse;

    private void OnEnable()
    {
        EventManager.OnSpecialClick += OnSpecialClicked;
        EventManager.OnSpecialUsed += OnSpecialUsed;
    }

    private void OnDisable()
    {
        EventManager.OnSpecialClick -= OnSpecialClicked;
        EventManager.OnSpecialUsed -= OnSpecialUsed;
    }

    private void OnSpecialUsed(SpecialType item, int amount)
    {
        // Responses fire only when the reported amount is above zero, so clicking or using a
        // special with none left triggers nothing.
        if (amount > 0 && OnUse != null)
            OnUse.Invoke(item);
    }

    private void OnSpecialClicked(SpecialType item, int amount)
    {
        if (amount > 0 && OnClick != null)
            OnClick.Invoke(item);
    }
}

public class Bouncing : MonoBehaviour {

    [SerializeField] private float rescaleSpeed = 1.0f;

    /// <summary>
    /// Setting this requests one bounce on the next Update; Update then clears it.
    /// </summary>
    [System.NonSerialized]
    public bool tmpbool;

    /// <summary>
    /// The rest scale, captured in Awake, that Update always eases back toward.
    /// </summary>
    private Vector3 _savedScale;

    void Awake()
    {//saves original Scale vector so it can ALWAYS come back to that one
        _savedScale = transform.localScale;
    }

    void Update()
    {
        // Lerp with rescaleSpeed * deltaTime covers a fixed fraction of the remaining gap each
        // frame. At speed 1 and 60 fps that is about a sixtieth, so the scale approaches rest
        // gradually.
        if (transform.localScale != _savedScale)
            transform.localScale = Vector3.Lerp(transform.localScale, _savedScale, rescaleSpeed * Time.deltaTime);

        if (tmpbool)
        {
            Bounce();
            tmpbool = false;

        }
    }

    public void Bounce()
    {
        // Bounces stack: three quick calls from scale 1 give 1.15 on each axis before the easing
        // pulls it back.
        transform.localScale += new Vector3(0.05f, 0.05f, 0.05f);

    }

}

public partial class FeedBackObject: WelbeVel.Pool.Impl.PoolableItem, IFeedBack
{
    public Vector3 EndPosition { get { return _endPosition; } set { _endPosition = value; } }
    public ulong Amount { get { return _amount; } set { _amount = value; } }
    /// <summary>
    /// The stored float speed is truncated to an int when read.
    /// </summary>
    public int Speed { get { return (int)_speed; } set { _speed = value; } }
    public event Action OnDeploy;
    public event Action<GameObject> OnTravel;
    public event Action<FeedBackObject> OnArrive;
    /// <summary>
    /// These record exactly the delegates that addCallbacks attached, so removeCallbacks can detach
    /// them on arrival before the pooled item is used again.
    /// </summary>
    private Action _SaveOnDeploy;
    private Action<GameObject> _SaveOnTravel;
    private Action<FeedBackObject> _SaveOnArrive;
    private RectTransform rectTransform;
    private bool _move;
    private float _speed;
    private ulong _amount;
    private FeedBackInfo.FeedBackType _currencyType;
    private Vector3 _endPosition;
    private Vector3 _tempStartPosition;
    private Vector3 _curvePosition;
    private Vector3 _curveMovePosition;

    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    void Update()
    {
        // Each moving frame advances along the curve, then checks for arrival, then raises
        // OnTravel.
        if (_move)
        {
            moveCurve(_speed, 100);
            Debug.DrawLine(transform.position, _endPosition, Color.green);

            // Vector2.Distance ignores z; arrival means being within 0.1 units in x and y.
            if (Vector2.Distance(rectTransform.position, _endPosition) < 0.1f)
            {
                // OnArrive handlers run before the currency is credited and before the callbacks
                // are removed.
                if (OnArrive != null)
                    OnArrive(GetComponent<FeedBackObject>());

                addCurrency();
                _move = false;
                removeCallbacks();
                // Ready comes from the PoolableItem base class.
                Ready();
            }

            // On the arrival frame this runs after removeCallbacks, so only handlers added
            // directly to OnTravel still fire.
            if (OnTravel != null)
                OnTravel(this.gameObject);
        }
    }


    /// <summary>
    /// rectTransform must already be set by Awake. _move starts the flight from the next Update,
    /// and the control point uses a fixed jitter of 0.5.
    /// </summary>
    public void init(Vector3 posToMoveTo, FeedBackInfo.FeedBackType currencyData, int speed, ulong amount, int curveOffsetX, int curveOffsetY)
    {
        this._move = true;

        this._endPosition = posToMoveTo;
        this._currencyType = currencyData;
        this._speed = speed;
        this._amount = amount;
        this._tempStartPosition = transform.position;
        this._curvePosition = calculateCurvePosition(rectTransform.position, posToMoveTo, curveOffsetX, curveOffsetY, 0.5f);
    }

    /// Just like the events! Add actions that trigger on the start of deploy, during travel and on arrival of the feedbackobject
    public void addCallbacks(Action deploy, Action<GameObject> travel, Action<FeedBackObject> arrive)
    {
        if (deploy != null)
        {
            OnDeploy += deploy;
            _SaveOnDeploy += deploy; //these needed to be removed after, otherwise it would stack next time we would add the callback

        }

        if (travel != null)
        {
            OnTravel += travel;
            _SaveOnTravel += travel;
        }

        if (arrive != null)
        {
            OnArrive += arrive;
            _SaveOnArrive += arrive;
        }

        if (OnDeploy != null)
            OnDeploy();
    }

    /// <summary>
    /// Only the saved delegates are removed; handlers added directly to the public events stay
    /// attached.
    /// </summary>
    private void removeCallbacks()
    {
        OnDeploy -= _SaveOnDeploy;
        OnTravel -= _SaveOnTravel;
        OnArrive -= _SaveOnArrive;

        _SaveOnDeploy = null;
        _SaveOnTravel = null;
        _SaveOnArrive = null;
    }

    private void addCurrency()
    {
        // Only Cash and Gold types credit the account; any other type adds nothing.
        if (_currencyType == FeedBackInfo.FeedBackType.Cash)
        {
            (Account.Instance).SoftCurrency += (int)_amount;

        }
        else if (_currencyType == FeedBackInfo.FeedBackType.Gold)
        {
            (Account.Instance).HardCurrency += (int)_amount;
        }
    }


    /// <summary>
    /// Builds the bend's control point near the vertical midpoint. Going up from y 0 to y 10 with
    /// yOffset 2: the midpoint is 5, the jitter gives 4.5 to 5.5, and subtracting 2 gives 2.5 to
    /// 3.5. In that case x is start.x + xOffset ± 0.5. Going down, x is start.x + 1.5 to 2.5 and
    /// yOffset is added instead. z is always 0.
    /// </summary>
    private Vector3 calculateCurvePosition(Vector3 start, Vector3 end, float xOffset, float yOffset, float randomOffset = 0.5f)
    {

        //UP
        if (start.y < end.y)
        {
            float extra = start.y + ((end.y - start.y) / 2); //this calculated half of the distance

            float calcY = UnityEngine.Random.Range(extra - randomOffset, extra + randomOffset) - yOffset; // add randomness to the center offset, minus Y offset so it will curve down a little after the turning point
            float calcX = UnityEngine.Random.Range(xOffset - randomOffset, xOffset + randomOffset) + start.x; //alwasy offset to the right (for now)

            return new Vector3(calcX , calcY , 0);
        }
        else  //DOWN
        if (start.y >= end.y)
        {
            float extra = end.y + ((start.y - end.y) / 2); //this calculated half of the distance

            float calcY = UnityEngine.Random.Range(extra - randomOffset, extra + randomOffset) + yOffset;  // add randomness to the center offset, plus Y offset
            float calcX = getRandomLeftCurve(randomOffset) + start.x; //alwasy offset to the left (for now)
            
            return new Vector3(calcX, calcY , 0);
        }

        return Vector3.zero;
    }

    /// <summary>
    /// The item creeps toward the control point at speed / curveWeight. Meanwhile the control point
    /// slides toward the end at full speed, and the item then steps toward that moved point. As the
    /// control point reaches the end, the item converges there along a bend. With speed 500 and
    /// weight 100, the creep step is 5 units per second.
    /// </summary>
    private void moveCurve(float speed, int curveWeight)
    {
        _curveMovePosition = Vector3.MoveTowards(rectTransform.position, _curvePosition, (speed / curveWeight) * Time.deltaTime); //TIP start with speed*10 and go down to find a good speed

        _curvePosition = Vector3.MoveTowards(_curvePosition, _endPosition, (speed) * Time.deltaTime);

        rectTransform.position = Vector3.MoveTowards(_curveMovePosition, _curvePosition, (speed) * Time.deltaTime);

    }

    float getRandomLeftCurve(float randomOffset)
    {
        // With the default offset of 0.5 this returns 1.5 to 2.5; the right-hand version returns
        // the negative of this.
        return UnityEngine.Random.Range(2.0f - randomOffset, 2.0f + randomOffset);
    }

    float getRandomRightCurve(float randomOffset)
    {
        return -getRandomLeftCurve(randomOffset);
    }




}

public partial class FlamethrowerCollision : MonoBehaviour {
    public GameObject ImpactEffectPrefab;
    public AudioClip[] ImpactAudioClips;
    private float damage;
    private ParticleSystem collisionParticles;
    private FlameImpactEffect[] impactEffects;
    private int currentImpactEffect;
    private float emmissionRate;
    private List<ParticleCollisionEvent> collisionEvents = new List<ParticleCollisionEvent>();
    private Vector3 collisionHitLoc;
    private Health collisionHealth;
    private float damageStartTime;



    /// <summary>
    /// One reusable impact visual with its sound source and all of its child particle systems.
    /// </summary>
    private class FlameImpactEffect {
        public GameObject ImpactEffectInstance;
        public AudioSource ImpactSound;
        public ParticleSystem[] ImpactParticles;
    }

    void Awake() {
        //Request damage for this type
        damage = EventManager.RequestSpecialDamage(SpecialType.Flamethrower);

        collisionParticles = GetComponent<ParticleSystem>();

        //Initialize the impact effect pool
        impactEffects = new FlameImpactEffect[4];
        for( int i = 0 ; i < impactEffects.Length ; i++ ) {
            impactEffects[i] = new FlameImpactEffect();
            impactEffects[i].ImpactEffectInstance = EventManager.RequestSpawnProjectile( ImpactEffectPrefab );
            impactEffects[i].ImpactEffectInstance.transform.SetParent( transform );
            // Parenting and then clearing the parent leaves the instance at the scene root.
            impactEffects[i].ImpactEffectInstance.transform.SetParent( null );
            impactEffects[i].ImpactSound = impactEffects[i].ImpactEffectInstance.GetComponent<AudioSource>();
            impactEffects[i].ImpactParticles = impactEffects[i].ImpactEffectInstance.GetComponentsInChildren<ParticleSystem>();
        }
        currentImpactEffect = 0;
        
        //Cache the emission rate for damage intervals
        emmissionRate = 1 / collisionParticles.emission.rateOverDistance.constant;
        //Initialize the Collision Events buffer
        int safeLength = collisionParticles.GetSafeCollisionEventSize();
        // The list starts empty, so it is recreated with the safe size as its capacity whenever
        // that size is positive.
        if( collisionEvents.Count < safeLength ) {
            collisionEvents = new List<ParticleCollisionEvent>( safeLength );
        }
    }

	void OnParticleCollision(GameObject go) {
        //Obtain the collision event data
        collisionParticles.GetCollisionEvents(go, collisionEvents);
        // Only the first collision event of this object is used for the impact position.
        collisionHitLoc = collisionEvents[0].intersection;
        //Apply the impact effects
        impactEffects[currentImpactEffect].ImpactEffectInstance.transform.position = collisionHitLoc;
        impactEffects[currentImpactEffect].ImpactEffectInstance.transform.LookAt( transform );
        for( int i = 0 ; i < impactEffects[currentImpactEffect].ImpactParticles.Length ; i++ ) {
            impactEffects[currentImpactEffect].ImpactParticles[i].Play();
        }
        impactEffects[currentImpactEffect].ImpactSound.clip = ImpactAudioClips[UnityEngine.Random.Range(0,ImpactAudioClips.Length)];
        impactEffects[currentImpactEffect].ImpactSound.pitch = UnityEngine.Random.Range(0.9f,1.1f);
        impactEffects[currentImpactEffect].ImpactSound.Play();
        // Advances the ring index and wraps from 3 back to 0.
        currentImpactEffect = (currentImpactEffect+1 < impactEffects.Length) ? currentImpactEffect+1 : 0;

        //Cache a reference to the creature Health
        collisionHealth = go.GetComponentInParent<Health>();
        if (collisionHealth != null)
            damageStartTime = Time.time;
	}
	
    void Update() {
        //Apply damage
        if ( (collisionHealth == null) || Time.time - damageStartTime > emmissionRate )
            return;
        // Scaling by deltaTime makes damage a per-second rate.
        collisionHealth.Damage( damage * Time.deltaTime );
    }
}


public partial class CameraShake : MonoBehaviour
{
    public float Duration;
    public float Intensity;
    public int Vibrato;
    public float Randomness;
    private Tween shake;
    private float prevIntensity;

    void OnEnable()
    {
        EventManager.OnGunsFired += EventManager_OnGunsFired;
    }

    void OnDisable()
    {
        EventManager.OnGunsFired -= EventManager_OnGunsFired;
    }

    void EventManager_OnGunsFired(float intensity)
    {
        // shake is never cleared, so every call after the first adds half the previous intensity,
        // even if that tween has ended. Repeated shots of 1 give 1, then 1.5, then 1.75.
        if (shake != null)
        {
            intensity += prevIntensity / 2f;
            shake.Kill(false);
            // The old tween is killed without completing and the camera is snapped to a zero local
            // position, so the new shake starts from rest.
            transform.localPosition = Vector3.zero;
        }

        shake = transform.DOShakePosition(Duration,intensity * Intensity, Vibrato, Randomness);
        prevIntensity = intensity;
    }
}


public partial class CameraZoom : MonoBehaviour
{
    public enum ZoomType
    {
        MoveCamera,
        FieldOfView,
        Hybrid
    }

    public ZoomType zoomtype;
    /// <summary>
    /// Per-level settings. Init inserts an unzoomed entry at index 0, so inspector entries become
    /// zoom levels 1 and up.
    /// </summary>
    public List<float> ZoomValue;
    public List<float> HeightValue;
    public List<float> FOVValue;
    public List<Vector2> YawValue;
    public float rotationOffset;
    public float xSensitivity;
    public float ySensitivity;
    public bool useScope;
    public GameObject scope;
    public GameObject VisionBlock;
    private bool init;
    private GameCamera gameCamera;
    private float defaultRotation;
    private float defaultHeight;
    private float oldXSensitivity;
    private float oldYSensitivity;
    private int zoomLv;
    private bool unzoomed;

    private void Awake()
    {
        Init();
    }

    /// <summary>
    /// The init flag makes the index 0 insertions happen only once, whichever of Awake, Reset or
    /// Zoom calls first. It needs Camera.main to have a GameCamera on itself or a parent.
    /// </summary>
    private void Init()
    {
        if (init)
            return;

        gameCamera = Camera.main.transform.GetComponentInParent<GameCamera>();
        if (gameCamera == null) gameCamera = Camera.main.transform.GetComponent<GameCamera>();


        defaultRotation = gameCamera.transform.localRotation.x;
        defaultHeight = gameCamera.transform.localPosition.x;

        DisableScope();

        oldYSensitivity = gameCamera.VerticalSpeed;
        oldXSensitivity = gameCamera.HoriontalSpeed;

        // Level 0 gets zoom distance 0, height 5, the camera's minimum FOV and its yaw limits at
        // start-up.
        ZoomValue.Insert(0, 0);
        HeightValue.Insert(0, 5);
        FOVValue.Insert(0, gameCamera.minimumFOV);
        YawValue.Insert(0, new Vector2(gameCamera.MinYawAngle, gameCamera.MaxYawAngle));

        Zoom(0);

        init = true;
    }

    private void Reset()
    {
        Init();
    }

    public void ResetZoom()
    {
        Zoom(0);
    }

    public void Zoom()
    {
        Init();

        // The level count comes from ZoomValue for MoveCamera and from FOVValue otherwise; Hybrid
        // also indexes the other list, so both need that many entries. With two inspector FOV
        // values there are three levels, cycling 0, 1, 2, 0.
        int lastIndex = zoomtype == ZoomType.MoveCamera ? ZoomValue.Count-1 : FOVValue.Count-1;

        if (zoomLv < lastIndex)
            zoomLv++;
        else
            zoomLv = 0;

        Zoom(zoomLv);
    }

    /// <summary>
    /// _lv must be a valid index into every list the chosen zoom type reads.
    /// </summary>
    protected void Zoom(int _lv)
    {

        gameCamera.targetting.zoomType = zoomtype;

        switch (zoomtype)
        {
            case ZoomType.MoveCamera:
                ZoomCameraType(_lv);
                break;
            case ZoomType.FieldOfView:
                ZoomFoVType(_lv);
                // The rotation offset changes only when crossing between level 0 and a zoomed
                // level. Entering zoom subtracts it on x, leaving adds it back, and moving from 1
                // to 2 changes nothing. Because unzoomed starts false, the Zoom(0) from Init adds
                // it once.
                if ((_lv == 0) != unzoomed) gameCamera.CurrentMovementRotation += _lv != 0 ? new Vector3(-rotationOffset, 0, 0) : new Vector3(rotationOffset,0, 0);
                unzoomed = _lv == 0;
                break;
            case ZoomType.Hybrid:
                ZoomCameraType(_lv);
                ZoomFoVType(_lv);
                break;
        }

        // Level 0 restores the sensitivities cached in Init; any other level uses the inspector
        // values.
        if (_lv == 0)
        {
            gameCamera.VerticalSpeed = oldYSensitivity;
            gameCamera.HoriontalSpeed = oldXSensitivity;
        }
        else
        {
            gameCamera.VerticalSpeed = ySensitivity;
            gameCamera.HoriontalSpeed = xSensitivity;       
        }

        // Scope objects are touched only when useScope is set.
        if (useScope && _lv == 0) DisableScope(); else if (useScope) EnableScope();
    }

    private void ZoomCameraType(int _lv)
    {
        gameCamera.ZoomDistance = ZoomValue[_lv];
        // Distance changes at once, while height tweens over 0.3 seconds from its current value.
        DOVirtual.Float(gameCamera.height, HeightValue[_lv], 0.3f, f => gameCamera.height = f);
    }

    private void ZoomFoVType(int _lv)
    {
        // FOV tweens over 0.3 seconds, while the yaw limits change immediately.
        DOVirtual.Float(gameCamera.FieldOfView, FOVValue[_lv], 0.3f, f => gameCamera.FieldOfView = f);
        gameCamera.MinYawAngle = YawValue[_lv].x;
        gameCamera.MaxYawAngle = YawValue[_lv].y;
    }

    private void EnableScope()
    {
        if(scope != null)scope.SetActive(true);
        if(VisionBlock != null)VisionBlock.SetActive(true); 
    }

    private void DisableScope()
    {

        if (scope != null) scope.SetActive(false);
    }

    private void OnEnable()
    {
        EventManager.OnZoomInput += Zoom;

        // Mission end events apply level 0 through ResetZoom without changing zoomLv, so the next
        // zoom input continues counting from the stored level.
        MissionEvents.OnMissionComplete += ResetZoom;
        MissionEvents.OnMissionFail += ResetZoom;
        MissionEvents.OnExternalFailMission += ResetZoom;
        MissionEvents.OnExternalCompleteMission += ResetZoom;
        MissionEvents.OnSkipMission += ResetZoom;
    }

    private void OnDisable()
    {
        EventManager.OnZoomInput -= Zoom;

        MissionEvents.OnMissionComplete -= ResetZoom;
        MissionEvents.OnMissionFail -= ResetZoom;
        MissionEvents.OnExternalFailMission -= ResetZoom;
        MissionEvents.OnExternalCompleteMission -= ResetZoom;
        MissionEvents.OnSkipMission -= ResetZoom;
    }
}
