/*
 * Defines the client contract for loading native template ads. A caller subscribes to the events
 * for a failed load and for a loaded custom template, then passes a request to LoadAd.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

namespace GoogleMobileAds.Common
{
    // This interface is required to implement the Adloader semantics for loading Native templates.
    public interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Loads an NativeTemplate ad.
        void LoadAd(AdRequest request);
    }
}
