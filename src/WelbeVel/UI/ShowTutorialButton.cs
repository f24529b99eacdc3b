/*
 * Lets one button open or advance the tutorial of whatever menu is showing. It follows
 * MenuManager's menu-changed event, looks for a TutorialUI on the new menu's rect, and sets
 * ActiveState on the button according to whether one was found. A click advances a tutorial that
 * is open, or opens a closed one.
 */
using UnityEngine;

namespace WelbeVel.UI
{
    public partial class ShowTutorialButton : MonoBehaviour
    {
        public ButtonState ActiveState;

        private UIButton _UIButton;
        private TutorialUI _currentTutorialUI;

        protected virtual void Awake()
        {
            _UIButton = GetComponent<UIButton>();
        }

        protected virtual void OnEnable()
        {
            _UIButton.onClick.AddListener(OnClick);
            // MenuManager.Instance must exist whenever this component is enabled.
            MenuManager.Instance.OnMenuChanged += OnMenuChanged;
        }

        protected virtual void OnDisable()
        {
            _UIButton.onClick.RemoveListener(OnClick);
            MenuManager.Instance.OnMenuChanged -= OnMenuChanged;
        }

        protected void OnMenuChanged(MenuInfo MenuInfo)
        {
            // A null MenuInfo keeps the previously found tutorial and button state.
            if(MenuInfo != null)
                _currentTutorialUI = MenuInfo.MenuRect.GetComponent<TutorialUI>();
         
            _UIButton.SetButtonState(ActiveState, _currentTutorialUI != null);
        }

        protected virtual void OnClick()
        {
            if (_currentTutorialUI != null)
            {
                if (_currentTutorialUI.Active)
                    _currentTutorialUI.Next();
                else
                    _currentTutorialUI.ShowTutorial(true);
            }
            Debug.Log("ShowTutorialButton");
        }
    }
}
