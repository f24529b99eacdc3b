/*
 * Keeps one handler as the static Instance and carries its GameObject across scene loads; each
 * handler that wakes overwrites Instance. It shows the rewarded video that ChiefMediationHandler
 * loads and calls back on start, on complete and on fail.
 */
using I2.Loc;
using System;
using GoogleMobileAds.Api;
using WelbeVel;
using UnityEngine;
using WelbeVel.Analytics;

namespace WelbeVel.Ads
{
	public partial class VideoAdHandler : MonoBehaviour
	{
		public static VideoAdHandler Instance;

		private Action onComplete;
		private Action onFail;
		private Action onStart;
		private bool showing;
		private bool rewarded;

		private void Awake()
		{
			Instance = this;
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);

			RewardBasedVideoAd video = RewardBasedVideoAd.Instance;
			video.OnAdStarted += (sender, args) => OnStartCallback(string.Empty);
			video.OnAdRewarded += OnVideoCompleted;
			video.OnAdClosed += OnVideoClosed;
		}

		public void ShowRewardVideo (Action cb)
		{
			ShowRewardVideo(cb, null);
		}

		/// <summary>
		/// Shows the rewarded video through ChiefMediationHandler. onComplete runs when it closes
		/// after playing to its end, onFail when none is ready or it closes early.
		/// </summary>
		public void ShowRewardVideo (Action onComplete, Action onFail, Action onStart = null)
		{
			this.onComplete = onComplete;
			this.onFail = onFail;
			this.onStart = onStart;

			if (!IsRewardedVideoAvailable())
			{
				OnVideoFailed("Reward based video ad is not ready yet");
				return;
			}

			showing = true;
			rewarded = false;
			ChiefMediationHandler.Instance.ShowRewardBasedVideo();
		}

		private void OnVideoClosed(object sender, EventArgs args)
		{
			if (!showing)
				return;

			showing = false;
			if (rewarded)
			{
				if (onComplete != null) onComplete();
			}
			else
				OnVideoFailed("Video closed before its end");

			ChiefMediationHandler.Instance.RequestRewardBasedVideo();
		}

		private void OnStartCallback(string value)
		{
			if (showing && onStart != null)
				onStart();
		}

		private void OnVideoCompleted(object sender, Reward args)
		{
			rewarded = true;
		}

		private void OnVideoFailed(string reason)
		{
			Debug.Log("Rewarded video failed: " + reason);
			if (onFail != null)
				onFail();
		}

		public bool IsRewardedVideoAvailable()
		{
			return RewardBasedVideoAd.Instance.IsLoaded();
		}
	}
}
