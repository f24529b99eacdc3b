/*
 * Base asset for daily rewards. Each subclass decides whether it can be generated, how it rolls a
 * saved record and what claiming does. The base supplies the id, the amount range, the priority
 * weight and default display lookups.
 */
using UnityEngine;

namespace WelbeVel.DailyReward
{
    public abstract partial class RewardBase : ScriptableObject
    {
        /// <summary>
        /// Exposed through id, which DailyRewardsData matches against saved records. If it changes
        /// after records are saved, those records resolve to null.
        /// </summary>
        [SerializeField] protected string _id;
        [SerializeField] protected string _name;
        [SerializeField] protected Sprite _icon;
        /// <summary>
        /// The range subclasses roll ItemAmount from, with Max excluded by Random.Range.
        /// </summary>
        public MinMaxInt AmountMinMax;
        /// <summary>
        /// Multiplied by the rolled amount to give each record's RewardPriority.
        /// </summary>
        public int RewardPriority;

        #region Properites
        /// <summary>
        /// 必須區分物件是古、鑽石還是飛機
        /// </summary>
        public virtual string id
        {
            get { return _id; }
        }
        [SerializeField]
        public virtual float ImageScale
        {
            // The default icon scale is 1; the subclasses shown override it with 0.6.
            get { return 1; }
        }

        /// <summary>
        /// 送出去時的UI icon
        /// </summary>
        public virtual Sprite Icon
        {
            get { return null; }
        }

        /// <summary>
        /// 送出去時的UI text（一句話）
        /// </summary>
        public virtual string Name
        {
            get { return string.Empty; }
        }
        #endregion

        #region Abstract Methods
        public abstract bool CanGenerateRewards();

        public abstract GeneratedRewardSaveData GenerateRewards();

        public abstract void ClaimReward(GeneratedRewardSaveData data, Vector3 UIWorldPos, System.Action callBack);
        #endregion

        #region Virtual Methods
        /// <summary>
        /// 取得物件的數量
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public virtual string GetItemAmount(GeneratedRewardSaveData data)
        {
            // Shows the rolled amount as plain text on the button.
            return data.ItemAmount.ToString();
        }

        /// <summary>
        /// 取得物件的圖示
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public virtual Sprite GetIcon(GeneratedRewardSaveData data)
        {
            // GetIcon and GetName ignore the record by default and return the asset's Icon and
            // Name. These are null and empty unless a subclass overrides them.
            return Icon;
        }

        /// <summary>
        /// 取得物件的描述
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public virtual string GetName(GeneratedRewardSaveData data)
        {
            return Name;
        }
        #endregion
    }
}
