/*
 * A screen that can be shown and hidden.
 */
namespace WelbeVel.InfoScreens.Api
{
    public interface IScreen
    {
        void Show();
        void Hide();
    }
}
