/*
 * Keeps two counters in SecurePlayerPrefs, the gems gathered and the rewards claimed. Both are
 * read from storage on every access rather than cached here. Either change raises
 * OnCollectedGemsUpdate, so listeners can redraw. All reward thresholds are multiples of
 * GemsPerReward.
 */
using System;
using UnityEngine;

namespace WelbeVel.GemMine
{
    /// <summary>
    /// The gems gathered for the gem mine and the count of its rewards claimed, kept in SecurePlayerPrefs. Reward
    /// button i unlocks at (i + 1) * GemsPerReward gems.
    /// </summary>
    public static class GemMineCollectedGems
    {
        public const int GemsPerReward = 10;

        public static event Action OnCollectedGemsUpdate;

        public static int CollectedGems => SecurePlayerPrefs.GetInt("GemMine_CollectedGems", 0);

        public static int CollectedRewards => SecurePlayerPrefs.GetInt("GemMine_CollectedRewards", 0);

        public static int GetRequiredGems(int index)
        {
            return (index + 1) * GemsPerReward;
        }

        public static int GetNextRequiredGems(int gems)
        {
            // Gives the next multiple strictly above the count: 25 gems gives (2 + 1) * 10 = 30,
            // and 30 gives 40, never 30 itself.
            return (gems / GemsPerReward + 1) * GemsPerReward;
        }

        public static bool CanUnlock(int index)
        {
            // Reads the stored count on each call; index 2, for example, needs 30 gems.
            return CollectedGems >= GetRequiredGems(index);
        }

        public static void SubtractCollectedGem(int amount)
        {
            // The result never drops below zero: 4 gems minus 10 stores 0. A negative amount adds
            // gems instead.
            SecurePlayerPrefs.SetInt("GemMine_CollectedGems", Mathf.Max(0, CollectedGems - amount));
            if (OnCollectedGemsUpdate != null)
                OnCollectedGemsUpdate();
        }

        public static void AddCollectedReward(int amount)
        {
            // There is no upper limit; the stored count grows by amount.
            SecurePlayerPrefs.SetInt("GemMine_CollectedRewards", CollectedRewards + amount);
            if (OnCollectedGemsUpdate != null)
                OnCollectedGemsUpdate();
        }
    }
}
