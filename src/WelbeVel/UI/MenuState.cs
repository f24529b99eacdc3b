/*
 * States a menu can be put in, from open to hidden.
 */
namespace WelbeVel.UI
{
    public enum MenuState
    {
        Open,
        Close,
        Disable,
        Visable,
        Hide
    }
}
