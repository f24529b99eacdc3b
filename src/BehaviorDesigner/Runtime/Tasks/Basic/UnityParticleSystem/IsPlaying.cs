/*
 * A conditional that succeeds while the target ParticleSystem is playing and fails otherwise.
 * OnStart caches the component when the target changes from prevGameObject, and OnUpdate rechecks
 * isPlaying on each evaluation, failing with a warning when none exists.
 */
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityParticleSystem
{
    [TaskCategoryAttribute("Basic/ParticleSystem")]
    [TaskDescriptionAttribute("Is the Particle System playing?")]
    public partial class IsPlaying : Conditional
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
            // A paused or stopped system fails here, and as with a missing component, only the
            // warning log separates the cases.
            return !this.particleSystem.isPlaying ? TaskStatus.Failure : TaskStatus.Success;
        }

        public override void OnReset() => this.targetGameObject = null;
    }
}
