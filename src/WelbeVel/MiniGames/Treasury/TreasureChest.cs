using System;

namespace WelbeVel.MiniGames.Treasury
{
    /// <summary>
    /// A kind of treasure chest: its id, the seconds it takes to unlock and the value its items share.
    /// </summary>
    [Serializable]
    public class TreasureChest
    {
        public string Id;
        public int WaitTime;
        public int Value;
    }
}
