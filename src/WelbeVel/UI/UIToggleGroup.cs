/*
 * Keeps one of several UIButtons selected, like radio buttons, with optional next and previous
 * buttons. Each button's click is routed with its index to ButtonOnClick, which sets SelectedIndex
 * and raises OnSelected. SetSelection is the single place that updates selectedIndex, each
 * button's ButtonActiveState, SelectedButton and the state of the next and previous buttons. An
 * index of -1 means nothing is selected.
 */
using UnityEngine;
using UnityEngine.Events;

namespace WelbeVel.UI
{
    public partial class UIToggleGroup : MonoBehaviour
    {
        public UIButton[] UIButtons;
        public UIButton NextButton;
        public UIButton PreviousButton;
        public ButtonState ButtonActiveState;
        public bool InvertButtonActiveState;
        public ButtonState NextType;
        public ButtonState PreviousType;
        public bool AllowSwitchOff;
        public bool CanLoop;
        public event System.Action<int> OnSelected;
        [SerializeField] protected int selectedIndex;
        protected UIButton SelectedButton;

        public virtual int SelectedIndex
        {
            get
            {
                return selectedIndex;
            }
            set
            {
                // Selecting the current index again does nothing, so button states are not
                // reapplied.
                if (SelectedIndex != value)
                    SetSelection(value);
            }
        }

        protected virtual int MaxSelection
        {
            get
            {
                return (UIButtons == null) ? 0 : UIButtons.Length;
            }
        }

        protected virtual void Awake()
        {
            RegisterButtons();
            // selectedIndex holds its serialized starting value here, so the group opens on that
            // entry.
            SetSelection(SelectedIndex);
        }

        protected void RegisterButtons()
        {
            if (UIButtons != null)
            {
                for (int i = 0; i < UIButtons.Length; i++)
                {
                    UIButton btn = UIButtons[i];
                    if (btn == null)
                        continue;
                    btn.Toggle = false;
                    // The loop variable is copied because a for loop shares one variable, and
                    // without the copy every lambda would see the final value of i.
                    int tempIndex = i;
                    btn.onClick.AddListener(() => ButtonOnClick(tempIndex));
                }
            }

            if (NextButton != null)
                NextButton.onClick.AddListener(Next);

            if (PreviousButton != null)
                PreviousButton.onClick.AddListener(Previous);
        }

        protected virtual void ButtonOnClick(int index)
        {
            // With AllowSwitchOff, clicking the selected button 2 clears the selection to -1, yet
            // OnSelected still receives 2.
            SelectedIndex = (AllowSwitchOff && selectedIndex == index) ? -1 : index;
            if(OnSelected != null)
                OnSelected(index);
        }

        public virtual void SetButtonStateToAll(ButtonState buttonState, bool value)
        {
            // Unlike the other methods, this one needs UIButtons to be non-null.
            foreach (var btn in UIButtons)
                if (btn != null)
                    btn.SetButtonState(buttonState, value);
        }

        public virtual void SetSelection(int index)
        {
            // The index is stored before the null check, so it is kept even when there are no
            // buttons.
            selectedIndex = index;

            if (UIButtons == null)
                return;

            for (int i = 0; i < UIButtons.Length; i++)
            {
                UIButton btn = UIButtons[i];
                if (btn == null)
                    continue;

                // With InvertButtonActiveState, every button except the selected one gets the
                // state.
                btn.SetButtonState(ButtonActiveState, (InvertButtonActiveState) ? i != index : i == index);
            }

            // An index out of range, such as -1, leaves SelectedButton on the previous button.
            if (index >= 0 && index < UIButtons.Length)
                SelectedButton = UIButtons[index];

            // With 4 entries, index 3 turns NextType off and index 0 turns PreviousType off; when
            // CanLoop is set, both are left as they are.
            if (NextButton != null && !CanLoop)
                NextButton.SetButtonState(NextType, index < MaxSelection - 1);

            if (PreviousButton != null && !CanLoop)
                PreviousButton.SetButtonState(PreviousType, index > 0);
        }

        public virtual void Next()
        {
            if (selectedIndex + 1 < MaxSelection)
                SetSelection(selectedIndex + 1);
            else
            {
                // With 4 entries, Next at index 3 wraps to 0 only when CanLoop is set, and from -1
                // it goes to 0.
                if (CanLoop)
                    SetSelection(0);
            }
        }

        public virtual void Previous()
        {
            if (selectedIndex - 1 >= 0)
                SetSelection(selectedIndex - 1);
            else
            {
                // From index 0, or from -1, this wraps to the last index, MaxSelection - 1.
                if(CanLoop)
                    SetSelection(MaxSelection - 1);
            }
        }
    }
}
