/*
 * Card-based daily-reward view. SetRewards fills one DailyCard per reward and hooks each card's
 * click. OnClick records the claim on the model and then pays the reward: soft or hard currency
 * goes to the account, and a ship is unlocked. UpdateView sets each card to Unlocked, Current or
 * Locked from the model. The model arrives through the Model property, which the mediator sets
 * before it calls SetRewards.
 */
using System;
using UnityEngine;
using WelbeVel.GamerServices.DailyReward;
using WelbeVel.GamerServices.DailyReward.Model;
using WelbeVel.GamerServices.DailyReward.View;
using WelbeVel.Garage;

#pragma warning disable 0649

namespace WelbeVel.GamerServices.DailyReward.View
{
	public partial class DailyRewardUI : MonoBehaviour, IDailyRewardView
	{
        [SerializeField] private DailyCard[] dailyCards;
        private IDailyRewardModel model;

        public IDailyRewardModel Model { get { return model; } set { model = value; } }

        public event Action<int> ClaimReward;

        public void SetRewards(RewardModel[] rewards)
        {
            for (int i = 0; i < rewards.Length; i++)
            {
                var reward = rewards[i];
                // dailyCards must have at least rewards.Length entries or this indexing throws;
                // CardNumber is 1-based for display.
                dailyCards[i].CardNumber = i + 1;
                dailyCards[i].Titel = reward.Name;
                dailyCards[i].Ammount = reward.Amount;
                dailyCards[i].SetPageText();

                // A per-iteration copy for the lambda; a for-loop variable is shared across
                // iterations, so capturing i would give every listener the final value.
                int cardIndex = i;
                dailyCards[i].OnClick.AddListener(() => OnClick(cardIndex, reward));
            }
        }

        public void OnClick(int index, RewardModel reward)
        {
            // The claim is recorded before the payout; reward types missing from the switch are
            // claimed and pay nothing.
            model.ClaimReward(index);
            switch (reward.RewardType)
            {
                case RewardType.Money:
                    Singleton<Account>.Instance.SoftCurrency += reward.Amount;
                    break;
                case RewardType.Gold:
                    Singleton<Account>.Instance.HardCurrency += reward.Amount;
                    break;

                case RewardType.Ship1:
                    FreeShip1(reward.ShipName);
                    break;
                 

            }
            
        }

        /// <summary>
        /// Saves freshly created default stats marked Unlocked under ShipName + "_Stats" and
        /// flushes them. If the "Shop" garage instance exists and lists this ship, it is then
        /// marked as purchased and its stats refreshed.
        /// </summary>
        public void FreeShip1(string ShipName)
        {
            
            var newPurchase = CharacterShip.CreateDefaultShipsStats(true);
            newPurchase.Unlocked = true;

            SecurePlayerPrefs.SetString(ShipName + "_Stats", Serialize.SerializeToString.XmlSerializeToString(newPurchase));


            ZPlayerPrefs.Save();

            GarageMenu garageMenu = ((GarageMenu)ItemSelect<GaragePlayer>.GetInstance("Shop"));


            // When no Shop instance is returned, only the stored stats are changed.
            if (garageMenu != null)
            {
                // Ships are matched by ShipID equal to the reward's ShipName; -1 means the garage
                // does not list that ship.
                int index = garageMenu.Items.FindIndex(x => x.ShipID == ShipName);

                if (index != -1)
                {

                    garageMenu.ItemPurchased(index);

                    garageMenu.Items[index].ShipStatsChanged();

                    
                }
            }
            
            
        }

        public void ShowAvailable() { UpdateView(); }

        public void UpdateView()
        {
            for (int i = 0; i < dailyCards.Length; i++)
            {
                // Turns CurrentDay into a 0-based card index. With CurrentDay 3, cards 0–2 show
                // Current unless claimed, and card 3 onward shows Locked; a claimed card is always
                // shown Unlocked because that check comes first.
                int currentday = model.CurrentDay - 1;
                dailyCards[i].Model = Model;
                if (model.RewardClaimed(i))
                    dailyCards[i].SetButtonState(RewardState.Unlocked);
                else if (currentday >= i)
                    dailyCards[i].SetButtonState(RewardState.Current);
                else
                    dailyCards[i].SetButtonState(RewardState.Locked);

            }
        }
	}
}
