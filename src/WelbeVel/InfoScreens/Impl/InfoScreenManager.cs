/*
 * A singleton that opens and closes whichever overlay last registered itself through
 * SetCurrentState, and treats that overlay as its current state.
 */
using UnityEngine;
using WelbeVel.States.Impl.Unity;
using WelbeVel.States.Api;
using WelbeVel.InfoScreens.Api;

namespace WelbeVel.InfoScreens.Impl
{
	public partial class InfoScreenManager : StateMachineBase, IShowable
	{
		#region FIELDS
		private static 	InfoScreenManager 	_instance;
		private 		bool 				_isShowing;
		#endregion


		#region CONSTRUCTOR
		public InfoScreenManager(){
		
		}
		#endregion


		#region PROPERTIES
		public static 	InfoScreenManager 	Instance{
			get{ return InfoScreenManager._instance; }
		}
		public 			bool 				IsShowing{
			get{ return this._isShowing; }
		}
		#endregion


		#region METHODS
		protected 	virtual	void		Awake(){
			if(InfoScreenManager._instance != null) Destroy(gameObject);
			else InfoScreenManager._instance	= this;
		}


		public 					void 		Toggle(){
			if(!this._isShowing) Show();
			else Hide();
		}

		public 	virtual 		void 		Show(){
			this._isShowing = true;
			// Switching to the stored state exits it and then enters it, so the overlay gets Hide
			// followed by Show.
			SwitchState(this._currentState);
		}

		public 	virtual 		void 		Hide(){
			this._isShowing = false;
			// Exits the overlay without entering anything; the reference is kept so the next Show
			// reopens it.
			SwitchState((IState)null);
		}


		/// <summary>
		/// Only swaps the reference, so neither state gets an Exit or Enter call.
		/// </summary>
		public 	virtual 		void 		SetCurrentState(IState state){
			this._currentState = state;
		}
		#endregion
	}
}
