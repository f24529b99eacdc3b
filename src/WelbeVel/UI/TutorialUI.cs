/*
 * Paged tutorial built on UISwitchMenu that opens by itself only until it has been shown once. A
 * SecurePlayerPrefs int keyed by the GameObject name plus "_TutorialUI" records this. Awake reads
 * the flag and hides everything if it is unset; OnEnable then opens the pages on the first
 * showing. Cancel buttons and Next past the last page close it.
 */
using UnityEngine;
using WelbeVel;
using WelbeVel.Analytics;

namespace WelbeVel.UI
{
    public partial class TutorialUI : UISwitchMenu
    {
        public UIButton[] CancelButtons;
        public bool Active;

        private bool _unlocked;

        protected override void Awake()
        {
            // Awake replaces the base Awake, so buttons are registered here and no initial
            // SetSelection runs.
            RegisterButtons();
            _unlocked = SecurePlayerPrefs.GetInt(gameObject.name + "_TutorialUI", 0) == 1;
            if (!_unlocked)
            {
                SetButtonStateToAll(ButtonState.HideButton, false);
                DisableAllMenus();
            }
        }

        protected virtual void OnEnable()
        {
            foreach (var b in CancelButtons)
                if (b != null)
                    b.onClick.AddListener(OnClick);

            // With the flag set, enabling only hides the pages and buttons.
            ShowTutorial(!_unlocked);
        }

        protected virtual void OnDisable()
        {
            foreach (var b in CancelButtons)
                if (b != null)
                    b.onClick.RemoveListener(OnClick);
        }

        public void ShowTutorial(bool enable)
        {
            // The stored flag changes but _unlocked does not, so during this object's lifetime
            // every opening rewrites the flag and sends the analytics screen again.
            if (!_unlocked)
            {
                if (enable)
                {
                    SecurePlayerPrefs.SetInt(gameObject.name + "_TutorialUI", 1);
                    AnalyticsManager.CreateScreen(gameObject.name + " Tutorial finish");
                }
            }

            if (enable)
            {
                SetButtonStateToAll(ButtonState.HideButton, true);
                SetSelection(0);
            }
            else
            {
                SetButtonStateToAll(ButtonState.HideButton, false);
                DisableAllMenus();
            }
            Active = enable;
        }

        protected virtual void OnClick()
        {
            ShowTutorial(false);
            Debug.Log("TutorialUI");
        }

        public override void Next()
        {
            // Unlike the base, stepping past the last page closes the tutorial instead of looping:
            // with 3 pages, Next at index 2 gives 3, which is not below 3, so it closes.
            if (selectedIndex + 1 < MaxSelection)
                SetSelection(selectedIndex + 1);
            else
                ShowTutorial(false);
        }

        public override void Previous()
        {
            // Stops at the first page and never wraps, whatever CanLoop is set to.
            if (selectedIndex - 1 >= 0)
                SetSelection(selectedIndex - 1);
        }
    }
}
