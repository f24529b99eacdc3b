// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): the request, interstitial and event argument types the game names; no ad network is reached.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
    }

    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        // The game never calls LoadAd, so an interstitial stays unloaded.
        public bool IsLoaded()
        {
            return loaded;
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
