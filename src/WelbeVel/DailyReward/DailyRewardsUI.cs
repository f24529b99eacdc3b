/*
 * Runs the daily rewards window. It keeps a saved batch of MaxDays + 1 generated rewards, unlocks
 * one more each time a day has passed, and shows each reward on its own button. CheckRewardsState
 * loads and updates the saved state; it is called from DailyRewardInitialize and from UpdateUI
 * whenever the window is enabled or a claim finishes. A click claims an unlocked reward through
 * DailyRewardsData. That button is left out of refreshes until its callback returns, after which
 * the window refreshes, saves and may close. When every reward in a batch is collected, the next
 * batch is generated and the day offset advances.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.Serialization;
using WelbeVel.TimeTools;
using WelbeVel.Serialize;
using WelbeVel.UI;
using WelbeVel.Analytics ;

namespace WelbeVel.DailyReward
{
    /// <summary>
    /// Daily Rewards Window
    /// </summary>
    public partial class DailyRewardsUI : MonoBehaviour
    {
        #region Inspector
        #region RewardsSaveData
        [Serializable]
        [DataContract]
        public partial class RewardsSaveData
        {
            /// <summary>
            /// The current batch, index-aligned with the buttons. It stays null until
            /// CheckRewardsState first generates it.
            /// </summary>
            public GeneratedRewardSaveData[] GenerateRewards;
            /// <summary>
            /// Day offset of the batch's first entry. It advances by MaxDays + 1 per finished
            /// batch, for example 0, 7, 14 with MaxDays 6.
            /// </summary>
            public int Day;
            /// <summary>
            /// UTC ticks after which the next locked reward may unlock. It is 0 on a fresh save, so
            /// the first check unlocks at once.
            /// </summary>
            public long LastUnlockTime;

            public RewardsSaveData() { }
        }
        #endregion
        public DailyRewardsData DailyRewardsData;
        public string DailyRewardMenuName;
        public int MaxDays;
        public bool CloseWindowAfterClaim;
        public DailyRewardCollectButton CollectButtonPrefab;
        public DailyRewardCollectButton FinalCollectButton;
        public Transform SpawnParent;
        public ScrollRect ScrollRect;
        public Text DaysCountDown;
        public GameObject DaysCountDownObject;
        public string DaysToGoLocalization;
        public string DayToGoLocalization;

        private RewardsSaveData _saveData;
        private DailyRewardCollectButton[] _collectButtons;
        /// <summary>
        /// Index of the button whose claim callback is still pending, or -1. UpdateUI skips that
        /// button so its state is not overwritten mid-animation.
        /// </summary>
        private int _effectWaitButton = -1;
        /// <summary>
        /// Set when the state changes; Save runs at the end of the next CheckRewardsState.
        /// </summary>
        private bool _needsASave;
        /// <summary>
        /// Makes the next UpdateUI play the glow on every button after a new batch; UpdateUI then
        /// clears it.
        /// </summary>
        private bool _showNewRewardsFx;
        private Tween _closeWindow;
        #endregion
        #region Code
        #region Init
        protected void Awake()
        {
            // Buttons are created before the label pass so that the instantiated buttons' texts
            // are included.
            CreateButtons();
            LocalizeClaimTexts();
        }

        private void Start()
        {
            LocalizeClaimTexts();
        }

        /// <summary>
        /// Scans all child RectTransforms by GameObject name and swaps the English claim and
        /// claimed labels for fixed replacement strings. Texts already replaced no longer match, so
        /// the second call from Start only catches labels still in English.
        /// </summary>
        private void LocalizeClaimTexts()
        {
            var rectTransforms = this.gameObject.GetComponentsInChildren<RectTransform>();
            for(int i = 0 ; i < rectTransforms.Length ; i++)
            {
                if(rectTransforms[i].gameObject.name == "ClameButton")
                {
                    var texts = rectTransforms[i].transform.GetComponentsInChildren<Text>();
                    foreach(var text in texts)
                    {
                        Debug.Log("登入 "+text.text);
                        if(text.text == "CLAIM") text.text = "领取";
                    }
                }
                else if(rectTransforms[i].gameObject.name == "Clamed_Text" && rectTransforms[i].transform.GetComponent<Text>().text == "CLAIMED")
                    rectTransforms[i].transform.GetComponent<Text>().text = "已领取";
            }
        }

        #endregion

        protected void OnEnable()
        {
            UpdateUI(true);
        }

        protected void OnDisable()
        {
            if (_closeWindow != null)
                _closeWindow.Kill();
        }

        #region Rewards

        /// <summary>
        /// 傳回是否有奖励尚未收取，並解鎖下一個奖励
        /// </summary>
        /// <returns></returns>
        public bool CheckRewardsState()
        {
            // Loads lazily, so whichever caller comes first, DailyRewardInitialize or UpdateUI,
            // reads the saved state.
            if (_saveData == null)
                Load();

            //若還沒有產生出來，要產生
            if (_saveData.GenerateRewards == null)
                _saveData.GenerateRewards = DailyRewardsData.GenerateRewards(_saveData.Day, MaxDays + 1);

            //全部都是balanced
            var allBalanced = true;

            //有沒有已解鎖
            var haveUnlocked = false;

            //是否要解鎖下一個
            var nextUnLock = _saveData.LastUnlockTime < ProtectedTime.GetUTCTime().Ticks ? true : false;
            // nextUnLock is true once the current time passes LastUnlockTime. canUnlock is used up
            // by the first Locked entry, so at most one reward unlocks per check.
            var canUnlock = nextUnLock;

            //檢查前面的奖励是否有被balanced和是否要解銷下一個奖励
            for (var i = 0; i < _saveData.GenerateRewards.Length; i++)
            {
                //檢查是否要balance
                if (_saveData.GenerateRewards[i].State != RewardState.Collected)
                    allBalanced = false;

                //是否要解銷
                if (canUnlock && _saveData.GenerateRewards[i].State == RewardState.Locked)
                {
                    canUnlock = false;
                    _saveData.GenerateRewards[i].State = RewardState.UnLocked;
                }

                //尚有奖励未收取
                if (_saveData.GenerateRewards[i].State == RewardState.UnLocked)
                    haveUnlocked = true;
            }

            //全部都balanced了
            if (allBalanced)
            {

                // Replaces a finished batch with the next MaxDays + 1 records, starting right
                // after it. nextUnLock is forced so the one-day timer restarts from now.
                _saveData.GenerateRewards = DailyRewardsData.GenerateRewards(_saveData.Day + MaxDays + 1, MaxDays + 1);
                _saveData.Day += MaxDays + 1;

                nextUnLock = true;
                _needsASave = true;
                _showNewRewardsFx = true;

                //檢查新奖励是否有已解鎖的
                for (var i = 0; i < _saveData.GenerateRewards.Length; i++)
                {
                    // canUnlock can only be true here if the time had passed, because a fully
                    // collected batch has no Locked entry to use it up. For example, collecting
                    // the last reward and refreshing before the timer expires leaves the new batch
                    // fully locked and pushes the next unlock a full day from that refresh.
                    if (canUnlock && _saveData.GenerateRewards[i].State == RewardState.Locked)
                    {
                        _saveData.GenerateRewards[i].State = RewardState.UnLocked;
                        haveUnlocked = true;
                        break;
                    }
                }
            }


            if (nextUnLock)
            {
                // Each unlock or batch rollover sets the next unlock one day after now, not one
                // day after the previous unlock time.
                _saveData.LastUnlockTime = ProtectedTime.GetUTCTime().AddDays(1).Ticks;
                _needsASave = true;
            }

            if (_needsASave)
                Save();

            // True when any entry is UnLocked and still unclaimed; DailyRewardInitialize uses this
            // to decide whether to open the menu.
            return haveUnlocked;
        }
        /// <summary>
        /// 設定 還有幾日能集滿獎勵（Next page Text 指大奖的Text）
        /// </summary>
        /// <param name="index"></param>
        protected void SetDaysCountDown(int index)
        {
            if (DaysCountDown != null)
                DaysCountDown.text = $"{index} {I2.Loc.ScriptLocalization.Get(index >= 1? DaysToGoLocalization : DayToGoLocalization)}";

            if (DaysCountDownObject != null)
                DaysCountDownObject.SetActive(index > 0);
        }
        #endregion

        #region Buttons
        /// <summary>
        /// 初始化創建獎励按鈕
        /// </summary>
        protected virtual void CreateButtons()
        {
            // One slot more than MaxDays: the last slot holds the pre-placed FinalCollectButton,
            // matching the MaxDays + 1 rewards per batch.
            _collectButtons = new DailyRewardCollectButton[MaxDays + 1];
            for (var i = 0; i < MaxDays; i++)
            {
                _collectButtons[i] = Instantiate(CollectButtonPrefab, new Vector3(0, 0, 0),  Quaternion.identity, SpawnParent);
                _collectButtons[i].gameObject.transform.localScale = new Vector3(1, 1, 1);
                RectTransform buttonRect = _collectButtons[i].GetComponent<RectTransform>();
                // Keeps the button's local x and y but sets z to 0 after instantiating it under
                // SpawnParent.
                _collectButtons[i].GetComponent<RectTransform>().localPosition = new  Vector3( buttonRect.localPosition.x,buttonRect.localPosition.y,0);
                SetupButton(i);
            }

            _collectButtons[MaxDays] = FinalCollectButton;
            SetupButton(MaxDays);
        }
        /// <summary>
        /// 設定獎励按鈕
        /// </summary>
        /// <param name="index"></param>
        protected void SetupButton(int index)
        {
            _collectButtons[index].ButtonIndex = index;
            // Copies the index into a local so each click handler keeps its own button's index.
            var buttonIndex = index;
            _collectButtons[index].OnClick += () =>
            {
                OnCollectButtonClick(buttonIndex);
            };
        }
        #endregion

        #region Update UI

        /// <summary>
        /// 更新這個Windows
        /// </summary>
        protected void UpdateUI(bool focusScrollRect = false)
        {
            // Runs the state check first so a batch rollover or new unlock appears in this
            // refresh.
            CheckRewardsState();

            //計算現有的
            var millisecondsDelay = 1;
            var dayCountDown = 0;

            for (var i = 0; i < _collectButtons.Length; i++)
            {
                if (_effectWaitButton == i)
                    continue;

                // If there are more buttons than records, the refresh ends here and the countdown
                // update and glow reset below do not run.
                if (i >= _saveData.GenerateRewards.Length)
                    return;

                var saveData = _saveData.GenerateRewards[i];

                var reward = DailyRewardsData.GetReward(saveData);

                var collectButton = _collectButtons[i];

                // Day labels are 1-based across the whole sequence; for example, Day 7 at index 2
                // shows day 10.
                collectButton.SetDay(_saveData.Day + i + 1);
                // The unlock delay grows by 0.8 for each uncollected reward before this one. For
                // example, Collected, UnLocked, Locked get 0.8, 0.8 and 1.6.
                collectButton.UnlockDelay = millisecondsDelay * 0.8f;
                collectButton.SetIcon(reward.GetIcon(saveData), reward.ImageScale);
                collectButton.SetItemAmountText(reward.GetItemAmount(saveData));
                collectButton.SetName(reward.GetName(saveData));
                collectButton.Setstate(saveData.State);

                if (_showNewRewardsFx)
                    collectButton.PlayGlowEffect();

                // Only the first UnLocked button is focused, and only when the caller passed true,
                // as OnEnable does.
                if (focusScrollRect && saveData.State == RewardState.UnLocked)
                {
                    FocusScrollRect(collectButton.transform as RectTransform);
                    focusScrollRect = false;
                }

                if (saveData.State != RewardState.Collected)
                    millisecondsDelay += 1;

                // Each Locked reward adds one day to the countdown.
                if (saveData.State == RewardState.Locked)
                    dayCountDown += 1;


            }

            SetDaysCountDown(dayCountDown);
            _showNewRewardsFx = false;
        }

        /// <summary>
        /// 讓在長長的奖励list中可以focus在右邊第一個item 裡
        /// </summary>
        /// <param name="item"></param>
        public void FocusScrollRect(RectTransform item)
        {
            if (ScrollRect == null || ScrollRect.content == null || item == null)
                return;

            // Waits 0.3 seconds for the layout to settle and forces a canvas update. It then sets
            // the normalized position to (1, 0), the horizontal end and vertical bottom of the
            // content.
            DOVirtual.DelayedCall(0.3f, () =>
            {
                Canvas.ForceUpdateCanvases();

                Vector2 viewportLocalPosition = ScrollRect.content.sizeDelta;
                Vector2 childLocalPosition = item.anchoredPosition;

                var clampChildLocalPosition = Mathf.Clamp01(childLocalPosition.x / Mathf.Abs(viewportLocalPosition.x));
                ScrollRect.normalizedPosition = new Vector2(1f, 0);

            });
        }
        #endregion



        #region Level
        public void Load()
        {
            // When deserialising gives null, a fresh RewardsSaveData with Day 0 and no batch is
            // used, and CheckRewardsState then fills it.
            _saveData = SerializeToString.JsonDeserializeFromString<RewardsSaveData>(SecurePlayerPrefs.GetString("DailyRewardsUI", string.Empty)) ?? new RewardsSaveData();
        }
        public void Save()
        {
            SecurePlayerPrefs.SetString("DailyRewardsUI", SerializeToString.JsonSerializeToString(_saveData));
            _needsASave = false;
        }
        #endregion

        /// <summary>
        /// 集獎励動作可能
        /// </summary>
        /// <param name="index"></param>
        protected void OnCollectButtonClick(int index)
        {
            var saveData = _saveData.GenerateRewards[index];
            var collectButton = _collectButtons[index];
            var reward = DailyRewardsData.GetReward(saveData);

            // Only UnLocked rewards respond; clicks on locked or collected buttons do nothing.
            if (saveData.State == RewardState.UnLocked)
            {
                _needsASave = true;
                _effectWaitButton = index;
                // The first icon's world position is the feedback start point. ClaimReward marks
                // the record collected right away. The callback later refreshes the UI, which
                // saves because _needsASave is set, and then tries to close the window.
                DailyRewardsData.ClaimReward(saveData, ((collectButton.Icons[0]).GetComponent<RectTransform>()).position, () =>
                {
                    _effectWaitButton = -1;
                    collectButton.Setstate(RewardState.Collected);

                    UpdateUI(false);
                    TryToCloseWindow();
                });

                //send analytics
                Debug.LogWarning("Disabled Firebase.analytics");
               // The event name combines the batch day offset and the reward's display name.
               AnalyticsManager.CreateEvent("DailyLogin_" + "Day_" +_saveData.Day +"_ItemName_"+ reward.GetName(saveData) ,"");
            }
        }

        /// <summary>
        /// 嘗試關閉這個Windows
        /// </summary>
        protected void TryToCloseWindow()
        {
            if (!CloseWindowAfterClaim)
                return;

            var allCollected = true;
            // Closing waits until no entry is UnLocked; Locked entries do not keep the window
            // open.
            for (var i = 0; i < _saveData.GenerateRewards.Length; i++)
            {
                if (_saveData.GenerateRewards[i].State == RewardState.UnLocked)
                    allCollected = false;
            }

            if (allCollected)
            {
                // Closes after 1.5 seconds of unscaled time. OnDisable kills this tween if the
                // window is disabled first.
                _closeWindow = DOVirtual.DelayedCall(1.5f, () => MenuManager.Instance.CloseMenu(DailyRewardMenuName)).SetUpdate(true);
            }
        }
        #endregion
    }
}
