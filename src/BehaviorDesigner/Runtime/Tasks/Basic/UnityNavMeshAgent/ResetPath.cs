/*
 * Clears the path of a NavMeshAgent taken either from the task's own GameObject or from the
 * resolved target. The agent is cached in OnStart and used by OnUpdate, which succeeds after
 * ResetPath or fails with a warning when no agent exists.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityNavMeshAgent
{
    [TaskDescriptionAttribute("Clears the current path. Returns Success.")]
    [TaskCategoryAttribute("Basic/NavMeshAgent")]
    public partial class ResetPath : Action
    {
        [TooltipAttribute("The GameObject that the task operates on. If null the task GameObject is used.")]
        public SharedGameObject targetGameObject;
        [TooltipAttribute("The GameObject that the task operates on. If null the task GameObject is used.")]
        public bool targetSelf;
        private NavMeshAgent navMeshAgent;
        private GameObject prevGameObject;

        public override void OnStart()
        {
            var currentGameObject = !this.targetSelf ? base.GetDefaultGameObject(this.targetGameObject.Value) : this.gameObject;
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
            this.navMeshAgent.ResetPath();
            return TaskStatus.Success;
        }

        /// <summary>
        /// Only the target is cleared, so targetSelf keeps its value across a reset.
        /// </summary>
        public override void OnReset() => this.targetGameObject = null;
    }
}
