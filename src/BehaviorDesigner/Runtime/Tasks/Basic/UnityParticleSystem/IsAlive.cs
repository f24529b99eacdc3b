/*
 * A conditional that succeeds while the target ParticleSystem is alive and fails otherwise.
 * OnStart caches the component for the resolved target, and OnUpdate checks it on every
 * evaluation, also failing with a warning when the target has no ParticleSystem.
 */
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityParticleSystem
{
    [TaskCategoryAttribute("Basic/ParticleSystem")]
    [TaskDescriptionAttribute("Is the Particle System alive?")]
    public partial class IsAlive : Conditional
    {
        [TooltipAttribute("The GameObject that the task operates on. If null the task GameObject is used.")]
        public SharedGameObject targetGameObject;
        private UnityEngine.ParticleSystem particleSystem;
        private GameObject prevGameObject;

        public override void OnStart()
        {
            var currentGameObject = base.GetDefaultGameObject(this.targetGameObject.Value);
            if (currentGameObject != this.prevGameObject)
            {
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
            // IsAlive() with no argument includes child systems, so a parent counts as alive while
            // any child still emits or has particles.
            return !this.particleSystem.IsAlive() ? TaskStatus.Failure : TaskStatus.Success;
        }

        public override void OnReset() => this.targetGameObject = null;
    }
}
