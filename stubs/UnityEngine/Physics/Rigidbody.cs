// Stand-in for Unity's Rigidbody and ForceMode: velocity integrated each fixed step by Physics, forces applied at the next step.
namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public class Rigidbody : Component
    {
        [SerializeField] float m_Mass = 1f;
        [SerializeField] float m_Drag;
        [SerializeField] bool m_UseGravity = true;
        [SerializeField] bool m_IsKinematic;
        Vector3 pending;

        static Rigidbody() { Physics.Hook(); }

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get { return m_Mass; } set { m_Mass = value; } }
        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: pending += force / m_Mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: pending += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: pending += force / m_Mass; break;
                default: pending += force; break;
            }
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.TransformDirection(force), mode); }

        // Pushes away from the explosion, fading linearly to nothing at explosionRadius (0 means no fade).
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            var d = transform.position - explosionPosition; var dist = d.magnitude;
            if (explosionRadius > 0f && dist > explosionRadius) return;
            var fade = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            // Unity applies the push at a point on the body, which can add spin, and takes an
            // upwards modifier. Here it is a plain force along the line from the explosion, with
            // no torque.
            AddForce((dist > 0f ? d / dist : Vector3.up) * explosionForce * fade);
        }

        internal void Integrate(float dt)
        {
            if (m_IsKinematic) { pending = Vector3.zero; return; }
            var v = velocity + pending;
            pending = Vector3.zero;
            if (m_UseGravity) v += Physics.gravity * dt;
            velocity = v * Mathf.Clamp01(1f - m_Drag * dt);
            transform.position += velocity * dt;
            var w = angularVelocity;
            if (w.sqrMagnitude > 0f) transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w.normalized) * transform.rotation;
        }
    }
}
