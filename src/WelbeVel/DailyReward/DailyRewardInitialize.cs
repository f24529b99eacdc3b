/*
 * Opens the daily rewards menu at most once per session when a reward is waiting. Awake finds the
 * DailyRewardsUI and has it refresh the reward state. If any reward is unlocked, it schedules the
 * menu to open one second later.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.Advertisement;
using WelbeVel.UI;

namespace WelbeVel.DailyReward
{
    public partial class DailyRewardInitialize : MonoBehaviour
    {
        public DailyRewardsUI DailyRewardsUI;

        /// <summary>
        /// Static, so the flag is shared by every instance and persists across scene loads until
        /// Reset clears it.
        /// </summary>
        private static bool _showOnlyOnes;
        private Tween _openMenuDelay;

        #region Init
        public virtual void Reset()
        {
            // Cancels a pending open before closing the menu, so the menu cannot reopen
            // afterwards.
            if (_openMenuDelay != null)
                _openMenuDelay.Kill();

            _showOnlyOnes = false;

            MenuManager.Instance.CloseMenu(DailyRewardsUI.DailyRewardMenuName);
        }

        protected virtual void Awake()
        {
            if (DailyRewardsUI == null)
                DailyRewardsUI = FindObjectOfType<DailyRewardsUI>();

            if (DailyRewardsUI == null)
                return;

            if (!_showOnlyOnes && DailyRewardsUI.CheckRewardsState())
            {
                _showOnlyOnes = true;

                // SetUpdate(true) runs the delay on unscaled time, so a zero timescale does not
                // hold it back. The tween is kept so Reset can cancel it.
                _openMenuDelay = DOVirtual.DelayedCall(1f, () =>
                {
                    if (MenuManager.Instance != null)
                        MenuManager.Instance.OpenMenu(DailyRewardsUI.DailyRewardMenuName, true, false);
                }).SetUpdate(true);
            }

        }

        #endregion
    }
}
