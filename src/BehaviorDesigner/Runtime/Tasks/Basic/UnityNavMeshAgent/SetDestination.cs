/*
 * Asks a NavMeshAgent to path toward a shared world-space position and passes the request result
 * on as the task status. OnStart caches the agent for the resolved target, and OnUpdate then calls
 * SetDestination once per run.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityNavMeshAgent
{
    [TaskCategoryAttribute("Basic/NavMeshAgent")]
    [TaskDescriptionAttribute("Sets the destination of the agent in world-space units. Returns Success if the destination is valid.")]
    public partial class SetDestination : Action
    {
        [TooltipAttribute("The GameObject that the task operates on. If null the task GameObject is used.")]
        public SharedGameObject targetGameObject;
        [TooltipAttribute("The NavMeshAgent destination")]
        public SharedVector3 destination;
        private NavMeshAgent navMeshAgent;
        private GameObject prevGameObject;

        public override void OnStart()
        {
            var currentGameObject = base.GetDefaultGameObject(this.targetGameObject.Value);
            if (currentGameObject != this.prevGameObject) {
                this.navMeshAgent = currentGameObject.GetComponent<NavMeshAgent>();
                this.prevGameObject = currentGameObject;
            }
        }

        public override TaskStatus OnUpdate()
        {
            if (this.navMeshAgent == null) {
                Debug.LogWarning("NavMeshAgent is null");
                return TaskStatus.Failure;
            }
            // SetDestination returns false when the request fails, which becomes Failure; Success
            // means the request was accepted, not that the agent has arrived.
            return !this.navMeshAgent.SetDestination(this.destination.Value) ? TaskStatus.Failure : TaskStatus.Success;
        }

        public override void OnReset()
        {
            this.targetGameObject = null;
            // After a reset the destination is the world origin.
            this.destination = Vector3.zero;
        }
    }
}
