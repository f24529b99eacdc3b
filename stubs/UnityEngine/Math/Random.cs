// Stand-in for Unity's UnityEngine.Random.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random source = new System.Random();

        // In [0, 1], both ends included.
        public static float value
        {
            get { return (float)(source.Next(0, 16777217) / 16777216.0); }
        }

        // Both ends included.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        // Upper end excluded; with min > max the result lies in (max, min].
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive) return minInclusive + (int)(source.NextInt64((long)maxExclusive - minInclusive));
            if (minInclusive > maxExclusive) return minInclusive - (int)(source.NextInt64((long)minInclusive - maxExclusive));
            return minInclusive;
        }
    }
}
