// Stand-in for the Mobile Ads SDK entry point: starting ads is only logged.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => Debug.Log("Mobile ads started for " + appId + " (stand-in)");
    }
}
