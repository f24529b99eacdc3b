/*
 * The streak window's view: it takes the rewards, shows what is available, refreshes itself and
 * raises ClaimReward with an int.
 */
using System;
using WelbeVel.GamerServices.DailyReward.Model;

namespace WelbeVel.GamerServices.DailyReward.View
{
    public interface IDailyRewardView
    {
        IDailyRewardModel Model { get; set; }

        event Action<int> ClaimReward;

        void SetRewards(RewardModel[] rewards);
        void ShowAvailable();
        void UpdateView();
    }
}
