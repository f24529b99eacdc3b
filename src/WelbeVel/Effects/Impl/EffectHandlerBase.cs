/*
 * A scene component that plays one kind of effect under an id given by Instantiation; subclasses
 * say how it plays.
 */
using UnityEngine;
using WelbeVel.Effects.Api;

namespace WelbeVel.Effects.Impl
{
    public abstract class EffectHandlerBase : MonoBehaviour, IEffectHandler
    {
        public abstract int ID { get; }
        public abstract bool IsPlaying { get; }
        public abstract int CountAlive { get; }
        public abstract void Instantiation(int id);
        public abstract void Play();
        public abstract void Play(Vector3 position);
        public abstract void Play(Vector3 position, Quaternion rotation);
        public abstract void Pause();
        public abstract void Stop();
    }
}
