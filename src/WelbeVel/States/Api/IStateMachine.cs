/*
 * Holds states by index, tracks the current state, runs it through ExecuteCurrentState, and
 * switches by index or by instance.
 */
namespace WelbeVel.States.Api
{
    public interface IStateMachine
    {
        void AddState(IState state);
        void RemoveState(IState state);
        int Count();
        IState GetState(int index);
        IState GetCurrentState();
        IState[] GetAllStates();
        void ExecuteCurrentState();
        void SwitchState(int index);
        void SwitchState(IState state);
    }
}
