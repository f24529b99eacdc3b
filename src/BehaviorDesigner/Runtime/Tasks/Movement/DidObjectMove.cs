/*
 * Conditional that records where the watched target stood when the task starts, then each update
 * measures how far it has moved since. It succeeds only while that displacement stays inside
 * WithinDistance and isStandingStill is set; a displacement inside MoveRadius starts the
 * StaysOnPosition coroutine.
 */
using BehaviorDesigner.Runtime; 
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BehaviorDesigner.Runtime.Tasks.Movement
{
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/Movement/documentation.php?id=11")]
    [TaskIcon("Assets/Behavior Designer Movement/Editor/Icons/{SkinColor}CanSeeObjectIcon.png")]
    [TaskCategory("Movement")]
    public partial class DidObjectMove : Conditional
	{
		public SharedFloat MoveRadius = 5;  
        public SharedFloat WithinDistance = 45;

        private float radius;
        private bool pauzeDistance;
        private bool isStandingStill;
        private float distance;
        private bool inRange;
        public SharedGameObject TargetObject;
        private Vector3 lastTargetLocation;

        public override void OnStart()
        {
            base.OnStart();
            if (TargetObject != null)
                lastTargetLocation = TargetObject.Value.transform.position;

            // Squared once here so OnUpdate can compare against SqrMagnitude without a square
            // root; MoveRadius 5 becomes 25.
            radius = MoveRadius.Value * MoveRadius.Value;
        }

        public override TaskStatus OnUpdate()
        {
            distance = Vector3.SqrMagnitude(TargetObject.Value.transform.position - lastTargetLocation);
 
            // Both sides are squared, so WithinDistance 45 is checked as 2025.
            if (distance < WithinDistance.Value * WithinDistance.Value)
                inRange = true;
            else
                inRange = false;
            
            if (inRange && distance < radius && !pauzeDistance)
            {
                // The flag lets the coroutine start only once, and nothing in this task clears it.
                pauzeDistance = true;
                StartCoroutine(StaysOnPosition());
            }

            if (inRange && isStandingStill)
                return TaskStatus.Success;

            return TaskStatus.Failure;
        }

        /// <summary>
        /// Gives the target a second; if it is then still inside MoveRadius of where it stood, it
        /// counts as standing still.
        /// </summary>
        private System.Collections.IEnumerator StaysOnPosition()
        {
            yield return new WaitForSeconds(1f);
            isStandingStill = Vector3.SqrMagnitude(TargetObject.Value.transform.position - lastTargetLocation) < radius;
        }
    }
}
