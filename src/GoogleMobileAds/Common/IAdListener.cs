/*
 * Callbacks an ad fires for its load, open, close and leave-application events.
 */
namespace GoogleMobileAds.Common
{
	internal interface IAdListener
	{
		void FireAdLoaded();
		void FireAdFailedToLoad( string message );
		void FireAdOpened();
		void FireAdClosing();
		void FireAdClosed();
		void FireAdLeftApplication();
	}
}
