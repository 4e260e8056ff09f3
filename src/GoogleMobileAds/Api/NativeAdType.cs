namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enumerates the different types of native ads.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// CustomTemplate is the only member and therefore the default value.
        /// </summary>
        CustomTemplate,
    }
}
