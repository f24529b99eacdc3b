/*
 * Keeps a persisted row of MaxSpawn generated rewards and their states, shown as collect buttons
 * separated by arrow objects. On enable and on each collected-gems update, MenuUpdate first
 * unlocks entries the gem count allows, regenerates the row once every entry is collected, saves,
 * and then refreshes every button. A click on an unlocked button claims its reward after a short
 * delay, and _effectWaitButton blocks that slot until the claim callback clears it and refreshes
 * the menu.
 */
using UnityEngine;
using WelbeVel.Serialize;
using DG.Tweening;

namespace WelbeVel.GemMine
{
    public partial class GemMineRewards : MonoBehaviour
    {
        [System.Serializable]
        public partial class GemMineRewardsSaveData
        {
            /// <summary>
            /// Null until the first MenuUpdate generates a row; the array stays parallel to
            /// _collectButtons by index.
            /// </summary>
            public GeneratedRewardSaveData[] GenerateRewards;

            public GemMineRewardsSaveData()
            {
            }
        }

        public GemMineRewardsData GemMineRewardsData;
        public int MaxSpawn;
        public GemMineCollectButton CollectButtonPrefab;
        public GameObject CollectArrows;
        public Transform SpawnParent;
        public string ProductId;
        public WelbeVel.UI.UIButton VideoAdButton;

        private GemMineRewardsSaveData _saveData;
        private GemMineCollectButton[] _collectButtons;
        private WelbeVel.IAP.Products.IAPProduct _product;
        /// <summary>
        /// Index of the button whose claim is in progress, or -1 when none is; SetButtons skips
        /// that button and OnCollectButtonClick ignores repeat clicks on it.
        /// </summary>
        private int _effectWaitButton = -1;
        /// <summary>
        /// Set when a fresh row is generated, so the next SetButtons flashes every button once and
        /// then clears the flag.
        /// </summary>
        private bool _showNewRewardsFx;

        public const string SaveDataPlayerPrefs = "GemMineRewards";

        /// <summary>
        /// Runs 2 * MaxSpawn - 1 passes, with even passes making buttons and odd passes making
        /// arrows. For MaxSpawn = 3 the order is button, arrow, button, arrow, button.
        /// </summary>
        protected virtual void CreateButtons()
        {
            _collectButtons = new GemMineCollectButton[MaxSpawn];

            int index = 0;
            for (int i = 0; i < MaxSpawn * 2 - 1; i ++)
            {
                if (i % 2 == 0)
                {
                    // A per-pass copy of the index; the handler captures this copy, not the
                    // changing index, so each button reports its own slot.
                    int buttonIndex = index;
                    _collectButtons[index] = Instantiate(CollectButtonPrefab, SpawnParent);
                    _collectButtons[index].ButtonIndex = index;
                    _collectButtons[index].OnClick += delegate
                    {
                        OnCollectButtonClick(buttonIndex);
                    };
                    index ++;
                }
                else
                    Instantiate(CollectArrows, SpawnParent);
            }
        }

        private void Awake()
        {
            Init();
        }

        protected void OnEnable()
        {
            GemMineCollectedGems.OnCollectedGemsUpdate += MenuUpdate;
            MenuUpdate();
        }

        protected void OnDisable()
        {
            GemMineCollectedGems.OnCollectedGemsUpdate -= MenuUpdate;
        }

        /// <summary>
        /// Load must come before any MenuUpdate, because CheckRewardsState reads _saveData.
        /// </summary>
        protected void Init()
        {
            Load();
            CreateButtons();
            _product = Singleton<WelbeVel.IAP.IAPManager>.Instance.GetProduct(ProductId);

            if (VideoAdButton != null)
                VideoAdButton.onClick.AddListener(OnVideoAdButtonClick);
        }

        /// <summary>
        /// The order matters: states are updated and saved before SetButtons reads them.
        /// </summary>
        protected void MenuUpdate()
        {
            CheckRewardsState();

            SetButtons();
        }

        protected void CheckRewardsState()
        {
            if (_saveData.GenerateRewards == null)
                _saveData.GenerateRewards = GemMineRewardsData.GenerateRewards(GemMineCollectedGems.CollectedRewards, MaxSpawn);

            // Starts true and turns false on the first uncollected entry, so it stays true only if
            // every entry is collected, which also holds for an empty array.
            bool showNewRewardsFx = true;
            for (int i = 0; i < _saveData.GenerateRewards.Length; i ++)
            {
                if (_saveData.GenerateRewards[i].State != RewardState.Collected)
                    showNewRewardsFx = false;

                // Only entries not yet collected are unlocked, so a collected entry never goes
                // back to unlocked.
                if (_saveData.GenerateRewards[i].State != RewardState.Collected && GemMineCollectedGems.CanUnlock(i))
                    _saveData.GenerateRewards[i].State = RewardState.UnLocked;
            }

            if (showNewRewardsFx)
            {
                _saveData.GenerateRewards = GemMineRewardsData.GenerateRewards(GemMineCollectedGems.CollectedRewards, MaxSpawn);
                _showNewRewardsFx = true;
                // Starting a new row also costs gems, by the amount GetRequiredGems returns for
                // index 3.
                GemMineCollectedGems.SubtractCollectedGem(GemMineCollectedGems.GetRequiredGems(3));
            }

            Save();
        }

        protected void SetButtons()
        {
            // Counts uncollected slots already passed to stagger unlock delays. For the states
            // collected, unlocked, locked, the delays are 0, 0 and 0.8 seconds.
            int unlockIndex = 0;
            for (int i = 0; i < _collectButtons.Length; i ++)
            {
                // The button with a claim in progress keeps its current look and does not add to
                // the delay count.
                if (_effectWaitButton == i)
                {
                    continue;
                }

                GeneratedRewardSaveData rewardData = _saveData.GenerateRewards[i];
                GemMineRewardBase reward = GemMineRewardsData.GetReward(rewardData);
                GemMineCollectButton collectButton = _collectButtons[i];
                collectButton.UnlockDelay = unlockIndex * 0.8f;
                collectButton.SetGemAmount(GemMineCollectedGems.GetRequiredGems(i));
                collectButton.SetGoldAmount(rewardData.GoldAmount);
                collectButton.SetIcon(reward.Icon);
                collectButton.SetItemAmountText(reward.GetItemAmount(rewardData));
                collectButton.SetName(reward.GetName(rewardData));
                collectButton.Setstate(rewardData.State);

                if (_showNewRewardsFx)
                    collectButton.PlayGlowEffect();

                if (rewardData.State != RewardState.Collected)
                    unlockIndex ++;
            }

            _showNewRewardsFx = false;
        }

        protected void Load()
        {
            // An empty or unreadable stored value that deserializes to null falls back to fresh
            // save data with no rewards, which CheckRewardsState then fills.
            _saveData = SerializeToString.XmlDeserializeFromString<GemMineRewardsSaveData>(SecurePlayerPrefs.GetString(SaveDataPlayerPrefs, string.Empty)) ?? new GemMineRewardsSaveData();
        }

        protected void Save()
        {
            SecurePlayerPrefs.SetString(SaveDataPlayerPrefs, SerializeToString.XmlSerializeToString(_saveData));
        }

        protected void OnCollectButtonClick(int index)
        {
            GeneratedRewardSaveData rewardSaveData = _saveData.GenerateRewards[index];
            GemMineCollectButton collectButton = _collectButtons[index];
            // The reward is claimed on unscaled time after 0.6 seconds, but _effectWaitButton is
            // set right away, so clicks on this slot during the wait are ignored.
            if (rewardSaveData.State == RewardState.UnLocked && _effectWaitButton != index)
            {
                DOVirtual.DelayedCall(0.6f, delegate
                    {
                        GemMineRewardsData.ClaimReward(rewardSaveData, collectButton.transform.position, delegate
                        {
                            _effectWaitButton = -1;
                            MenuUpdate();
                        });
                    }
                ).SetUpdate(true);

                _effectWaitButton = index;
                // Counted as soon as the click is accepted, before the delayed claim runs.
                GemMineCollectedGems.AddCollectedReward(1);
            }
        }

        protected void OnVideoAdButtonClick()
        {
        }

        /// <summary>
        /// A free card: unlocks the first locked reward without its gems.
        /// </summary>
        public void UnlockNextReward()
        {
            // Array.Find returns the first locked entry in row order; with none locked, only the
            // menu refresh happens, and MenuUpdate also saves the change.
            GeneratedRewardSaveData locked = System.Array.Find(_saveData.GenerateRewards, a => a.State == RewardState.Locked);
            if (locked != null)
                locked.State = RewardState.UnLocked;

            MenuUpdate();
        }
    }
}
