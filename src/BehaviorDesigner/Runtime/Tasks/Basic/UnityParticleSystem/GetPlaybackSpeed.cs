/*
 * Stores the target ParticleSystem's playback speed into a shared float and succeeds in one tick.
 * OnStart caches the component when the target differs from prevGameObject, and OnUpdate reads the
 * value, failing with a warning when no ParticleSystem exists.
 */
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityParticleSystem
{
    [TaskDescriptionAttribute("Stores the playback speed of the Particle System.")]
    [TaskCategoryAttribute("Basic/ParticleSystem")]
    public partial class GetPlaybackSpeed : Action
    {
        [TooltipAttribute("The GameObject that the task operates on. If null the task GameObject is used.")]
        public SharedGameObject targetGameObject;
        [TooltipAttribute("The playback speed of the ParticleSystem")]
        [RequiredField]
        public SharedFloat storeResult;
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
            // A value of 1 is normal speed, and 2 runs the simulation twice as fast.
            this.storeResult.Value = this.particleSystem.playbackSpeed;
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
