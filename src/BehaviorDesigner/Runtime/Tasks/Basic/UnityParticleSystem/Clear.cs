/*
 * Removes every live particle from the target's ParticleSystem and succeeds in one tick. OnStart
 * caches the component for the resolved target, and OnUpdate instead fails with a warning when the
 * target has no ParticleSystem.
 */
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityParticleSystem
{
    [TaskCategoryAttribute("Basic/ParticleSystem")]
    [TaskDescriptionAttribute("Clear the Particle System.")]
    public partial class Clear : Action
    {
        [TooltipAttribute("The GameObject that the task operates on. If null the task GameObject is used.")]
        public SharedGameObject targetGameObject;
        /// <summary>
        /// Cached per target and reused while prevGameObject matches.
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
            // Clear does not stop emission, so a playing system keeps spawning new particles
            // afterwards.
            this.particleSystem.Clear();
            return TaskStatus.Success;
        }

        public override void OnReset() => this.targetGameObject = null;
    }
}
