/*
 * NavMesh movement task that each update steers the agent a fixed step directly away from the
 * target, and succeeds once the straight-line distance between them exceeds fleedDistance.
 */
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Movement
{
    [TaskDescription("Flee from the target specified using the Unity NavMesh.")]
    [TaskCategory("Movement")]
    [TaskIcon("Assets/Behavior Designer Movement/Editor/Icons/{SkinColor}FleeIcon.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/Movement/documentation.php?id=4")]
    public partial class Flee : NavMeshMovement
    {
        [Tooltip("The agent has fleed when the magnitude is greater than this value")]
        public SharedFloat fleedDistance = 20f;
        [Tooltip("The distance to look ahead when fleeing")]
        public SharedFloat lookAheadDistance = 5f;
        [Tooltip("The GameObject that the agent is fleeing from")]
        public SharedGameObject target;

        // Update is called once per frame
        public override TaskStatus OnUpdate()
        {
            // Uses the true magnitude, not the squared one, so fleedDistance is in world units.
            if (Vector3.Magnitude(transform.position - target.Value.transform.position) > fleedDistance.Value) // The agent has fleed!
            {
                return TaskStatus.Success;
            }

            SetDestination(Target());

            return TaskStatus.Running;
        }

        // Flee in the opposite direction
        private Vector3 Target()
        {
            // Example: agent at (0,0,0) and target at (3,0,4) give direction (-0.6,0,-0.8), so
            // lookAhead 5 yields (-3,0,-4); if both positions coincide, normalized returns zero
            // and the destination is the agent's own spot.
            return transform.position + (transform.position - target.Value.transform.position).normalized * lookAheadDistance.Value;
        }

        public override void OnReset()
        {
            base.OnReset();

            // Restores the inspector defaults and clears the target when the task is reset.
            fleedDistance = 20f;
            lookAheadDistance = 5f;
            target = null;
        }
    }
}
