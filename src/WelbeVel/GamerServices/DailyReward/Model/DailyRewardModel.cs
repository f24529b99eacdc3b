/*
 * Holds the daily reward state that the controller reads and writes, plus per-day claimed flags.
 * The flags are kept as an XML-serialized bool array under the claimedRewards key in
 * SecurePlayerPrefs. ClaimReward marks a day, saves the whole array and raises the static
 * OnRewardClaimed, which reloads the array through UpdateRewards once Init has subscribed it.
 * MaxDays should be set before loading or claiming, since it sizes a missing or mismatched array.
 */
using System;
using ScriptableObject_.DailyReward;
using UnityEngine;
using WelbeVel.Serialize;

namespace WelbeVel.GamerServices.DailyReward.Model
{
    [Serializable]
    public class DailyRewardModel : IDailyRewardModel
    {
        //Neede to load the current day from memory.
        private int currentDay = 0;

        //The maximum amountof days to get from the dialog.
        private int maxDays = 0;

        //The day we want to reset the progress after in an absence
        private bool resetAfterAbsence;

        //Reset after the maximum days
        private bool resetAfterMaxDays;

        //The time the reward was checked.
        private DateTime secureTime;

        //Last time we rewarded the player.
        private DateTime lastRewardedTime;

        //Rewards are claimed
        private bool[] claimedRewards;

        //Action claiming the reward
        public static Action OnRewardClaimed;

        #region Initialitation

        public void Init()
        {
            OnRewardClaimed += UpdateRewards;
            LoadData();
        }

        private void OnDisable()
        {
            OnRewardClaimed -= UpdateRewards;
        }

        protected void UpdateRewards()
        {
            // Absent or unreadable data deserializes to null and falls back to an all-false array
            // of MaxDays length.
            claimedRewards = SecurePlayerPrefs.GetString("claimedRewards", string.Empty).XmlDeserializeFromString<bool[]>() ?? new bool[maxDays];
        }

        public void LoadData()
        {
            UpdateRewards();

            // Raising the event runs UpdateRewards a second time through the Init subscription,
            // and also reaches any other listeners.
            if (OnRewardClaimed != null)
                OnRewardClaimed();
        }
        #endregion

        #region IDailyRewardModel implementation

        public int CurrentDay { get { return currentDay; } set { currentDay = value; } }
        public int MaxDays { get { return maxDays; } set { maxDays = value; } }
        public DateTime SecureTime { get { return secureTime; } set { secureTime = value; } }
        public DateTime LastRewardedTime { get { return lastRewardedTime; } set { lastRewardedTime = value; } }
        public bool ResetAfterAbscence { get { return resetAfterAbsence; } set { resetAfterAbsence = value; } }
        public bool ResetAfterMaxDays { get { return resetAfterMaxDays; } set { resetAfterMaxDays = value; } }

        #endregion

        #region Public Functions

        public void Reset()
        {
            // Also clears the claimed flags. MaxDays and both reset flags are kept.
            currentDay = 0;
            lastRewardedTime = DateTime.MinValue;
            claimedRewards = new bool[maxDays];
            SecurePlayerPrefs.SetString("claimedRewards", claimedRewards.XmlSerializeToString());
        }

        public virtual void ClaimReward(int index)
        {
            if (claimedRewards == null)
                claimedRewards = new bool[maxDays];

            // Example with MaxDays 3 and a stored array of 5: the array shrinks to 3, so index 4
            // is then ignored, while index 1 is set and saved.
            if (claimedRewards.Length != maxDays)
            {
                Array.Resize(ref claimedRewards, maxDays);
            }


            if (index < claimedRewards.Length)
                claimedRewards[index] = true;
            
            SecurePlayerPrefs.SetString("claimedRewards", claimedRewards.XmlSerializeToString());

            if (OnRewardClaimed != null)
                OnRewardClaimed();
        }

        public virtual bool RewardClaimed(int index)
        {
            if (claimedRewards == null)
                return false;
            
            // Unlike ClaimReward, there is no bounds check, so an index past the array length
            // throws.
            return claimedRewards[index];
        }

        #endregion
    }
}
