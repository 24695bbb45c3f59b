// Stand-in for the Google Mobile Ads SDK: no ad network is reached. The interstitial client
// "loads" at once and prints that an interstitial was shown.
using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
	}

	public class AdSize
	{
	}
}

namespace GoogleMobileAds.Common
{
	internal class InterstitialClient : IGoogleMobileAdsInterstitialClient
	{
		string adUnitId;
		bool loaded;

		public void CreateInterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(Api.AdRequest request)
		{
			loaded = true;
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void ShowInterstitial()
		{
			loaded = false;
			Console.WriteLine("ads: interstitial shown (" + adUnitId + ")");
		}

		public void DestroyInterstitial()
		{
			loaded = false;
		}
	}
}
