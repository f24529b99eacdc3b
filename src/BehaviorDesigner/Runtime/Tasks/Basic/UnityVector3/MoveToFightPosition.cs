/*
 * NavMesh movement task that walks the agent to a fight position and succeeds on arrival. The
 * position is either set directly or picked at random from a transform list stored under
 * GlobalVariableName in the global variables. If that list is empty, the pick is retried each
 * update while the task keeps running.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks.Movement;
using UnityEngine.AI;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityVector3
{
    [TaskCategory("Movement")]
    [TaskDescription("Move from the current position to the target position.")]
    public partial class MoveToFightPosition : NavMeshMovement
    {
        public SharedBool GetPositionFromGlobalVariables;
        public SharedString GlobalVariableName;
        public SharedTransform FightPosition;
        private SharedTransformList allPositions;

        private int tankNumber;
        private bool initialised;
      
        public override void OnStart()
        {
            base.OnStart();

            if (GetPositionFromGlobalVariables.Value)
                GetData();
            else if (FightPosition.Value != null) { initialised = true; }
            else Debug.Log("Behavoir MoveToFightPosition: position not set ");
        }

        private void GetData()
        {
            allPositions = (SharedTransformList)GlobalVariables.Instance.GetVariable(GlobalVariableName.Value);

            if (allPositions.Value.Count > 0)
            {
                // Random.Range with int arguments excludes the maximum, so a list of 4 gives an
                // index from 0 to 3.
                FightPosition = allPositions.Value[Random.Range(0, allPositions.Value.Count)];
                initialised = true;
            }
        }

        // Update is called once per frame
        public override TaskStatus OnUpdate()
        {
            if (!initialised)
            {
                GetData();
                return TaskStatus.Running;
            }
            else
            {
                // The destination is reissued every update, so a moving fight transform is
                // followed.
                SetDestination(FightPosition.Value.position);

                // A squared distance under 5 means the agent is within about 2.24 units of the
                // spot.
                if (Vector3.SqrMagnitude(transform.position - FightPosition.Value.position) < 5f) // The agent has arrived
                {
                    Stop();
                    return TaskStatus.Success;
                }

                return TaskStatus.Running;
            }
        }
    }
}
