/*
 * Shows exactly one of three UIButton objects (active, inactive or selected) to match a State
 * value, and forwards clicks from the active and selected buttons to the OnClick delegate. Awake
 * applies the serialized starting state, and assigning ButtonState or calling SetState switches it
 * later. SetText writes the same label to all three buttons, so switching state never changes the
 * visible text.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace WelbeVel.UI
{
    public partial class ButtonStateGroup : MonoBehaviour
    {
        public UIButton ActiveButton;
        public UIButton InActiveButton;
        public UIButton SelectedButton;
        public Action OnClick;
        [SerializeField] protected State _buttonState;

        public State ButtonState
        {
            set{ 
                // The field is stored before SetState runs, so assigning None leaves ButtonState
                // reading None while the shown buttons keep their previous state.
                _buttonState = value;
                SetState(_buttonState);
            }
            get{ 
                return _buttonState;
            }
        }

        protected virtual void Awake()
        {
            SetState(_buttonState);
        }

        public virtual void SetState(State buttonState)
        {
            if(buttonState == State.None)
                return;

            _buttonState = buttonState;
            SetButtonActive(ActiveButton, buttonState == State.Active, true);
            // useEvent is false here, so the inactive button never forwards clicks.
            SetButtonActive(InActiveButton, buttonState == State.InActive, false);
            SetButtonActive(SelectedButton, buttonState == State.Selected, true);
        }

        public void SetText(string text)
        {
            if(ActiveButton != null)
                ActiveButton.Text.text = text;

            if(InActiveButton != null)
                InActiveButton.Text.text = text;

            if(SelectedButton != null)
                SelectedButton.Text.text = text;
        }

        protected virtual void SetButtonActive(UIButton button, bool value, bool useEvent = false)
        {
            if(button == null)
                return;

            button.gameObject.SetActive(value);

            // Listeners are added when a button is shown and removed when it is hidden, so only
            // the visible active or selected button raises OnClick.
            if(useEvent)
            {
                button.onClick.RemoveListener(OnButtonClick);
                if(value)
                    button.onClick.AddListener(OnButtonClick);
            }
        }

        protected virtual void OnButtonClick()
        {
            // OnClick stays null until something subscribes, so clicks are dropped until then.
            if(OnClick != null)
                OnClick();          
        }
    }
}
