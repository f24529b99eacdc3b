/*
 * A general state: none, active, inactive or selected.
 */
namespace WelbeVel.UI
{
    public enum State
    {
        None,
        Active,
        InActive,
        Selected
    }
}
