/*
 * Builds the daily-reward pieces when the object wakes up and wires them together. Awake creates
 * the controller, model and service, takes the view from a component on the same GameObject, and
 * gives the controller and the view the same model. The length of Rewards becomes MaxDays, and the
 * rewards are passed to the view before the model and controller are initialised, with saving done
 * through a PlayerPrefs-backed loader. OnEnable and OnDisable attach and detach the controller's
 * events and the view's refresh handler on the static OnRewardClaimed event.
 */
using UnityEngine;
using WelbeVel.GamerServices.DailyReward.Controller;
using WelbeVel.GamerServices.DailyReward.Model;
using WelbeVel.GamerServices.DailyReward.View;
using WelbeVel.GamerServices.DailyReward.Service;
using WelbeVel.Utility;


#pragma warning disable 0649

namespace WelbeVel.GamerServices.DailyReward.View
{
	public partial class DailyRewardMediator : MonoBehaviour
	{
        /// <summary>
        /// Set in the inspector, one entry per day: its length becomes model.MaxDays and is the day
        /// count passed to controller.Init.
        /// </summary>
        public RewardModel[] Rewards;
        public bool ResetAfterAbscence;
        public bool ResetAfterMaxDays;

        /// <summary>
        /// Not serialized, so Unity does not store it; other components such as DailyRewardShower
        /// read it once this object's Awake has run.
        /// </summary>
        [System.NonSerialized] public DailyRewardModel model;
        protected DailyRewardController controller;
        protected IDailyRewardView view;
        protected DailyRewardService service;

        protected virtual void Awake()
        {
            controller = new DailyRewardController();
            model = new DailyRewardModel();
            // Needs a component that implements IDailyRewardView on the same GameObject;
            // GetComponent returns null without one, and the view assignments below would then
            // throw.
            view = GetComponent<IDailyRewardView>();
            service = new DailyRewardService();

            model.MaxDays = Rewards.Length;
            controller.Model = model;
            controller.View = view;
            controller.Service = service;
            view.Model = model;

            view.SetRewards(Rewards);

            service.LoadSave = new PlayerPrefsLoadSave();

            // OnRewardClaimed is static, so this subscription lives beyond this instance until it
            // is removed in OnDisable.
            DailyRewardModel.OnRewardClaimed += view.UpdateView;

            model.Init();
            controller.Init(Rewards.Length, ResetAfterAbscence, ResetAfterMaxDays);
        }

        protected virtual void OnEnable()
        {
            if (controller != null)
            {
                controller.OnRewarded += controller_OnRewarded;
                controller.OnRewardedResult += controller_OnRewardedResult;

                // Removing the handler before adding it leaves exactly one subscription, even
                // though Awake, which runs before the first OnEnable, has already added it.
                DailyRewardModel.OnRewardClaimed -= view.UpdateView;
                DailyRewardModel.OnRewardClaimed += view.UpdateView;
            }
        }


        protected virtual void OnDisable()
        {
            if (controller != null)
            {
                controller.OnRewardedResult -= controller_OnRewardedResult;
                controller.OnRewarded -= controller_OnRewarded;

                DailyRewardModel.OnRewardClaimed -= view.UpdateView;
            }

            int dayCount = 0;
            for (int i = 0; i < model.CurrentDay; i++)
                if (!model.RewardClaimed(i))
                    dayCount += 1;
        }
        
        private void controller_OnRewarded(int day)
        {
        }

        private void controller_OnRewardedResult(bool result)
        {
        }
	}
}
