/*
 * Empty virtual Enter, Execute and Exit hooks, so a state overrides only the steps it needs.
 */
using WelbeVel.States.Api;

namespace WelbeVel.States.Impl
{
    public abstract class StateBase : IState
    {
        public virtual void Enter()
        {
        }

        public virtual void Execute()
        {
        }

        public virtual void Exit()
        {
        }

    }
}
