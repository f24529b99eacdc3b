/*
 * Stores the current playback time of the target ParticleSystem, in seconds, into a shared float
 * and succeeds. OnStart caches the component per target, and OnUpdate samples the time on each
 * run, failing with a warning when none is found.
 */
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityParticleSystem
{
    [TaskCategoryAttribute("Basic/ParticleSystem")]
    [TaskDescriptionAttribute("Stores the time of the Particle System.")]
    public partial class GetTime : Action
    {
        [TooltipAttribute("The GameObject that the task operates on. If null the task GameObject is used.")]
        public SharedGameObject targetGameObject;
        [TooltipAttribute("The time of the ParticleSystem")]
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
            // For a looping 5 second system the time wraps, so it stays between 0 and 5 rather
            // than growing.
            this.storeResult.Value = this.particleSystem.time;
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
