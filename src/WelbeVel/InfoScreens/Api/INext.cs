/*
 * Something that can step forward to its next item.
 */
namespace WelbeVel.InfoScreens.Api
{
    public interface INext
    {
        void Next();
    }
}
