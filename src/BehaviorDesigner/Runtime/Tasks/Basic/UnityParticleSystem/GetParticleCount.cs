/*
 * Stores how many particles the target ParticleSystem currently has alive into a shared float and
 * succeeds. OnStart caches the component per target, and OnUpdate samples the count on each run,
 * failing with a warning when none is found.
 */
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityParticleSystem
{
    [TaskCategoryAttribute("Basic/ParticleSystem")]
    [TaskDescriptionAttribute("Stores the particle count of the Particle System.")]
    public partial class GetParticleCount : Action
    {
        [TooltipAttribute("The GameObject that the task operates on. If null the task GameObject is used.")]
        public SharedGameObject targetGameObject;
        [TooltipAttribute("The particle count of the ParticleSystem")]
        [RequiredField]
        public SharedFloat storeResult;
        private UnityEngine.ParticleSystem particleSystem;
        private GameObject prevGameObject;

        public override void OnStart()
        {
            var currentGameObject = base.GetDefaultGameObject(this.targetGameObject.Value);
            if (currentGameObject != this.prevGameObject) {
                this.particleSystem = currentGameObject.GetComponent<UnityEngine.ParticleSystem>();
                this.prevGameObject = currentGameObject;
            }
        }

        public override TaskStatus OnUpdate()
        {
            if (this.particleSystem == null) {
                Debug.LogWarning("ParticleSystem is null");
                return TaskStatus.Failure;
            }
            // The int count is converted to float: 250 live particles store 250.0, and a cleared or
            // finished system stores 0.
            this.storeResult.Value = this.particleSystem.particleCount;
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            this.targetGameObject = null;
            // A reset swaps in a shared float holding 0.
            this.storeResult = 0.0f;
        }
    }
}
