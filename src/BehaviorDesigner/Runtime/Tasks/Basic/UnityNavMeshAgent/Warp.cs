/*
 * Teleports a NavMeshAgent to a shared world position and succeeds. The agent is cached in OnStart
 * for the resolved target, and OnUpdate warps it to the position's current value or fails with a
 * warning when no agent exists.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityNavMeshAgent
{
    [TaskCategoryAttribute("Basic/NavMeshAgent")]
    [TaskDescriptionAttribute("Warps agent to the provided position. Returns Success.")]
    public partial class Warp : Action
    {
        [TooltipAttribute("The GameObject that the task operates on. If null the task GameObject is used.")]
        public SharedGameObject targetGameObject;
        [TooltipAttribute("The position to warp to")]
        public SharedVector3 newPosition;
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
            // Unlike Move, this jumps straight to the given position instead of stepping from the
            // current one.
            this.navMeshAgent.Warp(this.newPosition.Value);
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            this.targetGameObject = null;
            // A reset points the warp at the world origin.
            this.newPosition = Vector3.zero;
        }
    }
}
