/*
 * Asset that holds the fixed day-by-day rewards and a pool of random rewards. It builds a row of
 * generated rewards, looks reward definitions up by id, and hands claims to the matching
 * definition.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace WelbeVel.GemMine
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "GemMine Rewards", menuName = "WelbeVel/GemMine Rewards", order = 1)]
    public partial class GemMineRewardsData : ScriptableObject
    {
        public List<GemMineRewardBase> Days;
        public List<GemMineRewardBase> RandomRewards;

        /// <summary>
        /// Takes entries from Days starting at index day, for up to total entries or until Days
        /// ends, skipping any that cannot generate, then fills the rest with random picks. For
        /// example, with 5 Days, day 3 and total 3, it tries Days 3 and 4 and adds at least one
        /// random reward.
        /// </summary>
        public virtual GeneratedRewardSaveData[] GenerateRewards(int day, int total)
        {
            List<GeneratedRewardSaveData> listGenerateRewards = new List<GeneratedRewardSaveData>();
            int i = 0;
            for (i = day; i < Mathf.Min(day + total, Days.Count); i++)
                if (Days[i].CanGenerateRewards())
                    listGenerateRewards.Add(Days[i].GenerateRewards());

            List<GeneratedRewardSaveData> rdRewards = new List<GeneratedRewardSaveData>();
            for (int j = listGenerateRewards.Count; j < total; j ++)
            {
                // Random.Range with int bounds excludes the maximum, so the index lands in 0 to
                // RandomRewards.Count - 1.
                int index = Mathf.Min(Random.Range(0, (RandomRewards.Count)), (RandomRewards.Count - 1));
                rdRewards.Add(RandomRewards[index].GenerateRewards());
            }

            // Only the random part is sorted, in ascending RewardPriority, and it always comes
            // after the day rewards.
            rdRewards = rdRewards.OrderBy(x => x.RewardPriority).ToList();
            listGenerateRewards.AddRange(rdRewards);
            return listGenerateRewards.ToArray();
        }

        public virtual GemMineRewardBase GetReward(GeneratedRewardSaveData saveData)
        {
            if(saveData != null)
                return GetReward(saveData.id);
            return null;
        }

        /// <summary>
        /// Days is searched before RandomRewards, so an id found in both lists resolves to the day
        /// reward; the result is null if neither list has the id.
        /// </summary>
        public virtual GemMineRewardBase GetReward(string id)
        {
            GemMineRewardBase reward = Days.Find(a => a.id == id);

            if (reward == null)
                reward = RandomRewards.Find(a => a.id == id);

            return reward;
        }

        /// <summary>
        /// Entries that are already collected are ignored. Otherwise the entry is marked collected
        /// right after the claim is handed to the reward definition, even if no definition matches
        /// its id.
        /// </summary>
        public virtual void ClaimReward(GeneratedRewardSaveData data, Vector3 UIWorldPos, System.Action callBack)
        {
            if (data.State != RewardState.Collected)
            {
                GemMineRewardBase reward = GetReward(data);
                if (reward != null)
                    reward.ClaimReward(data, UIWorldPos, callBack.Invoke);
                data.State = RewardState.Collected;
            }
        }
    }
}
