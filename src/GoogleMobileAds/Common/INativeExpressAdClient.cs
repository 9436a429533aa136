/*
 * Defines the client contract for a native express ad view. Events report loading, failure,
 * opening, closing and leaving the app. Methods create the view for an ad unit and size, load a
 * request, show or hide the view in the hierarchy, and destroy it.
 */
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    public interface INativeExpressAdClient
    {
        event EventHandler<EventArgs> OnAdLoaded;
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<EventArgs> OnAdOpening;
        event EventHandler<EventArgs> OnAdClosed;
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates a NativeExpressAdView instance.
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position);

        /// <summary>
        /// Places the view at x and y coordinates instead of at a preset AdPosition.
        /// </summary>
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, int x, int y);

        // Loads an NativeExpressAdView.
        void LoadAd(AdRequest request);

        // Shows the NativeExpressAdView by adding it to the view hierarchy.
        void ShowNativeExpressAdView();

        // Hides the NativeExpressAdView by removing it from the view hierarchy.
        void HideNativeExpressAdView();

        // Destroys the NativeExpressAdView by removing it from the view hierarchy.
        void DestroyNativeExpressAdView();
    }
}
