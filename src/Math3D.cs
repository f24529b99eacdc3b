using UnityEngine;

/// <summary>
/// 3D math helpers.
/// </summary>
public static class Math3D
{
    /// <summary>
    /// Length of the vector on the ground plane, its height left out.
    /// </summary>
    public static float DistanceXZ(Vector3 v)
    {
        return (float)System.Math.Sqrt(v.x * v.x + v.z * v.z);
    }

    /// <summary>
    /// Cubic interpolation between y1 (mu 0) and y2 (mu 1), shaped by the outer points y0 and y3.
    /// </summary>
    public static Vector3 CubicInterpolate(Vector3 y0, Vector3 y1, Vector3 y2, Vector3 y3, float mu)
    {
        float mu2 = mu * mu;
        Vector3 a0 = y3 - y2 - y0 + y1;
        Vector3 a1 = y0 - y1 - a0;
        Vector3 a2 = y2 - y0;
        return a0 * mu * mu2 + a1 * mu2 + a2 * mu + y1;
    }
}
