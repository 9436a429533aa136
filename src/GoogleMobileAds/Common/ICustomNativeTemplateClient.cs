using System.Collections.Generic;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // This is the interface having the Custom Native Templates specific methods. Would be used by platforms that have
    // pure C# implementation and would like to provide CustomNative Template based Ad unit.
    public interface ICustomNativeTemplateClient
    {
        // Returns Template Id of the ad.
        string GetTemplateId();

        // Returns Byte array of asset for corresponding key.
        byte[] GetImageByteArray(string key);

        // Returns the list of all the available assets in the CustomNativeTemplate.
        List<string> GetAvailableAssetNames();

        // Returns the text for the corresponding key.
        string GetText(string key);

        // Performs Click on the ad.
        void PerformClick(string assetName);

        // Records an impression.
        void RecordImpression();
    }
}
