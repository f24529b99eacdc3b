/*
 * Moves the convoy itself toward its target, optionally along a list of waypoints and only after
 * its escorts are in place. On awake it creates three empty marker objects under its root as
 * escort posts. While IsAlone is false, WaitForDefence holds movement until each agent in the
 * global Agents list stands near the marker with the same index. FollowRoute then retargets to the
 * current waypoint, and the follow block re-paths toward it.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Movement
{
    [TaskCategory("Movement")]
    [TaskDescription("Follows the specified target using the Unity NavMesh.")]
    [TaskIcon("Assets/Behavior Designer Movement/Editor/Icons/{SkinColor}FollowIcon.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/Movement/documentation.php?id=23")]
    public class ConvoyDestination : NavMeshMovement
    {
        [Tooltip("if the convoy is being defended use this to make a more accurate path")]
      public SharedBool useRouteToTarget = false;

        /// <summary>
        /// When true, defenceReady is set at start and no waiting happens.
        /// </summary>
        public SharedBool IsAlone = true;


        [Tooltip("Start moving towards the target if the target is further than the specified distance")]
        public SharedFloat moveDistance = 2;
        public SharedFloat stopDistance;

        /// <summary>
        /// Example: with 10 and the convoy at the origin, the markers sit at (2,0,10), (2,0,-10)
        /// and (-10,0,0).
        /// </summary>
        public SharedFloat DefencePositionsDistance = 10;

        [Tooltip("The GameObject that the agent is following")]
        public SharedGameObject target;
        public SharedGameObjectList RouteToTarget;
        public SharedGameObjectList DefendPositions;
        private List<GameObject> agentsCopy;
        private Vector3 lastTargetPosition;

        private bool hasMoved;


        /// <summary>
        /// Gates all movement in OnUpdate; this class never clears it once set.
        /// </summary>
        public bool defenceReady;
        private int agentsReady;

        private bool ArePositionsSet;

        /// <summary>
        /// Not reset in OnStart, so a restarted task resumes at the same waypoint.
        /// </summary>
        private int currentRouteIndex;


        public ConvoyDestination()
        {
            agentsCopy = new List<GameObject>();
        }

        public override void OnAwake()
        {
            base.OnAwake();

            SetDefencePositions();
        }


        public override void OnStart()
        {
            base.OnStart();
            // Offset past moveDistance on every axis so the first update treats the target as
            // moved.
            lastTargetPosition = target.Value.transform.position + Vector3.one * (moveDistance.Value + 1);
            hasMoved = false;

            if (useRouteToTarget.Value)
                _StopOnTaskEnd.Value = false;

            if (IsAlone.Value)
                defenceReady = true;
        }


        public override TaskStatus OnUpdate()
        {

            
            if (!IsAlone.Value && !defenceReady)
                WaitForDefence();

            // Runs before the follow block and replaces target with the current waypoint.
            if (useRouteToTarget.Value)
                FollowRoute();

           
            if (defenceReady)
            {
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
               
            }
            
            return TaskStatus.Running;
        }

        private void SetDefencePositions()
        {
            if(!ArePositionsSet)
            {

               
                // Template object cloned three times as children of the root, then destroyed.
                var obj = new GameObject();
                DefendPositions.Value.Add(Instantiate(obj, new Vector3(transform.position.x + 2, transform.position.y, transform.position.z + DefencePositionsDistance.Value), Quaternion.identity, transform.root));
                DefendPositions.Value.Add(Instantiate(obj, new Vector3(transform.position.x + 2, transform.position.y, transform.position.z - DefencePositionsDistance.Value), Quaternion.identity, transform.root));
                DefendPositions.Value.Add(Instantiate(obj, new Vector3(transform.position.x - DefencePositionsDistance.Value, transform.position.y, transform.position.z), Quaternion.identity, transform.root));
                Destroy(obj);
           
              
                ArePositionsSet = true;
            }
        }

        /// <summary>
        /// Pairs agent i with marker i and counts those within the square root of 50, about 7.07
        /// units. Defence is ready once every marker that has an agent is manned: with 2 agents
        /// and 3 markers, 2 in place are enough.
        /// </summary>
        private void WaitForDefence()
        {

            //wait for all the agents to get into position around the convoy
            var variableList = GlobalVariables.Instance.GetVariable("Agents") as SharedGameObjectList;
            agentsCopy = variableList.Value;

            if (agentsCopy.Count > 0)
            {
                agentsReady = 0;

                for (int i = 0; i < DefendPositions.Value.Count; i++)
                {

                    if (agentsCopy.Count <= i)
                        break;


                    if (Vector3.SqrMagnitude(variableList.Value[i].transform.position - DefendPositions.Value[i].transform.position) < 50)
                        agentsReady++;
                }

                if (agentsReady == Mathf.Min(agentsCopy.Count, DefendPositions.Value.Count))
                    defenceReady = true;
            }
            
        }

        /// <summary>
        /// Advances to the next waypoint once within about 7.07 units of the current one. Past the
        /// last waypoint, or while defence is not ready, it stops the agent every update.
        /// </summary>
        private void FollowRoute()
        {
            if (currentRouteIndex < RouteToTarget.Value.Count &&
                Vector3.SqrMagnitude(transform.position - RouteToTarget.Value[currentRouteIndex].transform.position) < 50)
            {
                if (currentRouteIndex == RouteToTarget.Value.Count)
                    Stop();
                else
                {

                    currentRouteIndex++;
                }
            
            }
           

            if(currentRouteIndex < RouteToTarget.Value.Count && defenceReady)
            {
                // Target now points at the waypoint, so the follow block chases it as well.
                target = RouteToTarget.Value[currentRouteIndex];

                SetDestination(target.Value.transform.position);
            }
            else
            {
                Stop();
            }
        }


        // Reset the public properties back to their original values
        public override void OnReset()
        {
            base.OnReset();
            target = null;
            moveDistance = 2;
        }
    }
}
