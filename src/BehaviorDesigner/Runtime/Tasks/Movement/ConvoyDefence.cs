/*
 * Sends an escort agent to its post around a convoy and keeps it there. On the first update with
 * no posts known, it reads the DefencivePositions list from the convoy's BehaviorTree. It then
 * finds this agent's index in Agents and takes the post at that index as its target. The follow
 * logic re-paths when the target moves at least moveDistance and stops within stopDistance. A
 * frontTank instead heads for its target every update.
 */
using UnityEngine;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.Movement
{
    [TaskCategory("Movement")]
    [TaskDescription("Follows the specified target using the Unity NavMesh.")]
    [TaskIcon("Assets/Behavior Designer Movement/Editor/Icons/{SkinColor}FollowIcon.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/Movement/documentation.php?id=23")]
    public class ConvoyDefence : NavMeshMovement
    {
        [Tooltip("Start moving towards the target if the target is further than the specified distance")]
        public SharedFloat moveDistance = 2;
        public SharedFloat stopDistance;
        [Tooltip("The GameObject that the agent is following")]
        public SharedGameObject target;
        public SharedGameObject ConvoyToBeDefended;
        public SharedGameObjectList Agents;
        public SharedGameObjectList DefencivePositions;
        private GameObject assingedPosition;
        private Vector3 lastTargetPosition;
      
        private bool hasMoved;
        /// <summary>
        /// Stays 0 when this agent's root is not found in Agents.
        /// </summary>
        public int agentIndex; //this is the index in the agents list
        public bool moveToStartPosition;
        public bool frontTank;

        public override void OnStart()
        {
            base.OnStart();

            // Offset past moveDistance on every axis so the first update sees the target as moved;
            // with 2 the offset is (3,3,3), about 5.2 units.
            lastTargetPosition = target.Value.transform.position + Vector3.one * (moveDistance.Value + 1);
            hasMoved = false;
           
        }

        public override TaskStatus OnUpdate()
        {

            // Runs only while the list is empty; once it is filled, posts are not reassigned.
            if(DefencivePositions.Value.Count == 0 && ConvoyToBeDefended.Value != null)
            {
                var convoyBehaviorTree = ConvoyToBeDefended.Value.GetComponentInChildren<BehaviorTree>();


                var variableList = convoyBehaviorTree.GetVariable("DefencivePositions") as SharedGameObjectList;
                DefencivePositions.Value = variableList.Value;
                
                SetDefencePositions();
            }

            if(moveToStartPosition && !frontTank)
            {
                // Within 5 units of the post the agent stops, and this arrival check is switched
                // off.
                if(Vector3.SqrMagnitude(transform.position - assingedPosition.transform.position) < 25)
                {
                    Stop();
                    hasMoved = true;
                    moveToStartPosition = false;
                }
            }
            if (frontTank)
            {
                // Set every update, without the moveDistance check used below.
                SetDestination(target.Value.transform.position);
            }



            if (target != null && target.Value != null)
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
        /// Agents are matched by root GameObject. If the index is past the last post, no target is
        /// assigned and the old one is kept.
        /// </summary>
        private void SetDefencePositions()
        {
            var agent = new List<GameObject>();

            
            agent = Agents.Value;

            //find the index in the list
            for (int i = 0; i < Agents.Value.Count; i++)
            {
                if (agent[i] == this.transform.root.gameObject)
                    agentIndex = i;

            }

            //set the target position to that index in the positions
          
            if (agentIndex < DefencivePositions.Value.Count)
            {
                assingedPosition = DefencivePositions.Value[agentIndex].gameObject;
                // The post becomes the follow target, so the code in OnUpdate holds the agent at
                // it.
                target = assingedPosition;
                moveToStartPosition = true;
            }
               
        
            
        }

      



        // Reset the public properties back to their original values
        public override void OnReset()
        {
            base.OnReset();
            target = null;
            moveDistance = 2;
        }

        public override void OnEnd()
        {
            base.OnEnd();

            // Every end of this task is reported to EventManager.AgentKilled with this agent's
            // transform.
            EventManager.AgentKilled(transform);

        }
    }
}
