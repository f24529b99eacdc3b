/*
 * Daily reward controller: checks whether a reward is due, resets, and refreshes the view.
 */
namespace WelbeVel.GamerServices.DailyReward.Controller
{
    public interface IDailyRewardController
    {
        void CheckForReward();
        void Reset();
        void UpdateView();
    }
}
