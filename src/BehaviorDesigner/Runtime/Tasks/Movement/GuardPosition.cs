/*
 * Keeps an agent at the spot it had when the task woke: drifting at least moveDistance away sends
 * it back, and it stops once within stopDistance.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Movement
{
    [TaskCategory("Movement")]
    [TaskDescription("Follows the specified target using the Unity NavMesh.")]
    [TaskIcon("Assets/Behavior Designer Movement/Editor/Icons/{SkinColor}FollowIcon.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/Movement/documentation.php?id=23")]
    public class GuardPosition : NavMeshMovement
    {
        [Tooltip("Start moving towards the target if the target is further than the specified distance")]
        public SharedFloat moveDistance = 2;
        public SharedFloat stopDistance;


        private bool hasMoved;
        private Vector3 startPosition;

        public override void OnAwake()
        {
            base.OnAwake();

            // Recorded in OnAwake, not OnStart, so restarts keep the original post.
            startPosition = transform.position;
            
            hasMoved = false;

        }

        public override void OnStart()
        {
            base.OnStart();
        }



        public override TaskStatus OnUpdate()
        {

            

            // SetDestination is called every update while the agent is at least moveDistance away.
            if((transform.position - startPosition).magnitude >= moveDistance.Value)
            {
                SetDestination(startPosition);
                hasMoved = true;
            }

            else if (hasMoved)
            {
                // Return success if the agent has stopped
                if ((transform.position - startPosition).magnitude < stopDistance.Value)
                {
                    // Example: moveDistance 2 and stopDistance 0.5 start a return at 2 units and
                    // stop it under 0.5.
                    Stop();
                    hasMoved = false;
         
                }
            }


            return TaskStatus.Running;
        }


       



        // Reset the public properties back to their original values
        public override void OnReset()
        {


            base.OnReset();
            moveDistance = 2;
        }
    }
}
