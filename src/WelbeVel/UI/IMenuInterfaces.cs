/*
 * Components on a menu panel that hear its state changes by name through MenuUtilitys.
 */
namespace WelbeVel.UI
{
    public interface IMenuOpen
    {
        void MenuOpen();
    }

    public interface IMenuClose
    {
        void MenuClose();
    }

    public interface IMenuDisable
    {
        void MenuDisable();
    }
}
