namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enum used to set the gender for targeting purposes.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown comes first, so an unset value means no gender targeting.
        /// </summary>
        Unknown, /// Gender not set.
        Male, /// Targets Male.
        Female /// Targets female.
    }
}
