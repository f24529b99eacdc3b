/*
 * An abstract reward template for treasure chests. Its virtual members return neutral defaults,
 * such as empty names, a null icon, zero amount and no fixed value, which subclasses override. The
 * treasury clones a template for each opening, configures the copy from the chest and assigns it
 * part of the chest value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.MiniGames.Treasury
{
    [System.Serializable]
    public abstract partial class TreasureItem : ScriptableObject, System.ICloneable
    {
        [SerializeField] protected int _rarity;
        [SerializeField] protected int _weight;
        [SerializeField] protected float _cap;
        [SerializeField] protected Color _color;

        /// <summary>
        /// Used along with Weight to get the probability of this type of treasure.
        /// </summary>
        public int Rarity { get => _rarity; }

        public virtual int Weight { get => _weight; }
        /// <summary>
        /// Is the max proportion of the total amount of this reward.
        /// </summary>
        public virtual float Cap { get => _cap; }
        public virtual string Name { get => string.Empty; }
        public static string ItemName { get => string.Empty; }
        public virtual Sprite Icon { get => null; }

        public virtual int Amount { get => 0; }

        public virtual string AmountText { get => string.Empty; }
        public virtual Color Color { get => _color; }

        public virtual Vector4 CardHDRIColor { get => Vector4.one; }

        public virtual GameObject CardPrefab { get => null; }

        public bool IsRandomItem { get => true; }

        public virtual void GetTreasury()
        {
        }

        public virtual int AssignValue(int gold)
        {
            return 0;
        }

        public virtual void DebugContent()
        {

        }

        public virtual void SetDataBasedOnChest(TreasureChest chest)
        {

        }

        /// <summary>
        /// Clone an instance.
        /// </summary>
        /// <returns>The Object.</returns>
        public object Clone()
        {
            // MemberwiseClone makes a shallow copy, so reference fields such as sprites are shared
            // with the template.
            return MemberwiseClone();
        }

        /// <summary>
        /// Returning true means a later reward of the same type is dropped when the treasury
        /// removes duplicates.
        /// </summary>
        public virtual bool Duplicate(TreasureItem item)
        {
            return true;
        }

        /// <summary>
        /// -1 marks no fixed value; the treasury treats only values above zero as fixed amounts,
        /// taken from the chest value first.
        /// </summary>
        public virtual int GetFixedValue()
        {
            return -1;
        }

    }

}
