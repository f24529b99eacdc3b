/*
 * Reads the NavMeshAgent's remaining distance along its current path into a shared float in a
 * single tick. OnStart resolves the target GameObject and caches its agent, and OnUpdate then
 * works only from that cache, so it fails with a warning when the target has no NavMeshAgent.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityNavMeshAgent
{
    [TaskDescriptionAttribute("Gets the distance between the agent's position and the destination on the current path. Returns Success.")]
    [TaskCategoryAttribute("Basic/NavMeshAgent")]
    public partial class GetRemainingDistance : Action
    {
        [TooltipAttribute("The GameObject that the task operates on. If null the task GameObject is used.")]
        public SharedGameObject targetGameObject;
        [SharedRequired]
        [TooltipAttribute("The remaining distance")]
        public SharedFloat storeValue;
        private NavMeshAgent navMeshAgent;
        private GameObject prevGameObject;

        public override void OnStart()
        {
            var currentGameObject = base.GetDefaultGameObject(this.targetGameObject.Value);
            // The comparison uses Unity's equality on UnityEngine.Object, so the GetComponent lookup
            // reruns only when the target differs from the previous one.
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
            // The value is sampled at this moment, and the task succeeds in the same tick without
            // ever returning Running.
            this.storeValue.Value = this.navMeshAgent.remainingDistance;
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            this.targetGameObject = null;
            this.storeValue = 0.0f;
        }
    }
}
