/*
 * Restarts a NavMeshAgent's movement along its current path and succeeds in one tick. OnStart
 * caches the agent from the resolved target, comparing against prevGameObject so the lookup
 * happens only when the target changes.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityNavMeshAgent
{
    [TaskDescriptionAttribute("Resumes the movement along the current path after a pause. Returns Success.")]
    [TaskCategoryAttribute("Basic/NavMeshAgent")]
    public partial class Resume : Action
    {
        [TooltipAttribute("The GameObject that the task operates on. If null the task GameObject is used.")]
        public SharedGameObject targetGameObject;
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
            // No destination is set here; this only lifts a stop on the path the agent already
            // holds.
            this.navMeshAgent.Resume();
            return TaskStatus.Success;
        }

        public override void OnReset() => this.targetGameObject = null;
    }
}
