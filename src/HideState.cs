/*
 * A state that hides its screen on Enter; SetScreen lets the target be swapped, and a null screen
 * makes Enter do nothing.
 */
using WelbeVel.InfoScreens.Api;
using WelbeVel.States.Impl;

public class HideState : StateBase
{
    private IScreen _screen;

    public HideState(IScreen screen)
    {
        SetScreen(screen);
    }

    public void SetScreen(IScreen screen)
    {
        _screen = screen;
    }

    public override void Enter()
    {
        if (_screen != null)
        {
            _screen.Hide();
        }
    }
}
