using System;

namespace WelbeVel
{
    /// <summary>
    /// An inspector range of whole numbers; Max is exclusive when used with Random.Range.
    /// </summary>
    [Serializable]
    public class MinMaxInt
    {
        public int Min;
        public int Max;
    }
}
