/*
 * Stores whether the target ParticleSystem's emission module is enabled into a shared bool and
 * succeeds. OnStart caches the component per target, and OnUpdate reads the flag, failing with a
 * warning when the target has no ParticleSystem.
 */
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityParticleSystem
{
    [TaskDescriptionAttribute("Stores if the Particle System is emitting particles.")]
    [TaskCategoryAttribute("Basic/ParticleSystem")]
    public partial class GetEnableEmission : Action
    {
        [TooltipAttribute("The GameObject that the task operates on. If null the task GameObject is used.")]
        public SharedGameObject targetGameObject;
        [RequiredField]
        [TooltipAttribute("Is the Particle System emitting particles?")]
        public SharedBool storeResult;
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
            // This is the module's enabled flag, not whether particles are spawning now, so a
            // stopped system with emission enabled still stores true.
            this.storeResult.Value = this.particleSystem.emission.enabled;
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            this.targetGameObject = null;
            // A reset binds a new shared bool holding false.
            this.storeResult = false;
        }
    }
}
