/*
 * Stores the loop setting from the target ParticleSystem's main module into a shared bool and
 * succeeds. The component is looked up in OnStart only when the target differs from
 * prevGameObject, and OnUpdate fails with a warning when none was found.
 */
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityParticleSystem
{
    [TaskDescriptionAttribute("Stores if the Particle System should loop.")]
    [TaskCategoryAttribute("Basic/ParticleSystem")]
    public partial class GetLoop : Action
    {
        [TooltipAttribute("The GameObject that the task operates on. If null the task GameObject is used.")]
        public SharedGameObject targetGameObject;
        [TooltipAttribute("Should the ParticleSystem loop?")]
        [RequiredField]
        public SharedBool storeResult;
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
            // This reports the setting only and says nothing about whether the system is playing.
            this.storeResult.Value = this.particleSystem.main.loop;
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            this.targetGameObject = null;
            // A reset leaves a new shared bool holding false.
            this.storeResult = false;
        }
    }
}
