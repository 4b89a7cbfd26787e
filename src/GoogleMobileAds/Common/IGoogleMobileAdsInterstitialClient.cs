using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// Defines a mechanism to communicate with the underlying native Google Mobile Ads SDK to load
    /// an interstitial ad.
    internal interface IGoogleMobileAdsInterstitialClient
    {
        /// Creates an interstitial ad.
        void CreateInterstitialAd(string adUnitId);

        /// Loads an interstitial ad.
        void LoadAd(AdRequest request);

        /// Checks if the interstitial ad has loaded.
        bool IsLoaded();

        /// Shows the interstitial ad.
        void ShowInterstitial();

        /// Destroys the interstitial ad.
        void DestroyInterstitial();
    }
}
