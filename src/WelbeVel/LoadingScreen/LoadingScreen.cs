/*
 * Loads a scene in the background with activation held back, and covers it with an overlay. The
 * scene is let in only after an interstitial closes or is found not to be loaded. Load starts the
 * async operation. Update watches its progress, handles the ad once at 0.9 and, when loading ends,
 * closes the overlay through SafetyClose. LoadFake runs the same overlay and ad flow with a random
 * counter instead of a scene.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace WelbeVel.LoadingScreen
{
	public partial class LoadingScreen : Singleton<LoadingScreen>
	{
		public GameObject OverLay;
		public GameObject BlackOverLay;
		public Image loadingBar;
		public bool EnableAd;
		public float SceneDelay;
		public float FakeLoad;
		public event Action OnAdClosedEvent;
		public event Action OnSafetyCloseEvent;
		private AsyncOperation async;
		private bool isVirtuallyDone;
		private bool isFakeLoading;
		private float lastAd;
		private IShowAd ad { get { return GetComponent<IShowAd>(); } }

		public LoadingScreen()
		{
			this.EnableAd = true;
			this.SceneDelay = 1;
		}

		protected override void Awake()
		{
			base.Awake ();
		}


		private void Start()
		{
			if (ChiefMediationHandler.Instance != null)
			{
				if (ChiefMediationHandler.Instance.LoadedBanner ())
					ChiefMediationHandler.Instance.RequestBanner (null);
			}
		}


		public float Progress{
			// AsyncOperation.progress runs from 0 to 1, but Unity holds it at 0.9 while
			// allowSceneActivation is off; it is 0 when no load is running.
			get{ return (this.async != null) ? this.async.progress : 0f; }
		}



		public void ShowLoadingScreen(){
			OverLay.SetActive (true);
		}

		public void HideLoadingScreen(){
			OverLay.SetActive (false);
		}



		public void Load(string levelName){
			// A second Load is ignored while one is still in progress.
			if(this.async != null && !this.async.isDone) return;
			this.isVirtuallyDone = false;
			if(ad != null){
				// Handlers are added on every Load and removed in ShowScene, so an ad's close or
				// failure lets the scene in after SceneDelay seconds.
				this.ad.OnCloseCallBack += OnAdClosed;
				this.ad.OnFailCallBack += OnAdFailClosed;
			}
			OverLay.SetActive(true);
            StartCoroutine( LoadScene(levelName) );
		}


		public void Load(int index){
			if(this.async != null && !this.async.isDone) return;
			this.isVirtuallyDone = false;
			if(ad != null){
				this.ad.OnCloseCallBack += OnAdClosed;
				this.ad.OnFailCallBack += OnAdFailClosed;
			}
			OverLay.SetActive(true);
			StartCoroutine( LoadSceneByIndex(index) );
		}


		IEnumerator LoadSceneByIndex(int index){
			this.async = SceneManager.LoadSceneAsync(index);
			// Keeps the loaded scene from replacing the current one until ShowScene sets this flag
			// to true.
			this.async.allowSceneActivation = false;
			yield return this.async;
		}



		IEnumerator LoadScene(string levelName){
			this.async = SceneManager.LoadSceneAsync(levelName);
			this.async.allowSceneActivation = false;
			yield return this.async;
		}

		private void OnAdFailClosed(){
			Debug.Log(this+" - OnAdFailClosed");
			Invoke("ShowScene", this.SceneDelay);
		}

		private void OnAdClosed(){
			Debug.Log(this+" - OnAdClosed");
			Invoke("ShowScene", this.SceneDelay);
		}
		private void ShowScene(){
			Debug.Log("Showing Next Scene");
			this.async.allowSceneActivation = true;
			if(this.ad != null){
				this.ad.OnCloseCallBack -= OnAdClosed;
				this.ad.OnFailCallBack -= OnAdFailClosed;
			}
		}

		private void ShowAdInvoked(){
			// Cooldown of 180 real-time seconds: with lastAd at 100 and the clock at 250, 280 is
			// not below 250, so the overlay closes after 0.1 s instead of 2 s.
			if(this.lastAd + 180f < Time.realtimeSinceStartup){
				Debug.Log ("[interstitial] number 3!");
				if(this.ad != null) this.ad.Show();
				SetAdCooldown();
				UnscaledInvoke("SafetyClose", 2f);
			}else{
				if(this.ad != null) this.ad.InvokeClose();
				UnscaledInvoke("SafetyClose", 0.1f);
			}
		}

		public void SetAdCooldown(){
			this.lastAd = Time.realtimeSinceStartup;
		}

		private void Update(){
			if(this.isFakeLoading){
				// Adds 0 to 20 per frame, so reaching 100 takes at least five frames.
				this.FakeLoad += UnityEngine.Random.value * 20f;
				if(this.FakeLoad >= 100){
					Debug.Log ("Show black overlay!");
					this.isFakeLoading = false;
					Invoke ("ShowAdInvoked", 0.2f);
				}
			}else{
				if(this.async != null)
				this.loadingBar.fillAmount = this.async.progress;

				// isVirtuallyDone makes this branch run once per load; each Load resets it.
				if(!this.isVirtuallyDone && async != null && this.async.progress >= 0.9f)
				{
					Debug.Log ("[interstitial] number 1!");
					if (ChiefMediationHandler.Instance.interstitial.IsLoaded ())
					{
						BlackOverLay.SetActive (true);
						UnscaledInvoke ("SafetyClose", 5f);	// in case of failure to invoke OnAdClosed
						ChiefMediationHandler.Instance.ShowInterstitial();
						ChiefMediationHandler.Instance.RequestInterstitial();

					}
					else
					{
						ChiefMediationHandler.Instance.RequestInterstitial();
						// With no loaded ad, the scene is let in at once.
						ShowScene();
					}

					this.isVirtuallyDone = true;
				}

				if(this.async != null && this.async.isDone)
				{
					// The overlay closes after 0.4 unscaled seconds. async is cleared so that a
					// new Load is accepted and Progress drops back to 0.
					UnscaledInvoke("SafetyClose", 0.4f);
					this.async = null;
				}
			}
		}

		/// <summary>
		/// With forceAd and a loaded interstitial, the ad is shown directly and the fake counter is
		/// not started. Otherwise the counter runs and the ad step follows from Update. cb is
		/// subscribed to both the close and the fail event, until the first of them.
		/// </summary>
		public void LoadFake(Action cb = null, bool forceAd=false){
			this.FakeLoad = 0;
			if(this.ad != null){
				if(cb != null){
					this.ad.OnCloseCallBack += cb;
					this.ad.OnFailCallBack += cb;
				}
				this.ad.OnCloseCallBack += OnFakeLoadClose;
				this.ad.OnFailCallBack += OnFakeLoadClose;
			}
			OverLay.SetActive(true);
			if (forceAd) {
				Debug.Log ("[interstitial] number 2!");
				if (ChiefMediationHandler.Instance.interstitial.IsLoaded ()) {
					ChiefMediationHandler.Instance.ShowInterstitial ();
					ChiefMediationHandler.Instance.RequestInterstitial ();
				} else {
					ChiefMediationHandler.Instance.RequestInterstitial ();
					isFakeLoading = true;
				}
			} else {
				this.isFakeLoading = true;
			}
		}

		private void OnFakeLoadAndFailed(){
			Debug.Log("FAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAIL");
			this.UnscaledInvoke("SafetyClose", this.SceneDelay);
			this.ad.ClearCloseCallBack();
			this.ad.ClearFailCallBack();
			this.isFakeLoading = false;
			if(this.OnAdClosedEvent != null) this.OnAdClosedEvent();
		}

		private void OnFakeLoadClose(){
			this.ad.ClearCloseCallBack();
			this.ad.ClearFailCallBack();
			this.isFakeLoading = false;
			if(this.OnAdClosedEvent != null) this.OnAdClosedEvent();
			this.UnscaledInvoke("SafetyClose", 0.1f);
		}



		public void SafetyClose(){
			Debug.Log("SafetyClose");
			this.OverLay.SetActive(false);
			BlackOverLay.SetActive (false);
			// Puts time scale back to 1 in case the game was paused.
			Time.timeScale = 1;

			Debug.LogWarning ("<color=green>Used to hide Heyzap banner here</color>");

			if(this.OnSafetyCloseEvent != null) this.OnSafetyCloseEvent();
		}

		public void UnscaledInvoke(string functionName, float delay){
			// The coroutine polls Time.unscaledTime, so the delay elapses even with timeScale at
			// 0. The named method is then called through SendMessage on this GameObject's
			// components, which also reaches private methods.
			StartCoroutine(this.InvokeRealTimeHelper(functionName, delay));
		}

		IEnumerator InvokeRealTimeHelper(string functionName, float delay) {

			float pauseEndTime = Time.unscaledTime + delay;
			while (Time.unscaledTime < pauseEndTime) {
				yield return null;
			}
			this.SendMessage (functionName);
		}
	}
}
