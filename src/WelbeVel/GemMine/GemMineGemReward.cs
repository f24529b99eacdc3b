/*
 * Gem Mine reward whose claim first spawns gold-type feedback for ItemAmount icons from the given
 * UI position. After 2.5 seconds ClaimGoldReward spawns feedback for GoldAmount, and after another
 * 2.5 seconds the callback runs. Generation rolls both amounts from the serialized ranges the same
 * way the base class does.
 */
using System;
using DG.Tweening;
using UnityEngine;
using WelbeVel.GemMine;

namespace WelbeVel.GemMine
{
    public class GemMineGemReward : GemMineRewardBase
    {
        public GemMineGemReward()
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
            FeedBackManager.spawnFeedback(new FeedBackInfo().setType(FeedBackInfo.FeedBackType.Gold)
                .setStartPosition(UIWorldPos).setSpeed(40).setAmount((ulong)data.ItemAmount)
                .setCurveLeft().setCurveOffsetX(5).setCurveOffsetY(3).setSpread(0).setTimeBetweenDeploy(0.1f)
                .setLimitFeedback(true).setLimitAmount(20));
            
            // The callback runs about five seconds after the claim, and callBack must be non-null
            // or the final delayed call throws.
            DOVirtual.DelayedCall(2.5f, () => ClaimGoldReward(data, UIWorldPos)).OnComplete(() => DOVirtual.DelayedCall(2.5f, callBack.Invoke));
            
        }

        public override GeneratedRewardSaveData GenerateRewards()
        {
            var result = new GeneratedRewardSaveData();

            result.id = id;
            // Integer Random.Range excludes its upper bound, so Max itself is never rolled.
            result.ItemAmount = UnityEngine.Random.Range(AmountMinMax.Min,  AmountMinMax.Max);
            result.GoldAmount = UnityEngine.Random.Range(GoldMinMax.Min,  GoldMinMax.Max);

            // Priority weights item count over gold: 3 items and 40 gold give 340.
            result.RewardPriority = result.ItemAmount * 100 + result.GoldAmount;

            return result;
        }
    }
}
