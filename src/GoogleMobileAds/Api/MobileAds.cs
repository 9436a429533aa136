#if UNITY_ANDROID || UNITY_IPHONE
using System.Reflection;

using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public class MobileAds
    {

        // The Google Mobile Ads Client.
        private static readonly IMobileAdsClient client = GetMobileAdsClient();

        // Initialize the Google Mobile Ads SDK.
        public static void Initialize(string appId)
        {
            client.Initialize(appId);
        }

        private static IMobileAdsClient GetMobileAdsClient()
        {
            System.Type type = System.Type.GetType("GoogleMobileAds.GoogleMobileAdsClientFactory,Assembly-CSharp");
            MethodInfo method = type.GetMethod("MobileAdsInstance",
                                                     BindingFlags.Static | BindingFlags.Public);

            return (IMobileAdsClient)method.Invoke(null, null);
        }
    }
}
#endif
