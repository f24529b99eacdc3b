/*
 * A view that draws no cards itself and only decides whether to pop up the reward menu. Shortly
 * after Start it asks MenuManager to open RewardMenu, unless the model reports the slot at
 * CurrentDay - 1 as claimed. Awake also publishes the instance through the static Instance field.
 */
using System;
using DG.Tweening;
using UnityEngine;
using WelbeVel.GamerServices.DailyReward.Model;
using WelbeVel.GamerServices.DailyReward.View;
using WelbeVel.UI;

namespace WelbeVel.GamerServices.DailyReward.View
{
    public partial class DailyRewardMessage : MonoBehaviour, IDailyRewardView
	{
        public static DailyRewardMessage Instance;
        public float DelayedCall;
        public string RewardMenu;
        private IDailyRewardModel model;

        public IDailyRewardModel Model { get { return model; } set { model = value; } }

        public event Action<int> ClaimReward;
        private void Start()
        {
            // The delay ignores time scale and is updated independently, so it still fires while a
            // menu has set Time.timeScale to 0.
            DOVirtual.DelayedCall(DelayedCall, OnMenuLoaded, true).SetUpdate(true);
        }
        void OnMenuLoaded()
        {
            // Slot index is CurrentDay - 1, so with CurrentDay 3 it checks slot 2.
            if (Model.RewardClaimed(model.CurrentDay - 1) || Model.RewardClaimed(model.CurrentDay - 1))
                return;
            MenuManager.Instance.OpenMenu(RewardMenu, false, false); 
        }


        public void SetRewards(RewardModel[] rewardModel)
        {
            
        }
        
        public void ShowAvailable() { }
        
        public void UpdateView() { }

        void Awake()
        {
            Instance = this;
        }
    }
}
