/*
 * Gem Mine reward that adds ItemAmount to the account's count of the configured special power,
 * then notifies and saves the account. It shows gold feedback after 0.2 seconds and invokes the
 * callback 2.5 seconds after that. Amounts are rolled the same way as in the base class.
 */
using System;
using DG.Tweening;
using UnityEngine;
using WelbeVel.GemMine;

namespace WelbeVel.GemMine
{
    public partial class GemMineSpecialPowerReward : GemMineRewardBase
    {
        public SpecialType SpecialType;

        public GemMineSpecialPowerReward()
        {
            _name = "SpecialPower";
        }
        
        public override string Name => _name;

        public override Sprite Icon => _icon;
        
        public override bool CanGenerateRewards()
        {
            return true;
        }

        public override void ClaimReward(GeneratedRewardSaveData data, Vector3 UIWorldPos, Action callBack)
        {
            // The account is saved right away, so the added powers persist regardless of the
            // delayed feedback and callback.
            Account.Instance.SpecialPowerAmounts[SpecialType] += data.ItemAmount;
            Account.Instance.AccountChanged();
            Account.Instance.Save();

            DOVirtual.DelayedCall(0.2f, () => ClaimGoldReward(data, UIWorldPos))
                .OnComplete(() => DOVirtual.DelayedCall(2.5f, callBack.Invoke));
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
