/*
 * Keeps an ordered list of states plus a current state. It moves between states by exiting the
 * current one before entering the next. Indexes follow the order in which AddState was called.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using WelbeVel.States.Api;

namespace WelbeVel.States.Impl.Unity
{
	public abstract partial class StateMachineBase : MonoBehaviour, IStateMachine
	{
		#region FIELDS
		public 	string 				AnalyticsScreenID;
		protected List<IState> 		_states = new List<IState>();
		protected IState 			_currentState;
		#endregion


		#region METHODS
		public 	virtual	void 				AddState(IState state){ this._states.Add(state); }
		public 	virtual	int 				Count(){ return this._states.Count; }
		public 	virtual	IState[] 			GetAllStates(){ return this._states.ToArray(); }
		public 	virtual	IState 				GetCurrentState(){ return this._currentState; }

		public 	virtual IEnumerator<IState> GetEnumerator(){ return this._states.GetEnumerator(); }

		public 	virtual	IState 				GetState(int index){
			// The valid range is 0 to Count-1, so an empty list rejects every index.
			if(index < 0 || index > this._states.Count - 1) throw new ArgumentOutOfRangeException("index");
			return this._states[index];
		}

		public 	virtual	void 				RemoveState(IState state){ this._states.Remove(state); }


		public 	virtual	void 				ExecuteCurrentState(){
			if(this._currentState != null) this._currentState.Execute();
		}

		/// <summary>
		/// With null, the current state is exited but kept as current, which lets InfoScreenManager
		/// close an overlay and reopen it later.
		/// </summary>
		public 	virtual	void 				SwitchState(IState state){
			if(this._currentState != null) this._currentState.Exit();
			if(state != null)
			{
				this._currentState = state;
				this._currentState.Enter();
			}
		}

		public 	virtual	void 				SwitchState(int index){
			IState state = GetState(index);
			SwitchState(state);
		}
		#endregion
	}
}
