using GoogleMobileAds.Api;

/// <summary>
/// The ads: started as the loading screen's last step, with the interstitial that the game shows.
/// </summary>
public class Admob
{
    const string appId = "filler-app";
    const string interstitialUnitId = "filler-interstitial";

    public InterstitialAd InterstitialAd { get; private set; }

    public void Start_calledFromLoader()
    {
        MobileAds.Initialize(appId);
        InterstitialAd = new InterstitialAd(interstitialUnitId);
        InterstitialAd.LoadAd();
        Manager.instance.Loader_led(3, true);
    }
}
