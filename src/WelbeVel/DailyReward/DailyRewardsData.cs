/*
 * Stores the fixed per-day rewards and a pool of random rewards. It builds a batch of generated
 * reward records for the UI and resolves a saved record back to its reward asset by id when the
 * reward is claimed.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

namespace WelbeVel.DailyReward
{

    [Serializable]
    [CreateAssetMenu(fileName = "Daily Rewards Data", menuName = "WelbeVel/Daily Rewards Data")]
    public partial class DailyRewardsData : ScriptableObject
    {
        public List<RewardBase> Days;
        public List<RewardBase> RandomRewards;

        #region Rewards
        /// <summary>
        /// 傳回一列完整的獎励
        /// </summary>
        /// <param name="day"></param>
        /// <param name="total"></param>
        public virtual GeneratedRewardSaveData[] GenerateRewards(int day, int total)
        {
            //整理每天的獎励(列表)
            var rewardsList = new List<GeneratedRewardSaveData>();

            // i carries into the day loop. Fixed entries come from Days starting at index day and
            // stop at total entries or at the end of Days.
            var i = day;

            //每日獎励
            for (; i < Mathf.Min(day + total, Days.Count); i++)
            {
                // Days whose CanGenerateRewards is false are skipped. The random loop below fills
                // their place because it counts from rewardsList.Count.
                if (Days[i].CanGenerateRewards())
                    rewardsList.Add(Days[i].GenerateRewards());
            }

            //定時獎励
            var randomRewardsList = new List<GeneratedRewardSaveData>();
            // Tops the batch up to total. For example, Days.Count 7, day 5 and total 8 give
            // entries for days 5 and 6 plus six random ones; a day at or past Days.Count gives
            // only random entries.
            for (var j = rewardsList.Count; j < total; j++)
            {
                //int = random 0~ RandomRewards的獎励項目
                var randomIndex = Mathf.Min(UnityEngine.Random.Range(0, RandomRewards.Count), RandomRewards.Count - 1);
                randomRewardsList.Add(RandomRewards[randomIndex].GenerateRewards());
            }

            //排列定時獎励（RewardPriority）後再加到rewardsList
            randomRewardsList = randomRewardsList.OrderBy(x => x.RewardPriority).ToList();
            rewardsList.AddRange(randomRewardsList);

            //array
            return rewardsList.ToArray();
        }

        public virtual RewardBase GetReward(GeneratedRewardSaveData saveData)
        {
            return saveData != null ? GetReward(saveData.id) : null;
        }

        /// <summary>
        /// 依照"id"來取得RewardBase物件
        /// </summary>
        /// <param name="id"></param>
        public virtual RewardBase GetReward(string id)
        {
            // Days is searched before RandomRewards and the first match wins, so ids must differ
            // across both lists. Returns null when nothing matches.
            var reward = Days.Find(a => a.id == id);
            if (reward == null)
                reward = RandomRewards.Find(a => a.id == id);

            return reward;
        }

        /// <summary>
        /// 獎励（沒被領過）
        /// </summary>
        /// <param name="data"></param>
        /// <param name="UIWorldPos"></param>
        /// <param name="callBack"></param>
        public virtual void ClaimReward(GeneratedRewardSaveData data, Vector3 UIWorldPos, Action callBack)
        {
            // Records already collected are ignored, so a second claim does nothing.
            if (data.State != RewardState.Collected)
            {
                var reward = GetReward(data);
                if (reward != null)
                    reward.ClaimReward(data, UIWorldPos, callBack);

                // The record is marked collected immediately, before the reward's callback runs
                // and even when no reward matched its id.
                data.State = RewardState.Collected;
            }
        }
        #endregion

    }
}
