// Stand-in for Unity's 2D physics bits the game uses: Collider2D, BoxCollider2D, Rigidbody2D; 2D trigger messages from axis-aligned boxes in the XY plane.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CollisionDetectionMode2D { Discrete = 0, Continuous = 1 }
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }

    public class Collider2D : Behaviour
    {
        [SerializeField] bool m_IsTrigger;

        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
        internal virtual Vector2 halfSize { get { return Vector2.zero; } }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = Vector2.one;

        public Vector2 size { get { return m_Size; } set { m_Size = value; } }
        internal override Vector2 halfSize { get { var s = transform.lossyScale; return new Vector2(Mathf.Abs(m_Size.x * s.x), Mathf.Abs(m_Size.y * s.y)) * 0.5f; } }
    }

    public class Rigidbody2D : Component
    {
        [SerializeField] bool m_IsKinematic;
        [SerializeField] CollisionDetectionMode2D m_CollisionDetection;
        [SerializeField] RigidbodyConstraints2D m_Constraints;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static Rigidbody2D() { Engine.FixedStep += Step; }

        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
        public CollisionDetectionMode2D collisionDetectionMode { get { return m_CollisionDetection; } set { m_CollisionDetection = value; } }
        public RigidbodyConstraints2D constraints { get { return m_Constraints; } set { m_Constraints = value; } }

        static void Step()
        {
            // Only trigger overlaps are found here. Solid 2D colliders never collide or push, and
            // a Rigidbody2D has no velocity or gravity, unlike in Unity.
            var all = Engine.AllGameObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => !c.destroyed && c.enabled).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if (!(a.isTrigger || b.isTrigger) || ReferenceEquals(a.attachedRigidbody, b.attachedRigidbody)) continue;
                    // The test uses the transforms' positions as box centres, so it ignores any
                    // collider offset and rotation that Unity would apply.
                    Vector2 d = a.transform.position - b.transform.position, h = a.halfSize + b.halfSize;
                    if (Mathf.Abs(d.x) > h.x || Mathf.Abs(d.y) > h.y) continue;
                    now.Add((a, b));
                    Send(a, b, touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
                }
            foreach (var p in touching)
                if (!now.Contains(p) && p.Item1.isActiveAndEnabled && p.Item2.isActiveAndEnabled) Send(p.Item1, p.Item2, "OnTriggerExit2D");
            touching = now;
        }

        static void Send(Collider2D a, Collider2D b, string name)
        {
            foreach (var (self, other) in new[] { (a, b), (b, a) })
                foreach (var c in self.gameObject.components.ToArray())
                    if (c is MonoBehaviour m && !m.destroyed) Engine.TryCall(m, name, other);
        }
    }
}
