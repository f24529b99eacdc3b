/*
 * Writes a shared float into a NavMeshAgent's maximum acceleration, in units per second squared,
 * and succeeds. The agent is cached per target in OnStart and the value is read in OnUpdate, so a
 * shared variable changed between runs takes effect on the next run.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityNavMeshAgent
{
    [TaskDescriptionAttribute("Sets the maximum acceleration of an agent as it follows a path, given in units / sec^2. Returns Success.")]
    [TaskCategoryAttribute("Basic/NavMeshAgent")]
    public partial class SetAcceleration : Action
    {
        [TooltipAttribute("The GameObject that the task operates on. If null the task GameObject is used.")]
        public SharedGameObject targetGameObject;
        [TooltipAttribute("The NavMeshAgent acceleration")]
        public SharedFloat acceleration;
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
            // The value passes straight through with no range check; for example, 8 brings the
            // agent to a speed of 4 in about half a second.
            this.navMeshAgent.acceleration = this.acceleration.Value;
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            this.targetGameObject = null;
            this.acceleration = 0.0f;
        }
    }
}
