/*
 * Contract for interstitial clients: create, load a request, query whether loaded, show, destroy.
 */
using GoogleMobileAds.Api;


namespace GoogleMobileAds.Common
{
	internal interface IGoogleMobileAdsInterstitialClient
	{
		void CreateInterstitialAd( string adUnitId );
		void LoadAd( AdRequest request );
		bool IsLoaded();
		void ShowInterstitial();
		void DestroyInterstitial();
	}
}
