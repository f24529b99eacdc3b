/*
 * A conditional that succeeds while the target ParticleSystem is paused and fails otherwise.
 * OnStart caches the component per target, and OnUpdate rechecks isPaused on each evaluation,
 * failing with a warning when no ParticleSystem is found.
 */
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityParticleSystem
{
    [TaskCategoryAttribute("Basic/ParticleSystem")]
    [TaskDescriptionAttribute("Is the Particle System paused?")]
    public partial class IsPaused : Conditional
    {
        [TooltipAttribute("The GameObject that the task operates on. If null the task GameObject is used.")]
        public SharedGameObject targetGameObject;
        /// <summary>
        /// Cached per target.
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
            // A missing component and an unpaused system both yield Failure, so only the log tells
            // them apart.
            return !this.particleSystem.isPaused ? TaskStatus.Failure : TaskStatus.Success;
        }

        public override void OnReset() => this.targetGameObject = null;
    }
}
