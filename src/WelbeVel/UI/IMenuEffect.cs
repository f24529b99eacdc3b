/*
 * An effect played when a menu opens, closes or is disabled; it raises OnEffectFinish when done.
 */
using System;

namespace WelbeVel.UI
{
    public interface IMenuEffect
    {
        event Action<IMenuEffect> OnEffectFinish;
        bool WaitforEffectToFinish { get; }
        void MenuOpen();
        void MenuClose();
        void MenuDisable();
    }
}
