/*
 * Declares custom templates as the only available native ad type.
 */
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Native ad type required to load a native ad.
    /// </summary>
    public enum NativeAdType
    {
        CustomTemplate
    }
}
