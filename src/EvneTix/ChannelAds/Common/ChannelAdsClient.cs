using System;
using UnityEngine;
using EvneTix.ChannelAds.Common;


namespace EvneTix.ChannelAds.Common
{
#if UNITY_ANDROID || UNITY_IOS
		public class  ChannelAdsClient : AndroidJavaProxy
		{
				private AndroidJavaObject AdsView;

				public ChannelAdsClient () : base (EvneTix.Channel.GarletraUtils.ChannelAdsListenerName)
				{
						AndroidJavaObject activity = new AndroidJavaClass (EvneTix.Channel.GarletraUtils.UnityActivityClassName).GetStatic<AndroidJavaObject> ("currentActivity");
						AdsView = new AndroidJavaObject (EvneTix.Channel.GarletraUtils.ChannelAdsClassName, activity, this);
				}

				public event EventHandler<EventArgs> OnAdLoaded;
				public event EventHandler<AdCallbackEventArgs> OnAdFailedToLoad;
                public event EventHandler<EventArgs> OnAdOpening;
                public event EventHandler<EventArgs> OnAdStarted;
                public event EventHandler<AdCallbackEventArgs> OnAdRewarded;
				public event EventHandler<EventArgs> OnAdClick;
				public event EventHandler<EventArgs> OnAdClosed;
				public event EventHandler<EventArgs> OnAdLeavingApplication;
				public event EventHandler<EventArgs> OnVideoCloseAfterComplete;
				public event EventHandler<EventArgs> OnFrequency;
				public event EventHandler<AdCallbackEventArgs> OnNetError;

				public void CreateChannelAds (object adUnitId)
				{
						CreateChannelAds (new object[] { adUnitId });
				}

				public void CreateChannelAds (object[] adUnitId)
				{
						AdsView.Call ("CreateChannelAds", adUnitId);
				}

				public void LoadChannelAds ()
				{
						AdsView.Call ("LoadChannelAds");
				}

				public bool IsLoaded ()
				{
						return AdsView.Call<bool> ("IsLoaded");
				}

				public bool IsCanShow ()
				{
						return AdsView.Call<bool> ("IsCanShow");
				}

				public void ShowChannelAds ()
				{
						AdsView.Call ("ShowChannelAds");
				}

				public void ShowChannelAds (string node)
				{
						AdsView.Call ("ShowChannelAds", node);
				}

				public void HideChannelAds ()
				{
						AdsView.Call ("HideChannelAds");
				}

				public void DestroyChannelAds ()
				{
						AdsView.Call ("DestroyChannelAds");
				}

                public string MediationAdapterClassName ()
                {
                        return AdsView.Call<string> ("MediationAdapterClassName");
                }

                public void onAdLoaded (string msg)
                {
						if (this.OnAdLoaded != null) {
								AdCallbackEventArgs args = new AdCallbackEventArgs () { Message = msg };
								this.OnAdLoaded (this, args);
						}
				}
        public void onAdFailedToLoad (string errorReason)
        {
            if (this.OnAdFailedToLoad != null) {
                AdCallbackEventArgs adCallBack = new AdCallbackEventArgs () { Message = errorReason };
                this.OnAdFailedToLoad (this, adCallBack);
            }
        }

                public void onAdOpening (string msg)
                {
						if (this.OnAdOpening != null) {
								AdCallbackEventArgs args = new AdCallbackEventArgs () { Message = msg };
								this.OnAdOpening (this, args);
						}
				}

                public void onAdStarted ()
                {
						if (this.OnAdStarted != null)
								this.OnAdStarted (this, EventArgs.Empty);
				}

                public void onAdOpening ()
                {
						if (this.OnAdOpening != null)
								this.OnAdOpening (this, EventArgs.Empty);
				}

				public void onAdLoaded ()
				{
						if (this.OnAdLoaded != null)
								this.OnAdLoaded (this, EventArgs.Empty);
				}

				public void onAdClosed ()
				{
						if (this.OnAdClosed != null)
								this.OnAdClosed (this, EventArgs.Empty);
				}

				public void onAdClick ()
				{
						if (this.OnAdClick != null)
								this.OnAdClick (this, EventArgs.Empty);
				}

				public void onAdClosed (string msg)
				{
						if (this.OnAdClosed != null) {
								AdCallbackEventArgs args = new AdCallbackEventArgs () { Message = msg };
								this.OnAdClosed (this, args);
						}
				}

        public void onAdRewarded (string type)
        {
            if (this.OnAdRewarded != null) {
                AdCallbackEventArgs adCallBack = new AdCallbackEventArgs () { Message = type };
                this.OnAdRewarded (this, adCallBack);
            }
        }

                public void onAdLeftApplication ()
                {
						if (this.OnAdLeavingApplication != null)
								this.OnAdLeavingApplication (this, EventArgs.Empty);
				}

				public void onVideoCloseAfterComplete ()
				{
						if (this.OnVideoCloseAfterComplete != null)
								this.OnVideoCloseAfterComplete (this, EventArgs.Empty);
				}

				public void onFrequency ()
				{
						if (this.OnFrequency != null)
								this.OnFrequency (this, EventArgs.Empty);
				}

				public void onNetError (string error)
				{
						if (this.OnNetError != null) {
								AdCallbackEventArgs args = new AdCallbackEventArgs () { Message = error };
								this.OnNetError (this, args);
						}
				}

				public T Call<T> (string _methodName)
				{
						return Call<T> (_methodName, new object[0]);
				}

				public T Call<T> (string _methodName, object[] _content)
				{
						return AdsView.Call<T> (_methodName, _content);
				}

				public void Call (string _methodName)
				{
						AdsView.Call (_methodName);
				}

				public void Call (string _methodName, object[] _content)
				{
						AdsView.Call (_methodName, _content);
				}

		}
#endif
}
