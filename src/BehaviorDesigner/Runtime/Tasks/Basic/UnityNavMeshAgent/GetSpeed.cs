/*
 * Copies the NavMeshAgent's configured maximum speed into a shared float and succeeds in one tick.
 * The agent is looked up in OnStart and cached against prevGameObject, so repeated runs on the
 * same target skip GetComponent.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityNavMeshAgent
{
    [TaskCategoryAttribute("Basic/NavMeshAgent")]
    [TaskDescriptionAttribute("Gets the maximum movement speed when following a path. Returns Success.")]
    public partial class GetSpeed : Action
    {
        [TooltipAttribute("The GameObject that the task operates on. If null the task GameObject is used.")]
        public SharedGameObject targetGameObject;
        /// <summary>
        /// Must be bound to a shared variable, since OnUpdate overwrites its Value.
        /// </summary>
        [SharedRequired]
        [TooltipAttribute("The NavMeshAgent speed")]
        public SharedFloat storeValue;
        private NavMeshAgent navMeshAgent;
        private GameObject prevGameObject;

        public override void OnStart()
        {
            var currentGameObject = base.GetDefaultGameObject(this.targetGameObject.Value);
            // A component added to the same target after the first lookup is not picked up,
            // because this branch is skipped while the target is unchanged.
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
            this.storeValue.Value = this.navMeshAgent.speed;
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            this.targetGameObject = null;
            this.storeValue = 0.0f;
        }
    }
}
