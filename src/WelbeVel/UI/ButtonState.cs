/*
 * Selects how UIButton.SetButtonState applies its flag: selection, hidden graphics,
 * interactability or whether the object is active.
 */
namespace WelbeVel.UI
{
    public enum ButtonState
    {
        Selected,
        HideButton,
        DisableInteractable,
        DisableObject
    }
}
