// Stand-in for Unity's Collider, BoxCollider, SphereCollider and PhysicMaterial: world-space spheres and oriented boxes.
namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        // The world-space box around the collider.
        public Bounds bounds { get { var s = shape; return new Bounds(s.c, s.Extents() * 2f); } }

        internal virtual ColliderShape shape { get { return new ColliderShape { c = transform.position }; } }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] float m_Radius = 0.5f;

        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        internal override ColliderShape shape
        {
            get
            {
                var s = transform.lossyScale;
                return new ColliderShape { c = transform.TransformPoint(m_Center), r = m_Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))) };
            }
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        internal override ColliderShape shape
        {
            get
            {
                var t = transform; var s = Vector3.Scale(m_Size, t.lossyScale) * 0.5f; var q = t.rotation;
                return new ColliderShape { c = t.TransformPoint(m_Center), box = true, ax = new[] { q * Vector3.right, q * Vector3.up, q * Vector3.forward }, h = new[] { Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z) } };
            }
        }
    }

    /// <summary>
    /// This class has no friction or bounciness settings here, and no collider reads a material.
    /// </summary>
    public class PhysicMaterial : Object { }

    // A collider in world space: a sphere (c, r) or a box (c, unit axes ax, half extents h).
    internal struct ColliderShape
    {
        public Vector3 c;
        public float r;
        public bool box;
        public Vector3[] ax;
        public float[] h;

        public Vector3 Closest(Vector3 p)
        {
            var d = p - c;
            if (!box) return d.magnitude <= r ? p : c + d.normalized * r;
            var q = c;
            for (int i = 0; i < 3; i++) q += ax[i] * Mathf.Clamp(Vector3.Dot(d, ax[i]), -h[i], h[i]);
            return q;
        }

        public Vector3 Extents() { return box ? new Vector3(Extent(Vector3.right), Extent(Vector3.up), Extent(Vector3.forward)) : new Vector3(r, r, r); }

        float Extent(Vector3 l)
        {
            if (!box) return r;
            float e = 0f;
            for (int i = 0; i < 3; i++) e += h[i] * Mathf.Abs(Vector3.Dot(ax[i], l));
            return e;
        }

        // Overlap test; n points from a to b, depth is how far they interpenetrate.
        public static bool Overlap(ColliderShape a, ColliderShape b, out Vector3 n, out float depth)
        {
            if (!a.box && !b.box)
            {
                var d = b.c - a.c; var m = d.magnitude;
                n = m > 1e-6f ? d / m : Vector3.up; depth = a.r + b.r - m;
                return depth >= 0f;
            }
            if (!a.box) { var hit = BoxSphere(b, a, out n, out depth); n = -n; return hit; }
            if (!b.box) return BoxSphere(a, b, out n, out depth);
            n = Vector3.up; depth = float.MaxValue;
            var axes = new System.Collections.Generic.List<Vector3>(a.ax);
            axes.AddRange(b.ax);
            foreach (var u in a.ax) foreach (var w in b.ax) axes.Add(Vector3.Cross(u, w));
            var t = b.c - a.c;
            foreach (var raw in axes)
            {
                if (raw.sqrMagnitude < 1e-6f) continue;
                var l = raw.normalized; var dist = Vector3.Dot(t, l);
                var pen = a.Extent(l) + b.Extent(l) - Mathf.Abs(dist);
                if (pen < 0f) return false;
                if (pen < depth) { depth = pen; n = dist < 0f ? -l : l; }
            }
            return true;
        }

        static bool BoxSphere(ColliderShape box, ColliderShape s, out Vector3 n, out float depth)
        {
            var d = s.c - box.Closest(s.c); var m = d.magnitude;
            if (m > 1e-6f) { n = d / m; depth = s.r - m; return depth >= 0f; }
            var v = s.c - box.c; n = Vector3.up; depth = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                var dist = Vector3.Dot(v, box.ax[i]); var pen = box.h[i] - Mathf.Abs(dist);
                if (pen < depth) { depth = pen; n = dist < 0f ? -box.ax[i] : box.ax[i]; }
            }
            depth += s.r;
            return true;
        }

        // Ray from outside the shape (dir normalized); a ray starting inside hits nothing, as in Unity.
        public bool Raycast(Vector3 o, Vector3 dir, float max, out float t, out Vector3 n)
        {
            t = 0f; n = Vector3.zero;
            if (!box)
            {
                var m = o - c; var b = Vector3.Dot(m, dir); var cc = Vector3.Dot(m, m) - r * r;
                if (cc <= 0f || b > 0f || b * b - cc < 0f) return false;
                t = -b - (float)System.Math.Sqrt(b * b - cc);
                n = (o + dir * t - c).normalized;
                return t <= max;
            }
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float lo = Vector3.Dot(o - c, ax[i]), ld = Vector3.Dot(dir, ax[i]);
                if (Mathf.Abs(ld) < 1e-8f) { if (Mathf.Abs(lo) > h[i]) return false; continue; }
                float t1 = (-h[i] - lo) / ld, t2 = (h[i] - lo) / ld;
                if (Mathf.Min(t1, t2) > tmin) { tmin = Mathf.Min(t1, t2); n = ld > 0f ? -ax[i] : ax[i]; }
                tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
                if (tmin > tmax) return false;
            }
            t = tmin;
            return tmin >= 0f && tmin <= max;
        }
    }
}
