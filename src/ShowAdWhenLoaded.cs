/*
 * Wraps the mediation handler's interstitial and raises OnCloseCallBack or OnFailCallBack, which
 * LoadingScreen subscribes to. On an error, the fail event fires and the close event is
 * suppressed.
 */
using UnityEngine;
using System;
using System.Net;
using System.IO;

public partial class ShowAdWhenLoaded : MonoBehaviour, IShowAd
{
	#region Internal
	private bool firstRun = true;
	private bool error;
	private bool isPreLoad;

	private void Awake(){
	}

	private void Start(){
		if(this.firstRun){
			this.firstRun = false;
			this.Preload();
		}
	}

	public void Show(){
		this.error = false;
		ChiefMediationHandler.Instance.ShowInterstitial();
		this.isPreLoad = false;
	}

	private void OnError ()
	{
		this.error = true;
		// error is already set, so the OnClose call that follows raises nothing.
		if (this.OnFailCallBack != null) this.OnFailCallBack ();
		this.OnClose ();
	}


	private void OnClose ()
	{
		if (!this.error && this.OnCloseCallBack != null)
			this.OnCloseCallBack ();
	}

	private bool HasInternetConnection ()
	{
		WebClient webClient = null;
		Stream stream = null;
		try {
			webClient = new WebClient ();
			stream = webClient.OpenRead ("http://www.google.com"); 
			Debug.Log ("Internet Available");
			return true;
		} catch (WebException ex) {
			Debug.Log (ex);
			return false;
		} finally {
			// Both objects are disposed in finally whether or not the request succeeds; only
			// WebException becomes false, and other exceptions propagate.
			if (webClient != null)
				webClient.Dispose ();
			if (stream != null)
				stream.Dispose ();
		}
	}
	#endregion

	#region Events
	public event Action OnFailCallBack;
	public event Action OnCloseCallBack;
	#endregion
	#region Callbacks
	public void Preload ()
    {
		ChiefMediationHandler.Instance.RequestInterstitial();
	}

	private void OnReceive ()
	{
		this.isPreLoad = true;
	}
	#endregion

	public void ClearFailCallBack(){
		// Drops every subscriber at once, including the ones LoadingScreen added;
		// OnFakeLoadAndFailed and OnFakeLoadClose rely on this.
		this.OnFailCallBack = null;
	}

	public void ClearCloseCallBack(){
		this.OnCloseCallBack = null;
	}

	public void InvokeClose(){
		this.OnClose();
	}
}
