using UnityEngine;
using WelbeVel.MiniGames.Treasury;

namespace WelbeVel.GemMine
{
    public class GemMineTreasureChestReward : GemMineRewardBase
    {
        public TreasuryItemsData TreasuryItemsData;

        public GemMineTreasureChestReward()
        {
        }

        public override string Name => _name;
        public override Sprite Icon => _icon;

        /// <summary>
        /// Puts a random chest into a free treasure slot, then pays the gold.
        /// </summary>
        public override void ClaimReward(GeneratedRewardSaveData data, Vector3 UIWorldPos, System.Action callBack)
        {
            if (!TreasuryItemsData.SlotsFull())
                TreasuryItemsData.GetNewRandom(true, true);

            base.ClaimReward(data, UIWorldPos, callBack);
        }
    }
}
