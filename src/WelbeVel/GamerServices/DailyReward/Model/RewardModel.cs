/*
 * Serializable description of one reward: display name, amount, ship name and RewardType.
 */
using System;
using ScriptableObject_.DailyReward;
using UnityEngine;

namespace ScriptableObject_.DailyReward
{
}

namespace WelbeVel.GamerServices.DailyReward.Model
{
    [Serializable]
    public class RewardModel
    {
        public string Name;

        public int Amount;
        
        public string ShipName;

        public RewardType RewardType;
    }
}
