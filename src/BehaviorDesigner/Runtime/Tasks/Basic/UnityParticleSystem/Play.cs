/*
 * Starts the target ParticleSystem and succeeds in one tick, without waiting for the effect to
 * finish. OnStart caches the component per target, and OnUpdate fails with a warning when none
 * exists.
 */
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityParticleSystem
{
    [TaskDescriptionAttribute("Play the Particle System.")]
    [TaskCategoryAttribute("Basic/ParticleSystem")]
    public partial class Play : Action
    {
        [TooltipAttribute("The GameObject that the task operates on. If null the task GameObject is used.")]
        public SharedGameObject targetGameObject;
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
            // Play() with no argument also starts child systems, and on a paused system it resumes
            // from the paused time.
            this.particleSystem.Play();
            return TaskStatus.Success;
        }

        public override void OnReset() => this.targetGameObject = null;
    }
}
