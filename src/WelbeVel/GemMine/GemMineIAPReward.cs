/*
 * Gem Mine reward that unlocks one specific ship when claimed. It builds default ship stats, marks
 * them unlocked and saves them as XML under that ship's stats key in secure player prefs. If the
 * Shop garage menu exists and lists the ship, it also marks the ship purchased and refreshes its
 * stats. Gold feedback and the callback then follow the same two 2.5-second delays as the gem
 * reward.
 */
using System;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using WelbeVel.Garage;
using WelbeVel.GemMine;
using WelbeVel.Serialize;

namespace WelbeVel.GemMine
{
    public class GemMineIAPReward : GemMineRewardBase
    {
        public GemMineIAPReward()
        {
            _name = "Gold";
        }
        
        public override string Name => _name;
        public override Sprite Icon => _icon;

        public override bool CanGenerateRewards()
        {
            return true;
        }

        public override void ClaimReward(GeneratedRewardSaveData data, Vector3 UIWorldPos, Action callBack)
        {
            var panther = CharacterShip.CreateDefaultShipsStats(true);
            panther.Unlocked = true;

            // Written and saved before the shop is touched, so the unlock is stored even when no
            // shop instance is loaded.
            SecurePlayerPrefs.SetString("German_Panther_Stats", SerializeToString.XmlSerializeToString(panther));
            ZPlayerPrefs.Save();

            var shop = (GarageMenu)ItemSelect<GaragePlayer>.GetInstance("Shop");
            if (shop != null)
            {
                var panthershopindex = shop.Items.FindIndex(x => x.ShipID == "German_Panther");

                // FindIndex returns -1 when the shop doesn't list the ship; in that case only the
                // saved stats change.
                if (panthershopindex != -1)
                {
                    shop.ItemPurchased(panthershopindex);
                    shop.Items[panthershopindex].ShipStatsChanged();
                }
            }
            
            DOVirtual.DelayedCall(2.5f, () => ClaimGoldReward(data, UIWorldPos)).OnComplete(() => DOVirtual.DelayedCall(2.5f, callBack.Invoke));
        }

        public override GeneratedRewardSaveData GenerateRewards()
        {
            var result = new GeneratedRewardSaveData();

            result.id = id;
            result.ItemAmount = UnityEngine.Random.Range(AmountMinMax.Min,  AmountMinMax.Max);
            result.GoldAmount = UnityEngine.Random.Range(GoldMinMax.Min,  GoldMinMax.Max);

            result.RewardPriority = result.ItemAmount * 100 + result.GoldAmount;
            return result;
        }
    }
}
