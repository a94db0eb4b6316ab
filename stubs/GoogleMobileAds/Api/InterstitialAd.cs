// Stand-in for a full-screen interstitial ad: loading and showing are only logged.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        readonly string adUnitId;

        public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;

        public void LoadAd() => Debug.Log("Interstitial ad loaded for " + adUnitId + " (stand-in)");

        public void Show() => Debug.Log("Interstitial ad shown (stand-in)");
    }
}
