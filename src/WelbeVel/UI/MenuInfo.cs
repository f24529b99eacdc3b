/*
 * Drives one menu panel between open, closed and disabled states. With no effects registered,
 * SetMenuState switches the panel's GameObject on or off, fires the matching UnityEvent and calls
 * OnEffectFinish at once. With effects, the panel stays active and each effect is started.
 * OnEffectFinish then comes through EffectFinish, which the effects raise through the handler that
 * AddEffect subscribes. IsPlayingEffect tells callers whether such a wait is pending.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace WelbeVel.UI
{

    [Serializable]
    public partial class MenuInfo
    {
        public RectTransform MenuRect;
        public UnityEvent MenuOpen;
        public UnityEvent MenuClosed;
        public UnityEvent MenuDisable;

        /// <summary>
        /// Pairs an effect with whether the menu still treats it as one to wait for.
        /// </summary>
        protected class EffectsInfo
        {
            public IMenuEffect Effect;
            public bool WaitForEffectFinish;
        }
        
        public MenuState MenuState { get; protected set; }
        public string Id;
        public string Name;
        public int menuOrder;
        public bool IsPlayingEffect { get; protected set; }

        /// <summary>
        /// Receives this menu when a state change is complete.
        /// </summary>
        public Action<MenuInfo> OnEffectFinish;

        public float TimeScale = 1;

        protected List<EffectsInfo> effects = new List<EffectsInfo>();

        public void AddEffect(IMenuEffect effect)
        {
            // Adding the same effect twice is ignored, so its finish handler is subscribed only
            // once.
            if (effects.Find(e => e.Effect == effect) == null)
            {
                effect.OnEffectFinish += EffectFinish;
                EffectsInfo info = new EffectsInfo();
                info.Effect = effect;
                effects.Add(info);
            }
        }

        public void RemoveEffect(IMenuEffect effect)
        {
            // Unsubscribing first does no harm when the effect was never added, since removing an
            // absent handler does nothing.
            effect.OnEffectFinish -= EffectFinish;
            int index = effects.FindIndex(e => e.Effect == effect);
            if (index != -1)
                effects.RemoveAt(index);
        }

        public void SetMenuState(MenuState state)
        {
            MenuState = state;
            if (effects.Count == 0)
            {
                MenuRect.gameObject.SetActive(state == MenuState.Open);
                IsPlayingEffect = false;
                switch (state)
                {
                    case MenuState.Open:
                        MenuUtilitys.InterfaceFunctionCall<IMenuOpen>(MenuRect,"MenuOpen",null);
                        InvokeMenuState(MenuOpen);
                        break;
                    case MenuState.Close:
                        MenuUtilitys.InterfaceFunctionCall<IMenuClose>(MenuRect,"MenuClose",null);
                        InvokeMenuState(MenuClosed);
                        break;
                    case MenuState.Disable:
                        MenuUtilitys.InterfaceFunctionCall<IMenuDisable>(MenuRect,"MenuDisable",null);
                        InvokeMenuState(MenuDisable);
                        break;
                }
                EffectFinishCallback();
            }
            else
            {
                // The panel is kept active for every state on this path, including close and
                // disable.
                MenuRect.gameObject.SetActive(true);
                bool waitForEffect = false;
                foreach (var e in effects)
                {
                    if (e == null)
                    {
                            continue;
                    }
                    switch (state)
                    {
                        case MenuState.Open:
                            e.Effect.MenuOpen();
                            // The interface call and the UnityEvent run once, with the first effect.
                            if (e == effects[0])
                            {
                                MenuUtilitys.InterfaceFunctionCall<IMenuOpen>(MenuRect,"MenuOpen",null);
                                InvokeMenuState(MenuOpen);
                            }
                            // A non-negative menuOrder moves the panel to that sibling position
                            // when it opens; a negative value keeps its place.
                            if (menuOrder >= 0)
                                MenuRect.SetSiblingIndex(menuOrder);
                            break;
                        case MenuState.Close:
                            e.Effect.MenuClose();
                            if (e == effects[0])
                            {
                                MenuUtilitys.InterfaceFunctionCall<IMenuClose>(MenuRect,"MenuClose",null);
                                InvokeMenuState(MenuClosed);
                            }
                            break;

                        case MenuState.Disable:
                            e.Effect.MenuDisable();
                            if (e == effects[0])
                            {
                                MenuUtilitys.InterfaceFunctionCall<IMenuDisable>(MenuRect,"MenuDisable",null);
                                InvokeMenuState(MenuDisable);
                            }
                            break;
                    }
                    e.WaitForEffectFinish = e.Effect.WaitforEffectToFinish;
                    if (e.WaitForEffectFinish)
                        waitForEffect = true;
                }
                // True only when at least one effect asked to be waited for; this path never calls
                // the finish callback itself.
                IsPlayingEffect = effects.Count == 0 || !waitForEffect ? false : true;
            }
        }

        protected void EffectFinish(IMenuEffect effect)
        {
            // The finished effect is no longer waited for; IsPlayingEffect is cleared and the
            // callback fires once no entry is still waited for.
            bool waitForEffect = false;
            foreach (var e in effects)
            {
                if (e.Effect == effect)
                    e.WaitForEffectFinish = false;
                if (e.WaitForEffectFinish)
                    waitForEffect = true;
            }
            if (waitForEffect)
                return;
            IsPlayingEffect = false;
            EffectFinishCallback();
        }

        protected void InvokeMenuState(UnityEvent unityEvent)
        {
            // Menu events may be unassigned, so null ones are skipped.
            if (unityEvent != null)
                unityEvent.Invoke();
        }


        protected void EffectFinishCallback()
        {
            if (OnEffectFinish != null)
                OnEffectFinish.Invoke(this);
        }

    }
}
