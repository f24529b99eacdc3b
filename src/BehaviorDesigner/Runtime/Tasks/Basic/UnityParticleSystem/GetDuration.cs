/*
 * Copies the duration of the target ParticleSystem's main module into a shared float and succeeds.
 * OnStart caches the ParticleSystem for the resolved target, and OnUpdate reads it, failing with a
 * warning when none is found.
 */
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityParticleSystem
{
    [TaskCategoryAttribute("Basic/ParticleSystem")]
    [TaskDescriptionAttribute("Stores the duration of the Particle System.")]
    public partial class GetDuration : Action
    {
        [TooltipAttribute("The GameObject that the task operates on. If null the task GameObject is used.")]
        public SharedGameObject targetGameObject;
        [RequiredField]
        [TooltipAttribute("The duration of the ParticleSystem")]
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
            // The main module is read from the live system, so the value is current on each run;
            // for example, a 5 second system stores 5.
            this.storeResult.Value = this.particleSystem.main.duration;
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            this.targetGameObject = null;
            // A reset swaps in a new shared float holding 0.
            this.storeResult = 0.0f;
        }
    }
}
