/*
 * Holds an ordered list of states and one current state. Switching calls Exit on the old state and
 * Enter on the new one, and ExecuteCurrentState then runs whichever state is current. Each public
 * method is virtual, so subclasses can override it.
 */
using System;
using System.Collections.Generic;
using WelbeVel.States.Api;

namespace WelbeVel.States.Impl
{
    public abstract class StateMachineBase : IStateMachine
    {
        protected List<IState> _states;
        protected IState _currentState;

        public StateMachineBase()
        {
            _states = new List<IState>();
        }

        public virtual void AddState(IState state)
        {
            this._states.Add(state);
        }

        public virtual void RemoveState(IState state)
        {
            // Removes only the first match, and leaves _currentState set even if it is the removed
            // state.
            this._states.Remove(state);
        }

        public virtual IEnumerator<IState> GetEnumerator()
        {
            return this._states.GetEnumerator();
        }

        public virtual int Count()
        {
            return this._states.Count;
        }

        public virtual IState GetState(int index)
        {
            // Valid indices run from 0 to Count - 1, so an empty list rejects every index.
            if (index < 0 || index > this._states.Count - 1)
                throw new ArgumentOutOfRangeException("index");

            return this._states[index];
        }

        public virtual IState GetCurrentState()
        {
            return this._currentState;
        }

        public virtual IState[] GetAllStates()
        {
            return this._states.ToArray();
        }

        public virtual void ExecuteCurrentState()
        {
            if (this._currentState != null)
                this._currentState.Execute();
        }

        public virtual void SwitchState(int index)
        {
            IState s = this.GetState(index);
            this.SwitchState(s);
        }

        /// <summary>
        /// Switching to the current state again still runs its Exit and then its Enter; a null
        /// state throws at Enter after the old state has already exited.
        /// </summary>
        public virtual void SwitchState(IState state)
        {
            if (this._currentState != null)
                this._currentState.Exit();

            this._currentState = state;
            this._currentState.Enter();
        }

    }
}
