/*
 * Controls one kind of effect under the id that Instantiation sets. EffectHandlerBase leaves every
 * member of this interface abstract for its subclasses.
 */
using UnityEngine;

namespace WelbeVel.Effects.Api
{
    public interface IEffectHandler
    {
        int ID { get; }
        bool IsPlaying { get; }
        int CountAlive { get; }
        void Instantiation(int id);
        void Play();
        void Play(Vector3 position);
        void Play(Vector3 position, Quaternion rotation);
        void Pause();
        void Stop();
    }
}
