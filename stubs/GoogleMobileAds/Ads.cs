// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): requests, banners and interstitials; no ad network is reached: an ad loads at once, a banner shows and hides, an interstitial shows and is closed.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    // The events an ad raises; loading answers loaded at once.
    public abstract class AdView
    {
        protected readonly string adUnitId;

        protected AdView(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        protected bool loaded;

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
        }

        protected void Opened()
        {
            if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
        }

        protected void Closed()
        {
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            loaded = false;
        }
    }

    public class BannerView : AdView
    {
        // A loaded banner is on screen until hidden.
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base(adUnitId)
        {
            OnAdLoaded += (sender, args) => UnityEngine.Debug.Log("GoogleMobileAds: banner shown");
        }

        public void Show()
        {
            if (loaded) UnityEngine.Debug.Log("GoogleMobileAds: banner shown");
        }

        public void Hide()
        {
            UnityEngine.Debug.Log("GoogleMobileAds: banner hidden");
        }
    }

    public class InterstitialAd : AdView
    {
        public InterstitialAd(string adUnitId) : base(adUnitId)
        {
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        // The ad covers the screen and the player closes it; it is used up.
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Opened();
            Closed();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }
}
