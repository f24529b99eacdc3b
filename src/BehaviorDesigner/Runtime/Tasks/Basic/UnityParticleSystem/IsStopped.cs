/*
 * A conditional that succeeds while the target ParticleSystem is stopped and fails otherwise.
 * OnStart caches the component per target, and OnUpdate rechecks isStopped on each evaluation,
 * failing with a warning when no ParticleSystem is found.
 */
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityParticleSystem
{
    [TaskCategoryAttribute("Basic/ParticleSystem")]
    [TaskDescriptionAttribute("Is the Particle System stopped?")]
    public partial class IsStopped : Conditional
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
            // Playing and paused systems both fail here, so IsStopped, IsPaused and IsPlaying each
            // succeed for a different state.
            return !this.particleSystem.isStopped ? TaskStatus.Failure : TaskStatus.Success;
        }

        public override void OnReset() => this.targetGameObject = null;
    }
}
