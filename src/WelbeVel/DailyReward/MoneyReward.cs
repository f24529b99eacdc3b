/*
 * Defines a daily reward that pays cash. Generating it rolls a random amount and a sort weight.
 * Claiming it plays the cash feedback animation from the button's icon and calls back after one
 * second.
 */
using System;
using DG.Tweening;
using UnityEngine;
using I2.Loc;

namespace WelbeVel.DailyReward
{
    public class MoneyReward : RewardBase
    {
        public MoneyReward()
        {
            // Sets the localisation key that Name looks up.
            _name = "Daily Rewards/Daily Rewards Title";
        }

        #region Properties
        public override string Name
        {
            get { return ScriptLocalization.Get(_name); }
        }

        public override Sprite Icon
        {
            get { return _icon; }
        }

        /// <summary>
        /// Draws the icon at 0.6 of its size on the reward button.
        /// </summary>
        public override float ImageScale
        {
            get { return 0.6f; }
        }
        #endregion

        #region Implementation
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
            // With a limit of 20, at most 20 notes fly. For example, 47 cash gives 20 notes of 2
            // each, and FeedBackManager adds the remaining 7 to soft currency at once.
            FeedBackManager.spawnFeedback(new FeedBackInfo().setType(FeedBackInfo.FeedBackType.Cash)
                                                            .setStartPosition(UIWorldPos)
                                                            .setSpeed(40)
                                                            .setAmount((ulong) data.ItemAmount)
                                                            .setCurveLeft()
                                                            .setCurveOffsetX(5)
                                                            .setCurveOffsetY(3)
                                                            .setSpread(0)
                                                            .setLimitFeedback(true)
                                                            .setLimitAmount(20)
                                                            .setTimeBetweenDeploy(0.1f));

            // The callback fires after one second of unscaled time; its timing is set here, apart
            // from the feedback animation.
            DOVirtual.DelayedCall(1f, callBack.Invoke).SetUpdate(true);
        }

        public override GeneratedRewardSaveData GenerateRewards()
        {
            var stateData = new GeneratedRewardSaveData();
            stateData.id = id;
            // Unity's integer Random.Range excludes Max, so Min 100 and Max 200 give 100 to 199.
            stateData.ItemAmount = UnityEngine.Random.Range(AmountMinMax.Min, AmountMinMax.Max);
            // The weight scales with the amount, for example 150 × RewardPriority 2 = 300.
            // DailyRewardsData sorts random rewards ascending by this value.
            stateData.RewardPriority = stateData.ItemAmount * RewardPriority;
            return stateData;
        }
        #endregion
    }
}
