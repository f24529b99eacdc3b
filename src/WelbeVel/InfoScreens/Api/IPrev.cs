/*
 * Something that can step back to its previous item.
 */
namespace WelbeVel.InfoScreens.Api
{
    public interface IPrev
    {
        void Prev();
    }
}
