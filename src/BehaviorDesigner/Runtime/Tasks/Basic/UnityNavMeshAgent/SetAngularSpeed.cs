/*
 * Sets a NavMeshAgent's maximum turning speed, in degrees per second, from a shared float and
 * succeeds. OnStart caches the agent for the resolved target, and OnUpdate applies the value,
 * failing with a warning when the target lacks an agent.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityNavMeshAgent
{
    [TaskDescriptionAttribute("Sets the maximum turning speed in (deg/s) while following a path. Returns Success.")]
    [TaskCategoryAttribute("Basic/NavMeshAgent")]
    public partial class SetAngularSpeed : Action
    {
        [TooltipAttribute("The GameObject that the task operates on. If null the task GameObject is used.")]
        public SharedGameObject targetGameObject;
        [TooltipAttribute("The NavMeshAgent angular speed")]
        public SharedFloat angularSpeed;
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
            // With 180 the agent needs about one second to turn around fully, while the reset
            // value gives it a turning speed of 0.
            this.navMeshAgent.angularSpeed = this.angularSpeed.Value;
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            this.targetGameObject = null;
            this.angularSpeed = 0.0f;
        }
    }
}
