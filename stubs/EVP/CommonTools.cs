// Stand-in for Edy's Vehicle Physics CommonTools: the biased interpolation the tire marks use.
namespace EVP
{
    public static class CommonTools
    {
        public class BiasLerpContext
        {
            internal float lastBias = -1f;
            internal float lastExponent;
        }

        // Bends x in 0..1 towards 1 when bias > 0.5 and towards 0 when bias < 0.5 (0.5 leaves it
        // unchanged), as x raised to log(bias)/log(0.5); the exponent is kept in the context.
        public static float BiasedLerp(float x, float bias, BiasLerpContext context)
        {
            bias = UnityEngine.Mathf.Clamp(bias, 0.0001f, 0.9999f);
            if (bias != context.lastBias)
            {
                context.lastBias = bias;
                context.lastExponent = (float)(System.Math.Log(bias) / System.Math.Log(0.5));
            }
            return (float)System.Math.Pow(UnityEngine.Mathf.Clamp01(x), context.lastExponent);
        }
    }
}
