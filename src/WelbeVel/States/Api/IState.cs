/*
 * A state with entry, repeated execution and exit steps.
 */
namespace WelbeVel.States.Api
{
    public interface IState
    {
        void Enter();
        void Execute();
        void Exit();
    }
}
