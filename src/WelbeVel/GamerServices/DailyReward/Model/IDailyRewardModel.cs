/*
 * State of the login streak: the current and maximum day, the SecureTime and last reward times,
 * and flags for whether absence or reaching the last day resets it.
 */
using System;

namespace WelbeVel.GamerServices.DailyReward.Model
{
    public interface IDailyRewardModel
    {
        int CurrentDay { get; set; }
        int MaxDays { get; set; }
        DateTime SecureTime { get; set; }
        DateTime LastRewardedTime { get; set; }
        bool ResetAfterAbscence { get; set; }
        bool ResetAfterMaxDays { get; set; }

        void Reset();
        void ClaimReward(int index);
        bool RewardClaimed(int index);
    }
}
