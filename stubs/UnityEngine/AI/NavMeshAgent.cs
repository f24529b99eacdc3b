// Stand-in for Unity's UnityEngine.AI.NavMeshAgent: walks straight to its destination at its speed each frame, turning to face it.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        [SerializeField] float m_Speed = 3.5f;
        [SerializeField] float m_AngularSpeed = 120f;
        [SerializeField] float m_Acceleration = 8f;
        [SerializeField] float m_StoppingDistance;
        [SerializeField] int m_AvoidancePriority = 50;
        Vector3 target;

        public float speed { get { return m_Speed; } set { m_Speed = value; } }
        public float angularSpeed { get { return m_AngularSpeed; } set { m_AngularSpeed = value; } }
        public float acceleration { get { return m_Acceleration; } set { m_Acceleration = value; } }
        public int avoidancePriority { get { return m_AvoidancePriority; } set { m_AvoidancePriority = value; } }
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public bool isStopped { get; set; }
        public bool hasPath { get; private set; }
        /// <summary>
        /// This is true whenever the component is active and enabled; Unity also requires the agent
        /// to stand on a baked NavMesh.
        /// </summary>
        public bool isOnNavMesh { get { return isActiveAndEnabled; } }
        public Vector3 velocity { get; set; }
        public Vector3 destination { get { return hasPath ? target : transform.position; } set { SetDestination(value); } }
        public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, target) : 0f; } }

        // The velocity the agent wants: straight at the destination at full speed, zero once within stoppingDistance.
        public Vector3 desiredVelocity
        {
            get
            {
                if (!hasPath || isStopped || remainingDistance <= m_StoppingDistance) return Vector3.zero;
                return (target - transform.position).normalized * m_Speed;
            }
        }

        public bool SetDestination(Vector3 target) { this.target = target; hasPath = true; return true; }
        public void ResetPath() { hasPath = false; velocity = Vector3.zero; }
        public void Stop() { isStopped = true; }
        public void Resume() { isStopped = false; }
        public void Move(Vector3 offset) { transform.position += offset; }
        public bool Warp(Vector3 newPosition) { transform.position = newPosition; ResetPath(); return true; }

        /// <summary>
        /// The agent moves straight at full speed, ignoring acceleration, the NavMesh and
        /// obstacles, unlike Unity's path-following agent. For example, speed 3.5 at 60 fps gives
        /// about 0.058 per frame, and the last step is cut so it stops at stoppingDistance.
        /// </summary>
        void Update()
        {
            var step = desiredVelocity;
            velocity = step;
            if (step == Vector3.zero) return;
            var move = step * Time.deltaTime;
            if (move.magnitude > remainingDistance - m_StoppingDistance) move = step.normalized * (remainingDistance - m_StoppingDistance);
            if (updatePosition) transform.position += move;
            var flat = new Vector3(step.x, 0f, step.z);
            if (updateRotation && flat.sqrMagnitude > 0f)
            {
                var to = Quaternion.LookRotation(flat); var from = transform.rotation;
                var angle = 2f * (float)System.Math.Acos(Mathf.Min(1f, Mathf.Abs(Quaternion.Dot(from, to)))) * Mathf.Rad2Deg;
                if (angle > 0f) transform.rotation = Quaternion.Slerp(from, to, Mathf.Min(1f, m_AngularSpeed * Time.deltaTime / angle));
            }
        }
    }
}
