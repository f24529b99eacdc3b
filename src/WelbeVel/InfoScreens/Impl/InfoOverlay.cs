/*
 * Shows and hides one overlay screen through a two-state machine, and lets InfoScreenManager drive
 * the overlay as one of its own states. Awake builds the hide and show states around the screen's
 * IScreen. On enable, the overlay waits two frames, registers itself as the manager's current
 * state and then matches the manager's showing flag. Enter and Exit map onto Show and Hide.
 */
using UnityEngine;
using System;
using System.Collections;
using WelbeVel.States.Impl.Unity;
using WelbeVel.States.Api;
using WelbeVel.InfoScreens.Api;
using WelbeVel.Analytics;

namespace WelbeVel.InfoScreens.Impl
{
	public partial class InfoOverlay : StateMachineBase, IShowable, IState
	{
		public GameObject Screen;
		private IScreen _screen;
		private bool _isShowing;


		public bool IsShowing{
			get{ return this._isShowing; }
		}


		protected 	virtual	void 	Awake(){
			if(this.Screen == null) throw new NullReferenceException("Screen");
			this._screen = this.Screen.GetComponent<IScreen>();

			// The order of AddState matters: the hide state gets index 0 and the show state index
			// 1, and Hide and Show switch to them by those numbers.
			HideState hideState = new HideState(this._screen);
			ShowState showState = new ShowState(this._screen);

			AddState(hideState);
			AddState(showState);
		}


		protected virtual void OnEnable(){
			StartCoroutine("DelayCall");
		}

		protected virtual void OnDisable(){
			if(this._isShowing) Hide();
		}

		/// <summary>
		/// By the time this resumes, two frames have ended, so other objects enabled in the same
		/// frame have already run their Awake.
		/// </summary>
		private IEnumerator DelayCall(){
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			DelayedCall();
		}

		protected virtual void DelayedCall(){
			InfoScreenManager.Instance.SetCurrentState(this);
			if(InfoScreenManager.Instance.IsShowing && !this._isShowing) Show();
			else if(!InfoScreenManager.Instance.IsShowing && this._isShowing) Hide();
		}


		public virtual void 	Hide(){
			this._isShowing = false;
			SwitchState(0);
		}


		public virtual void 	Show(){
			this._isShowing = true;
			SwitchState(1);
			if(!string.IsNullOrEmpty(base.AnalyticsScreenID)) { AnalyticsManager.CreateScreen(base.AnalyticsScreenID); }
		}

		public virtual void Enter ()
		{
			Show ();
		}

		public virtual void Execute ()
		{
		}

		public virtual void Exit ()
		{
			Hide ();
		}
	}
}
