/*
 * A screen that shows or hides by activating or deactivating its own GameObject, and records which
 * one it did in IsShowing.
 */
using UnityEngine;
using WelbeVel.InfoScreens.Api;
using WelbeVel.Analytics;
using UnityEngine.Serialization;

namespace WelbeVel.InfoScreens.Impl
{
	public partial class InfoScreen : MonoBehaviour, IScreen, IShowable
	{
		private bool _isShowing;


		public bool IsShowing{
			get{ return this._isShowing; }
		}


		public virtual 	void 		Hide(){
			this._isShowing = false;
			gameObject.SetActive(false);
		}

		public virtual 	void 		Show(){
			this._isShowing = true;
			gameObject.SetActive(true);
		}
	}
}
