/*
 * Pauses the target ParticleSystem and succeeds in one tick. OnStart caches the component when the
 * target changes from prevGameObject, and OnUpdate instead fails with a warning when no
 * ParticleSystem exists.
 */
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityParticleSystem
{
    [TaskCategoryAttribute("Basic/ParticleSystem")]
    [TaskDescriptionAttribute("Pause the Particle System.")]
    public partial class Pause : Action
    {
        [TooltipAttribute("The GameObject that the task operates on. If null the task GameObject is used.")]
        public SharedGameObject targetGameObject;
        /// <summary>
        /// Cached per target and reused across runs.
        /// </summary>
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
            // Pause() with no argument also pauses child systems, and live particles are frozen in
            // place rather than cleared.
            this.particleSystem.Pause();
            return TaskStatus.Success;
        }

        public override void OnReset() => this.targetGameObject = null;
    }
}
