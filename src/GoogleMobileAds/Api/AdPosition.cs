namespace GoogleMobileAds.Api
{
    /// An enum to specify the screen position of the banner ad.
    public enum AdPosition
    {
        /// Banner is placed at top-left of the screen.
        Top,

        /// Banner is placed at bottom-left of the screen.
        Bottom,
    }
}
