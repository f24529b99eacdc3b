/*
 * Two kinds of message: Default and Okay.
 */
namespace WelbeVel.UI
{
    public enum MessageType
    {
        Default,
        Okay
    }
}
