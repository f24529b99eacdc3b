/*
 * Shown and hidden like a screen, but it also reports whether it is showing.
 */
namespace WelbeVel.InfoScreens.Api
{
    public interface IShowable
    {
        bool IsShowing { get; }
        void Show();
        void Hide();
    }
}
