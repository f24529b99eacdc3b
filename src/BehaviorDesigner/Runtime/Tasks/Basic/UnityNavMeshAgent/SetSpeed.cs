/*
 * Sets a NavMeshAgent's maximum path-following speed from a shared float and succeeds in one tick.
 * OnStart caches the agent for the resolved target, skipping GetComponent when the target matches
 * prevGameObject, and OnUpdate applies the value or fails with a warning when no agent exists.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityNavMeshAgent
{
    [TaskCategoryAttribute("Basic/NavMeshAgent")]
    [TaskDescriptionAttribute("Sets the maximum movement speed when following a path. Returns Success.")]
    public partial class SetSpeed : Action
    {
        [TooltipAttribute("The GameObject that the task operates on. If null the task GameObject is used.")]
        public SharedGameObject targetGameObject;
        [TooltipAttribute("The NavMeshAgent speed")]
        public SharedFloat speed;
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
            // There is no clamping, so a speed of 3.5 lets the agent cover at most 3.5 units per
            // second along its path.
            this.navMeshAgent.speed = this.speed.Value;
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            this.targetGameObject = null;
            this.speed = 0.0f;
        }
    }
}
