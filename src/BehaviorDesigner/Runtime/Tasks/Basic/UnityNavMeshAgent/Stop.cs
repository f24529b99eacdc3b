/*
 * Halts a NavMeshAgent's movement along its current path and succeeds in one tick. OnStart caches
 * the agent for the resolved target, and OnUpdate uses that cache, failing with a warning if the
 * target has no agent.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityNavMeshAgent
{
    [TaskDescriptionAttribute("Stop movement of this agent along its current path. Returns Success.")]
    [TaskCategoryAttribute("Basic/NavMeshAgent")]
    public partial class Stop : Action
    {
        [TooltipAttribute("The GameObject that the task operates on. If null the task GameObject is used.")]
        public SharedGameObject targetGameObject;
        /// <summary>
        /// Cached per target and reused across runs while prevGameObject matches.
        /// </summary>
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
            // Unlike ResetPath, the path itself is kept, so a later Resume can continue along it.
            this.navMeshAgent.Stop();
            return TaskStatus.Success;
        }

        public override void OnReset() => this.targetGameObject = null;
    }
}
