/*
 * An effect instance with its transform, an alive flag and controls to play, pause and stop it.
 */
using UnityEngine;

namespace WelbeVel.Effects.Api
{
    public interface IEffect
    {
        Transform Transform { get; }
        bool IsAlive { get; }
        void Play();
        void Pause();
        void Stop();
    }
}
