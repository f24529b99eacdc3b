/*
 * A MonoBehaviour that publishes itself as the static Instance used by LoadingScreen and
 * ShowAdWhenLoaded. It exposes entry points for banners, interstitials and rewarded videos,
 * alongside Google Mobile Ads event handlers. Each handler logs its event through print. The
 * interstitial close handler also requests the next interstitial and raises the close of the
 * loading screen's ad (IShowAd).
 */
using System;
using GoogleMobileAds.Api;//admob
using ArchimedsLab.MM;

using UnityEngine;
using UnityEngine.UI;
using WelbeVel.LoadingScreen;

public partial class ChiefMediationHandler : MonoBehaviour
{
	public static ChiefMediationHandler Instance;

	public InterstitialAd interstitial = new InterstitialAd (string.Empty);

	private BannerView bannerView;

	private bool bannerLoaded;

	private float deltaTime;

	private RewardBasedVideoAd rewardBasedVideo;

	private static string outputMessage;

	private void Awake ()
	{
		// Each Awake overwrites Instance, so the last handler to wake is the one other scripts
		// reach.
		ChiefMediationHandler.Instance = this;
	}

	public void Start ()
	{
		RequestBanner ();
		RequestInterstitial ();
		RequestRewardBasedVideo ();
	}

	public void Update ()
	{
		// An exponential moving average of frame time with weight 0.1: from 0.020 and a frame of
		// 0.030, it becomes 0.020 + 0.1 × 0.010 = 0.021.
		this.deltaTime += (Time.deltaTime - this.deltaTime) * 0.1f;
	}

	private AdRequest CreateAdRequest ()
	{
        return new AdRequest.Builder ().Build ();
    }


    public void RequestBanner (Action OnBannerLoaded=null)
    {
        DestroyBanner ();
        bannerView = new BannerView (string.Empty, AdSize.SmartBanner, AdPosition.Bottom);
        bannerView.OnAdLoaded += HandleAdLoaded;
        bannerView.OnAdLoaded += (sender, args) => {
            bannerLoaded = true;
            if (OnBannerLoaded != null) OnBannerLoaded ();
        };
        bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
        bannerView.OnAdOpening += HandleAdOpened;
        bannerView.OnAdClosed += HandleAdClosed;
        bannerView.OnAdLeavingApplication += HandleAdLeftApplication;
        bannerView.LoadAd (CreateAdRequest ());
    }

    public bool LoadedBanner ()
    {
        return bannerLoaded;
    }

    public void DestroyBanner ()
    {
        if (bannerView != null) bannerView.Destroy ();
        bannerView = null;
        bannerLoaded = false;
    }

    public void HideBanner ()
    {
		if (bannerView != null) bannerView.Hide ();
	}

	public void ShowBanner ()
	{
        if (bannerView != null) bannerView.Show ();
    }


    public void RequestInterstitial ()
    {       
		if (interstitial != null) interstitial.Destroy ();
		interstitial = new InterstitialAd (string.Empty);
		interstitial.OnAdLoaded += HandleInterstitialLoaded;
		interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
		interstitial.OnAdOpening += HandleInterstitialOpened;
		interstitial.OnAdClosed += HandleInterstitialClosed;
		interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;
		interstitial.LoadAd (CreateAdRequest ());
	}

	private void RequestNativeExpressAdView ()
	{
	}


	public void RequestRewardBasedVideo ()
	{
		// RewardBasedVideoAd is a singleton, so its handlers are joined only once.
		if (rewardBasedVideo == null)
		{
			rewardBasedVideo = RewardBasedVideoAd.Instance;
			rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
			rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
			rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
			rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
			rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
			rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
			rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
		}
		rewardBasedVideo.LoadAd (CreateAdRequest (), string.Empty);
	}

	public void ShowInterstitial ()
	{
		if (interstitial.IsLoaded ())
			interstitial.Show ();
	}

   

    public void ShowRewardBasedVideo ()
	{
		if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded ())
			rewardBasedVideo.Show ();
		else
			print ("Reward based video ad is not ready yet");
	}



    #region BannerAds callbacks
    public void HandleAdLoaded (object sender, EventArgs args)
    {
        print ("HandleAdLoaded event received");
    }

    /// <summary>
    /// AdFailedToLoadEventArgs.Message holds the SDK's failure text, which is appended to the log
    /// line.
    /// </summary>
    public void HandleAdFailedToLoad (object sender, AdFailedToLoadEventArgs args)
    {
        print ("HandleFailedToReceiveAd event received with message: "
            + args.Message);
    }

    public void HandleAdOpened (object sender, EventArgs args)
    {
        print ("HandleAdOpened event received");
    }

    public void HandleAdClosed (object sender, EventArgs args)
    {
        print ("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication (object sender, EventArgs args)
    {
        print ("HandleAdLeftApplication event received");
    }
    #endregion


    #region Interstitial Callback
    public void HandleInterstitialLoaded (object sender, EventArgs args)
    {
        print ("HandleInterstitialLoaded event received");
    }

    public void HandleInterstitialFailedToLoad (object sender, AdFailedToLoadEventArgs args)
    {
        print ("HandleInterstitialFailedToLoad event received with message: "
                            + args.Message);
	}

    public void HandleInterstitialOpened (object sender, EventArgs args)
    {
        print ("HandleInterstitialOpened event received");
    }

    public void HandleInterstitialClosed (object sender, EventArgs args)
    {
        print ("HandleInterstitialClosed event received");
        // Requesting again right after a close starts loading the next interstitial.
        RequestInterstitial ();
        // The loading screen waits on its ad for the close.
        IShowAd ad = LoadingScreen.Instance.GetComponent<IShowAd> ();
        if (ad != null) ad.InvokeClose ();
    }

    public void HandleInterstitialLeftApplication (object sender, EventArgs args)
    {
        print ("HandleInterstitialLeftApplication event received");
    }
    #endregion

    #region MediumSquareBanner Callback
    public void HandleNativeExpressAdLoaded (object sender, EventArgs args)
    {
        print ("HandleNativeExpressAdAdLoaded event received");
    }

    public void HandleNativeExpresseAdFailedToLoad (object sender, AdFailedToLoadEventArgs args)
    {
        print ("HandleNativeExpressAdFailedToReceiveAd event received with message: "
                            + args.Message);
    }

    public void HandleNativeExpressAdOpened (object sender, EventArgs args)
    {
        print ("HandleNativeExpressAdAdOpened event received");
    }

    public void HandleNativeExpressAdClosed (object sender, EventArgs args)
    {
        print ("HandleNativeExpressAdAdClosed event received");
	}

    public void HandleNativeExpressAdLeftApplication (object sender, EventArgs args)
    {
        print ("HandleNativeExpressAdAdLeftApplication event received");
    }




    #endregion

    #region HANDLERS --> I handler prevedono la reward ad
    public void HandleRewardBasedVideoLoaded (object sender, EventArgs args)
	{
		print ("HandleRewardBasedVideoLoaded event received");
	}

	public void HandleRewardBasedVideoFailedToLoad (object sender, AdFailedToLoadEventArgs args)
	{
		print ("HandleRewardBasedVideoFailedToLoad event received with message: "
							+ args.Message);
	}

	public void HandleRewardBasedVideoOpened (object sender, EventArgs args)
	{
		print ("HandleRewardBasedVideoOpened event received");
	}

	public void HandleRewardBasedVideoStarted (object sender, EventArgs args)
	{
		print ("HandleRewardBasedVideoStarted event received");
	}

	public void HandleRewardBasedVideoClosed (object sender, EventArgs args)
	{
		print ("HandleRewardBasedVideoClosed event received");
	}

    public void HandleRewardBasedVideoRewarded (object sender, Reward args)
    {
        // Reward carries the type name and amount configured for the ad unit; here they are only
        // logged.
        string type = args.Type;
        double amount = args.Amount;
        print (
            "HandleRewardBasedVideoRewarded event received for "
                        + amount.ToString () + " " + type);
    }

    public void HandleRewardBasedVideoLeftApplication (object sender, EventArgs args)
    {
        print ("HandleRewardBasedVideoLeftApplication event received");
    }
    #endregion


    public static string OutputMessage {
        // Write-only: the value goes into the static outputMessage field and cannot be read back
        // through this property.
        set { outputMessage = value; }
	}

   
}
