namespace GoogleMobileAds.Api
{
    /// Details the gender of the targeted audience.
    public enum Gender
    {
        /// Value used if you don't want to specify the gender of the audience you're targeting.
        Unknown,

        /// Value used if the audience you're targeting is male.
        Male,

        /// Value used if the audience you're targeting is female.
        Female
    }
}
