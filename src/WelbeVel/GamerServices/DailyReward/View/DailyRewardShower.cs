/*
 * Activates the mediator's object in Awake so its own Awake builds the model, then hides it again
 * in Start. One second later it opens the reward menu, but only if at least a whole day has passed
 * since the last reward and some day is still unclaimed.
 */
using UnityEngine;
using WelbeVel.UI;

namespace WelbeVel.GamerServices.DailyReward.View
{
    public partial class DailyRewardShower : MonoBehaviour
    {
        public DailyRewardMediator DWM;
        public string RewardMenu;

        void Awake()
        {
            DWM.gameObject.SetActive(true);
            Invoke("AwakePanel", 1);
        }
        void Start()
        {
            DWM.gameObject.SetActive(false);
        }

        bool CheckDays()
        {
            for (int i = 0; i < DWM.model.MaxDays; i++)
            {
                if (!DWM.model.RewardClaimed(i))
                    return false;
            }

            return true;
        }
        void AwakePanel()
        {
            bool allClaimed = CheckDays();
            // TimeSpan.Days truncates, so a gap of 23 hours gives 0 and no menu opens.
            if ((DWM.model.SecureTime - DWM.model.LastRewardedTime).Days > 0 && !allClaimed)
                MenuManager.Instance.OpenMenu(RewardMenu, false, false);
        }
    }
}
