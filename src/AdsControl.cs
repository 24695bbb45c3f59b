/*
 * Keeps one interstitial ad ready. Awake publishes the component as Instance. Start creates the ad
 * for interstitialAdUnitId and loads it. showAds shows the ad only when one has loaded, then at
 * once requests the next one.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

public class AdsControl : MonoBehaviour
{
    public static AdsControl Instance;

    public string interstitialAdUnitId;

    private IGoogleMobileAdsInterstitialClient interstitial;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        interstitial = new InterstitialClient();
        interstitial.CreateInterstitialAd(interstitialAdUnitId);
        interstitial.LoadAd(new AdRequest());
    }

    // Shows the interstitial when one is loaded, then loads the next.
    public void showAds()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.ShowInterstitial();
            interstitial.LoadAd(new AdRequest());
        }
    }
}
