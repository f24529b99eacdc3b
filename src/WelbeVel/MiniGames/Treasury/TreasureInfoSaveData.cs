/*
 * Serializable save record for one treasure chest slot; new records start with the "Normal" chest
 * id, with SlotOnly set and -1 for remaining time and notification id.
 */
using System;

namespace WelbeVel.MiniGames.Treasury
{
    [Serializable]
    public class TreasureInfoSaveData
    {
        public string TreasureChestId = "Normal";
        public bool Unlocking;
        public long RemainingTime = -1;
        public bool SlotOnly = true;
        public int PushNotificationId = -1;
        public int Value;
    }
}
