/*
 * Defines the client contract for starting the mobile ads SDK with an app id.
 */
namespace GoogleMobileAds.Common
{
    public interface IMobileAdsClient
    {
        // Calls the Mobile Ads SDK initialization method.
        void Initialize(string appId);
    }
}
