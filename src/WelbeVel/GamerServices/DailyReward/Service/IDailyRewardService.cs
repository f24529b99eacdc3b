/*
 * Loads and saves the streak day and the last reward time through its ILoadSave, and reports a
 * secure time and whether the internet can be reached.
 */
using System;
using WelbeVel.Utility;

namespace WelbeVel.GamerServices.DailyReward.Service
{
    public interface IDailyRewardService
    {
        ILoadSave LoadSave { get; set; }

        int LoadCurrentDay();
        DateTime LoadLastRewardedDay();
        void SaveCurrentDay(int day);
        void SaveLastRewardedDay(DateTime time);
        DateTime GetSecureTime();
        bool CheckInternetConnectivity();
    }
}
