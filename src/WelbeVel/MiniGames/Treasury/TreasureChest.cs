using System;

namespace WelbeVel.MiniGames.Treasury
{
    /// <summary>
    /// A kind of treasure chest: its id and the seconds it takes to unlock.
    /// </summary>
    [Serializable]
    public class TreasureChest
    {
        public string Id;
        public int WaitTime;
    }
}
