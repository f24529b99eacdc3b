using UnityEngine;

namespace WelbeVel.GemMine
{
    public class GemMineTreasureChestReward : GemMineRewardBase
    {
        public GemMineTreasureChestReward()
        {
        }
    }
}
