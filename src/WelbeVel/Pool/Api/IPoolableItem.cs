/*
 * An object an IPool hands out and takes back: its GameObject and Transform, owning pool, state
 * flags, enable and disable calls, and an OnReady event.
 */
using System;
using UnityEngine;

namespace WelbeVel.Pool.Api
{
    public interface IPoolableItem
    {
        event Action OnReady;
        GameObject GameObject { get; }
        Transform Transform { get; }
        bool IsAlive { get; }
        IPool Pool { get; }
        bool IsAutomatic { get; }
        bool IsEnabled { get; }
        void SetAutomaticState(bool state, IPool pool);
        void ResetState();
        void Enable();
        void Disable();
        void Ready();
    }
}
