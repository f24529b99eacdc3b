// Stand-in for Unity's Physics: raycasts and sphere overlaps against the colliders, and the fixed-step simulation that moves rigidbodies and sends trigger and collision messages between layers the collision matrix lets meet.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);
        static bool hooked;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly bool[,] ignored = new bool[32, 32];

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            var dir = direction.normalized;
            if (dir == Vector3.zero) return false;
            var best = maxDistance;
            bool found = false;
            foreach (var c in Colliders(layerMask))
            {
                if (!c.shape.Raycast(origin, dir, best, out var t, out var n)) continue;
                best = t; found = true;
                hitInfo = new RaycastHit { point = origin + dir * t, normal = n, distance = t, collider = c };
            }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = ~0)
        {
            var probe = new ColliderShape { c = position, r = radius };
            return Colliders(layerMask).Where(c => ColliderShape.Overlap(probe, c.shape, out _, out _)).ToArray();
        }

        // The project's layer collision matrix: pairs of layers whose colliders neither collide nor trigger.
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { ignored[layer1, layer2] = ignored[layer2, layer1] = ignore; }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignored[layer1, layer2]; }

        static IEnumerable<Collider> Colliders(int layerMask)
        {
            foreach (var go in Engine.AllGameObjects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (var c in go.components.ToArray())
                    if (c is Collider col && !col.destroyed && col.enabled) yield return col;
            }
        }

        internal static void Hook()
        {
            if (hooked) return;
            hooked = true;
            Engine.FixedStep += Step;
        }

        // Unity's order after FixedUpdate: move the bodies, then report the overlaps.
        static void Step()
        {
            var dt = Time.fixedDeltaTime;
            foreach (var go in Engine.AllGameObjects())
                if (go.activeInHierarchy)
                    foreach (var c in go.components.ToArray())
                        if (c is Rigidbody rb && !rb.destroyed) rb.Integrate(dt);
            var all = Colliders(~0).ToArray();
            var shapes = all.Select(c => c.shape).ToArray();
            var bodies = all.Select(c => c.attachedRigidbody).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if (ReferenceEquals(ra, rb) || ignored[a.gameObject.layer, b.gameObject.layer]) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool dynA = ra != null && !ra.isKinematic, dynB = rb != null && !rb.isKinematic;
                    if (!trigger && !dynA && !dynB) continue;
                    if (!ColliderShape.Overlap(shapes[i], shapes[j], out var n, out var depth)) continue;
                    var pair = (a, b);
                    now.Add(pair);
                    if (!trigger) Separate(ra, dynA, rb, dynB, n, depth);
                    Report(pair, touching.Contains(pair) ? "Stay" : "Enter");
                }
            foreach (var pair in touching)
                if (!now.Contains(pair) && Alive(pair.Item1) && Alive(pair.Item2)) Report(pair, "Exit");
            touching = now;
        }

        static bool Alive(Collider c) { return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy; }

        // Pushes the moving bodies apart along the contact normal and stops their motion into each other.
        static void Separate(Rigidbody ra, bool dynA, Rigidbody rb, bool dynB, Vector3 n, float depth)
        {
            // Unity shares the correction by mass and applies bounce and friction. Here two moving
            // bodies split the depth evenly, and only the velocity component into the contact is
            // removed.
            float share = dynA && dynB ? 0.5f : 1f;
            if (dynA)
            {
                ra.transform.position -= n * depth * share;
                var vn = Vector3.Dot(ra.velocity, n);
                if (vn > 0f) ra.velocity -= n * vn;
            }
            if (dynB)
            {
                rb.transform.position += n * depth * share;
                var vn = Vector3.Dot(rb.velocity, n);
                if (vn < 0f) rb.velocity -= n * vn;
            }
        }

        static void Report((Collider a, Collider b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            Send(pair.a, pair.b, trigger, phase);
            Send(pair.b, pair.a, trigger, phase);
        }

        // The message goes to the collider's object and, as in Unity, to its rigidbody's object.
        static void Send(Collider self, Collider other, bool trigger, string phase)
        {
            // Unity reports the real contact points. Here the single contact is the point of the
            // other shape nearest this collider's centre.
            object arg = trigger ? (object)other : new Collision(other, other.shape.Closest(self.shape.c));
            var name = (trigger ? "OnTrigger" : "OnCollision") + phase;
            var body = self.attachedRigidbody;
            var targets = body != null && body.gameObject != self.gameObject ? new[] { self.gameObject, body.gameObject } : new[] { self.gameObject };
            foreach (var go in targets)
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour m && !m.destroyed && go.activeInHierarchy) Engine.TryCall(m, name, arg);
        }
    }
}
