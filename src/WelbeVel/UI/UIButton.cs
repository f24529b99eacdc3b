/*
 * The game's button: a Button with a label, a selected flag that a toggle button flips on each
 * click (before the other listeners hear it), and SetButtonState to select, hide, disable or
 * switch it off by a ButtonState.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.UI
{
    public class UIButton : Button
    {
        public Text Text;
        public bool Toggle;
        public bool Selected;

        public bool Interactable
        {
            get { return interactable; }
            set { interactable = value; }
        }

        protected override void Awake()
        {
            base.Awake();
            onClick.AddListener(() => { if (Toggle) Selected = !Selected; });
        }

        public virtual void SetButtonState(ButtonState buttonState, bool value)
        {
            switch (buttonState)
            {
                case ButtonState.Selected:
                    Selected = value;
                    break;
                case ButtonState.HideButton:
                    foreach (var g in GetComponentsInChildren<Graphic>(true))
                        g.enabled = value;
                    interactable = value;
                    break;
                case ButtonState.DisableInteractable:
                    interactable = value;
                    break;
                case ButtonState.DisableObject:
                    gameObject.SetActive(value);
                    break;
            }
        }
    }
}
