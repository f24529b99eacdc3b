// Stand-in for Unity's Collision, ContactPoint and RaycastHit: what a contact or a ray hit reports.
namespace UnityEngine
{
    public class Collision
    {
        /// <summary>
        /// A collision here carries one contact point with only a position. It has no contact
        /// normal, impulse or relative velocity, which Unity's Collision provides.
        /// </summary>
        internal Collision(Collider other, Vector3 point) { collider = other; contacts = new[] { new ContactPoint { point = point } }; }

        public Collider collider { get; }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
        public Transform transform { get { return gameObject.transform; } }
        public ContactPoint[] contacts { get; }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { if (collider == null) return null; var rb = collider.attachedRigidbody; return rb != null ? rb.transform : collider.transform; } }
    }
}
