using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// Defines a mechanism to communicate with the underlying native Google Mobile Ads SDK to load
    /// banner ads.
    internal interface IGoogleMobileAdsBannerClient
    {
        /// Creates a banner view with a specified parent on the screen.
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        /// Loads an ad.
        void LoadAd(AdRequest request);

        /// Shows the ad.
        void ShowBannerView();

        /// Hides the ad.
        void HideBannerView();

        /// Destroys the ad.
        void DestroyBannerView();
    }
}
