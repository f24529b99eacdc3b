using UnityEngine;

namespace WelbeVel.MiniGames.Treasury
{
    /// <summary>
    /// Gold found in a chest: it takes the share of the chest's value assigned to it and pays it as gold.
    /// </summary>
    public class GoldTreasureItem : TreasureItem
    {
        protected int _amount;

        public override int Amount { get => _amount; }
        public override string AmountText { get => _amount.ToString(); }

        public override int AssignValue(int gold)
        {
            _amount = gold;
            return _amount;
        }

        public override void GetTreasury()
        {
            Singleton<Account>.Instance.HardCurrency += _amount;
        }
    }
}
