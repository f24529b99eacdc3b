/*
 * Chases a target but keeps to a zone of radius MoveRadius around the point where the task
 * started. Each update, WithinBounds checks distances against that zone and CheckIfAttacked picks
 * the target before the follow logic runs. With TargetInSight the agent is stopped whenever it is
 * outside the zone. Without it, a target outside the zone sends the agent back to start, and
 * chasing is suspended until it is within 5 units of it.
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

  
    public class FollowWithinBounds : NavMeshMovement
    {
        [Tooltip("Start moving towards the target if the target is further than the specified distance")]
        public SharedFloat moveDistance = 2;
        public SharedFloat stopDistance;
        public SharedFloat MoveRadius;
        [Tooltip("checks if the object can go back when the target dissapeared, use with: CanSeeObject")]
        public SharedBool TargetInSight;
        [Tooltip("The GameObject that the agent is following")]
        public SharedGameObject target;
        public SharedGameObject Target2;
        public SharedGameObject Targetplayer;
        private GameObject backupTarget;
        private Vector3 startPosition;
        private Vector3 lastTargetPosition;

        /// <summary>
        /// Both distances are squared and compared with MoveRadius squared; with MoveRadius 20 the
        /// limit is 400.
        /// </summary>
        private float distanceFromStart;
        private float targetDistanceFromStart;
        private bool hasMoved;

        /// <summary>
        /// While true, the follow block is skipped so it does not override the trip home.
        /// </summary>
        private bool returningToStart;

        public override void OnAwake()
        {
            base.OnAwake();

            // Sets target before OnStart copies it into backupTarget.
            CheckIfAttacked();
        }

        public override void OnStart()
        {
            base.OnStart();

            backupTarget = target.Value;
            startPosition = transform.position;
            // Falls back to Targetplayer for the first-move offset when no target is set.
            if(target.Value != null)
            lastTargetPosition = target.Value.transform.position + Vector3.one * (moveDistance.Value + 1);
            else if(Targetplayer.Value != null)
            lastTargetPosition = Targetplayer.Value.transform.position + Vector3.one * (moveDistance.Value + 1);


            hasMoved = false;
        }

        
       
        public override TaskStatus OnUpdate()
        {

            // Bounds and target are settled before the follow block reads them.
            WithinBounds();
            CheckIfAttacked();
           


            if (!returningToStart && target != null && target.Value != null)
            {
                // Return a task status of success once we've reached the target
                var targetPosition = target.Value.transform.position;
                // The target has moved if the magnitude exceeds the move distance
                if ((targetPosition - lastTargetPosition).magnitude >= moveDistance.Value)
                {
                    SetDestination(targetPosition);
                    lastTargetPosition = targetPosition;
                    hasMoved = true;
                }
                else if (hasMoved)
                {
                    // Return success if the agent has stopped
                    if ((targetPosition - transform.position).magnitude < stopDistance.Value)
                    {
                        Stop();
                        hasMoved = false;
                        lastTargetPosition = targetPosition;
                    }
                }
            }
            else if (Application.isEditor) { Debug.LogError("Target is null"); }

            
            // Follow is always a running task. It will be stopped if a conditional abort evaluates to true or
            // is stopped by the BehaviorTree
            return TaskStatus.Running;
        }


        /// <summary>
        /// Prefers Target2, then backupTarget, then Targetplayer. The first test is on the Target2
        /// variable, not its value, so a set variable holding null makes target null, and the
        /// second test then falls to the player.
        /// </summary>
        public void CheckIfAttacked()
        {
            if (Target2 != null)
                target.Value = Target2.Value;
            else
                target.Value = backupTarget;

            //if no gameobject has been attacked target goes back to player
            if (Target2.Value == null && target.Value == null)
                target.Value = Targetplayer.Value;
        }

        public void WithinBounds()
        {
            

            distanceFromStart = Vector3.SqrMagnitude(startPosition - transform.position);

            // With no target, the previous squared distance is kept.
            if(target.Value != null)
            targetDistanceFromStart = Vector3.SqrMagnitude(startPosition - target.Value.transform.position);


            if (TargetInSight.Value)
            {
                if (distanceFromStart > (MoveRadius.Value*MoveRadius.Value))
                {
                    Stop();
                }

            }
            else
            {
                if (targetDistanceFromStart > (MoveRadius.Value * MoveRadius.Value))
                {
                    SetDestination(startPosition);
                    hasMoved = false;
                    // Cleared below once the agent is within 5 units of start (25 squared).
                    returningToStart = true;
                }
                
            }




            if (returningToStart && distanceFromStart < 25)
                returningToStart = false;
               

        }




        // Reset the public properties back to their original values
        public override void OnReset()
        {


            base.OnReset();
            moveDistance = 2;
        }
    }
}
