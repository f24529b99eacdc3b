/*
 * Abstract ScriptableObject base for Gem Mine rewards. GenerateRewards rolls an item amount and a
 * gold amount into a GeneratedRewardSaveData tagged with this asset's id. ClaimReward later
 * receives that same data to grant the reward. The base claim only shows gold feedback and calls
 * back after 2.5 seconds; subclasses override it to grant items and reuse ClaimGoldReward for the
 * gold part. The base Icon and Name return null and an empty string, so subclasses override them
 * to expose the serialized fields.
 */
using DG.Tweening;
using UnityEngine;

namespace WelbeVel.GemMine
{
    public abstract partial class GemMineRewardBase : ScriptableObject
    {
        [SerializeField] protected string _id;
        [SerializeField] protected string _name;
        [SerializeField] protected Sprite _icon;
        public MinMaxInt AmountMinMax;
        public MinMaxInt GoldMinMax;

        public virtual string id => _id;
        public virtual Sprite Icon => null;
        public virtual string Name => string.Empty;
        
        public virtual string GetItemAmount(GeneratedRewardSaveData data)
        {
            return data.ItemAmount.ToString();
        }

        public virtual Sprite GetIcon(GeneratedRewardSaveData data)
        {
            return Icon;
        }
        
        public virtual string GetName(GeneratedRewardSaveData data)
        {
            return Name;
        }

        public virtual bool CanGenerateRewards()
        {
            return true;
        }

        public virtual GeneratedRewardSaveData GenerateRewards()
        {
            var result = new GeneratedRewardSaveData { id = id };
            result.ItemAmount = UnityEngine.Random.Range(AmountMinMax.Min, AmountMinMax.Max);
            result.GoldAmount = UnityEngine.Random.Range(GoldMinMax.Min, GoldMinMax.Max);
            // Item count dominates the ordering: 2 items with 150 gold give 350, which ranks above
            // 1 item with 199 gold at 299.
            result.RewardPriority = result.ItemAmount * 100 + result.GoldAmount;
            return result;
        }

        /// <summary>
        /// Pays the reward's gold and calls back once its coins have flown in.
        /// </summary>
        public virtual void ClaimReward(GeneratedRewardSaveData data, Vector3 UIWorldPos, System.Action callBack)
        {
            ClaimGoldReward(data, UIWorldPos);
            DOVirtual.DelayedCall(2.5f, callBack.Invoke);
        }

        protected virtual void ClaimGoldReward(GeneratedRewardSaveData data, Vector3 UIWorldPos)
        {
            FeedBackManager.spawnFeedback(new FeedBackInfo().setType(FeedBackInfo.FeedBackType.Gold)
                .setStartPosition(UIWorldPos).setSpeed(40).setAmount((ulong)data.GoldAmount)
                .setCurveLeft().setCurveOffsetX(5).setCurveOffsetY(3).setSpread(0).setTimeBetweenDeploy(0.1f)
                .setLimitFeedback(true).setLimitAmount(20));
        }
    }
}
