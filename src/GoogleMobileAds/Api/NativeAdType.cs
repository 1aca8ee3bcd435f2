namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Native ad type.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Custom template ad. 自定义模板广告
        /// </summary>
        CustomTemplate
    }
}
