/*
 * Shifts a NavMeshAgent by a relative offset once per run and succeeds. OnStart caches the
 * target's agent, and OnUpdate passes the offset's current value to Move, failing with a warning
 * when no agent was found.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityNavMeshAgent
{
    [TaskDescriptionAttribute("Apply relative movement to the current position. Returns Success.")]
    [TaskCategoryAttribute("Basic/NavMeshAgent")]
    public partial class Move : Action
    {
        [TooltipAttribute("The GameObject that the task operates on. If null the task GameObject is used.")]
        public SharedGameObject targetGameObject;
        [TooltipAttribute("The relative movement vector")]
        public SharedVector3 offset;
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
            // The offset is relative to where the agent stands: (1, 0, 0) asks for a one-unit step
            // along X from its current position, not toward any destination.
            this.navMeshAgent.Move(this.offset.Value);
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            this.targetGameObject = null;
            // After a reset the offset is zero, so an unconfigured task succeeds without moving
            // the agent.
            this.offset = Vector3.zero;
        }
    }
}
