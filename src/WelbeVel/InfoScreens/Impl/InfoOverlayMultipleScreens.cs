/*
 * An overlay with several pages, shown one at a time, that InfoScreenManager can drive as a state
 * and that Next and Prev step through. Awake resolves the overlay and each page to IScreen. It
 * registers the overlay hide and show states at 0 and 1, and a page hide and show pair at 2 and 3.
 * That pair is retargeted to the current page whenever the page changes.
 */
using UnityEngine;
using System;
using WelbeVel.States.Impl.Unity;
using WelbeVel.States.Api;
using WelbeVel.InfoScreens.Api;
using WelbeVel.Analytics;

namespace WelbeVel.InfoScreens.Impl
{
	public partial class InfoOverlayMultipleScreens : StateMachineBase, IShowable, IState, INext, IPrev
	{
		#region FIELDS
		public 	GameObject 		OverlayScreen;
		public 	InfoScreen[] 	Screens;
		private IScreen 		_overlayScreen;
		private IScreen[] 		_screens;
		private IScreen 		_currentScreen;
		private HideState 		_hideState;
		private ShowState 		_showState;
		private int 			_index;
		private bool 			_isShowing;
		#endregion


		#region CONSTRUCTOR
		public InfoOverlayMultipleScreens(){}
		#endregion


		#region PROPERTIES
		public bool IsShowing{
			get{ return this._isShowing; }
		}
		#endregion


		#region METHODS
		protected 	virtual	void 	Awake(){
			if(this.OverlayScreen == null) throw new NullReferenceException("OverlayScreen");
			this._overlayScreen	= this.OverlayScreen.GetComponent<IScreen>();

			if(this.Screens == null) throw new NullReferenceException("Screens");
			if(this.Screens.Length == 0) throw new IndexOutOfRangeException("Screens");
			this._screens = new IScreen[this.Screens.Length];

			for(int i = 0; i < this.Screens.Length; i++)
			{
				InfoScreen screen = this.Screens[i];
				// A null entry, or one without an IScreen, leaves an empty slot at that index.
				if(screen != null)
				{
					IScreen iScreen = screen.GetComponent<IScreen>();
					if(iScreen != null) this._screens[i] = iScreen;
				}
			}

			HideState overlayHideState		= new HideState(this._overlayScreen);
			ShowState overlayShowState		= new ShowState(this._overlayScreen);
			this._hideState					= new HideState(this._screens[this._index]);
			this._showState					= new ShowState(this._screens[this._index]);

			AddState(overlayHideState);
			AddState(overlayShowState);
			AddState(this._hideState);
			AddState(this._showState);
		}

		protected 	virtual	void 	OnEnable(){ 
			// Registers with the manager half a second of scaled time after enabling; it does not
			// sync its showing flag with the manager.
			Invoke("DelayedCall", 0.5f);
		}


		protected 			void 	DelayedCall(){
			InfoScreenManager.Instance.SetCurrentState(this);
		}

		protected 			void 	KeepInBounds(){
			// Clamps rather than wraps: with three pages, Next from index 2 gives 3, which is
			// clamped back to 2, and that page is switched to again.
			this._index = Mathf.Clamp(this._index, 0, this.Screens.Length - 1);
		}

		protected 			void 	SwitchScreen(){
			// Index 2 is entered while the page states still point at the old page; only then are
			// both retargeted, and index 3 is entered on the new page.
			SwitchState(2);
			this._currentScreen = this._screens[this._index];
			this._hideState.SetScreen(this._currentScreen);
			this._showState.SetScreen(this._currentScreen);
			SwitchState(3);
		}


		public 	virtual 	void 	Hide(){
			this._isShowing = false;
			SwitchState(this._hideState);
			SwitchState(0);
		}

		public 	virtual 	void 	Show(){
			this._isShowing = true;
			// Every Show starts again from the first page.
			this._index = 0;
			SwitchScreen();
			SwitchState(1);
			SwitchState(this._showState);
		}


		public virtual void Enter ()
		{
			Show();
		}

		public virtual void Execute ()
		{
		}

		public virtual void Exit ()
		{
			Hide ();
		}

		public 		virtual		void Next(){
			this._index++;
			KeepInBounds();
			SwitchScreen();
		}

		public 		virtual		void Prev(){
			this._index--;
			KeepInBounds();
			SwitchScreen();
		}
		#endregion
	}
}
