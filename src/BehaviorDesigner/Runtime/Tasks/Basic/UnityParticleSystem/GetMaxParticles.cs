/*
 * Stores the particle cap from the target ParticleSystem's main module into a shared float and
 * succeeds. OnStart caches the component per target, and OnUpdate reads the cap, failing with a
 * warning when the target has no ParticleSystem.
 */
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityParticleSystem
{
    [TaskDescriptionAttribute("Stores the max particles of the Particle System.")]
    [TaskCategoryAttribute("Basic/ParticleSystem")]
    public partial class GetMaxParticles : Action
    {
        [TooltipAttribute("The GameObject that the task operates on. If null the task GameObject is used.")]
        public SharedGameObject targetGameObject;
        [TooltipAttribute("The max particles of the ParticleSystem")]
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
            // maxParticles is an int converted to float for the shared variable; counts up to
            // 16,777,216 convert exactly, so a cap of 1000 stores 1000.0.
            this.storeResult.Value = this.particleSystem.main.maxParticles;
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
