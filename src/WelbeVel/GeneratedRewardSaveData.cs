using System;

namespace WelbeVel
{
    /// <summary>
    /// One generated daily or gem-mine reward as saved: the reward's id, its amounts, its sort priority and its state.
    /// </summary>
    [Serializable]
    public class GeneratedRewardSaveData
    {
        public string id;
        public int ItemAmount;
        public int GoldAmount;
        public int RewardPriority;
        public RewardState State;
    }
}
