// Stand-in for TelveVan's BoundsBox: a box around an object, in its local space, whose nearest point to a given point aimers shoot at.
using UnityEngine;

namespace TelveVan.BoundsBox
{
    public class BoundsBox : MonoBehaviour
    {
        public Bounds Bounds;

        public Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 local = transform.InverseTransformPoint(point);
            Vector3 min = Bounds.center - Bounds.size * 0.5f, max = Bounds.center + Bounds.size * 0.5f;
            local = new Vector3(Mathf.Clamp(local.x, min.x, max.x), Mathf.Clamp(local.y, min.y, max.y), Mathf.Clamp(local.z, min.z, max.z));
            return transform.TransformPoint(local);
        }
    }
}
