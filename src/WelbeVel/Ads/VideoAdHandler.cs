/*
 * Keeps one handler as the static Instance and carries its GameObject across scene loads; each
 * handler that wakes overwrites Instance. IsRewardedVideoAvailable always reports false.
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

		private void Awake()
		{
			Instance = this;
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		}

		public void ShowRewardVideo (Action cb)
		{
		}

		public void ShowRewardVideo (Action onComplete, Action onFail, Action onStart = null)
		{
		}

		private void OnVideoClosed(object sender, EventArgs args)
		{
		}

		private void OnStartCallback(string value)
		{
		}

		private void OnVideoCompleted(object sender, Reward args)
		{
		}

		private void OnVideoFailed(string name)
		{
		}

		public bool IsRewardedVideoAvailable()
		{
			return false;
		}
	}
}
