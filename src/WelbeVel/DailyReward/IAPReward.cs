/*
 * Defines a daily reward that unlocks one particular ship instead of paying currency. Claiming it
 * writes unlocked default stats for that ship to secure prefs. If the shop garage menu exists, it
 * also marks the matching item purchased and refreshes its stats.
 */
using System;
using DG.Tweening;
using UnityEngine;
using I2.Loc;
using WelbeVel.Garage;
using WelbeVel.Serialize;

namespace WelbeVel.DailyReward
{
    public class IAPReward : RewardBase
    {
        public IAPReward()
        {
            _name = "Daily Rewards/Daily Rewards Title";
        }

        public override string Name
        {
            get { return ScriptLocalization.Get(_name); }
        }

        public override Sprite Icon
        {
            get { return _icon; }
        }

        public override float ImageScale
        {
            get { return 0.6f; }
        }
        /// <summary>
        /// 可以產生獎励
        /// </summary>
        /// <returns></returns>
        public override bool CanGenerateRewards()
        {
            return true;
        }


        public override void ClaimReward(GeneratedRewardSaveData data, Vector3 UIWorldPos, Action callBack)
        {
            // Builds default stats, marks them unlocked and stores them as XML under that ship's
            // stats key, then calls ZPlayerPrefs.Save.
            var s = CharacterShip.CreateDefaultShipsStats(true);
            s.Unlocked = true;
            SecurePlayerPrefs.SetString("German_PanzerIV_Stats", s.XmlSerializeToString());
            ZPlayerPrefs.Save();
            
            // The instance registered as Shop is used only when it is a GarageMenu; otherwise only
            // the saved stats change.
            var _garage = ItemSelect<GaragePlayer>.GetInstance("Shop") as GarageMenu;
            if (_garage != null)
            {


                // Items are matched by ShipID; when nothing matches, the menu is left unchanged.
                var ind = _garage.Items.FindIndex(x => x.ShipID == "German_PanzerIV");
                if(ind!=-1)
                {
                    _garage.ItemPurchased(ind);
                    _garage.Items[ind].ShipStatsChanged();
                }

                
                
            }

            // The callback runs after one second of unscaled time.
            DOVirtual.DelayedCall(1f, callBack.Invoke).SetUpdate(true);

        }

        public override GeneratedRewardSaveData GenerateRewards()
        {
            var stateData = new GeneratedRewardSaveData();
            stateData.id = id;
            // The amount is rolled the same way as for the currency rewards and sets the sort
            // weight, though ClaimReward does not use it.
            stateData.ItemAmount = UnityEngine.Random.Range(AmountMinMax.Min, AmountMinMax.Max);
            stateData.RewardPriority = stateData.ItemAmount * RewardPriority;

            return stateData;
        }
    }
}
