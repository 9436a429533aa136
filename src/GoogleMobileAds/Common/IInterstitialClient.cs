/*
 * Defines what a platform client must offer for interstitial ads. It has events covering loading,
 * failure, opening, closing and leaving the app, plus methods to create the ad for an ad unit,
 * load it, check readiness, show it and destroy it.
 */
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    public interface IInterstitialClient
    {
        event EventHandler<EventArgs> OnAdLoaded;
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<EventArgs> OnAdOpening;
        event EventHandler<EventArgs> OnAdClosed;
        event EventHandler<EventArgs> OnAdLeavingApplication;

        void CreateInterstitialAd(string adUnitId);

        // Loads an interstitial ad.
        void LoadAd(AdRequest request);

        // Returns true if the ad has loaded and is ready to be shown.
        bool IsLoaded();

        // Show the interstitial ad.
        void ShowInterstitial();

        // Destroy the interstitial ad.
        void DestroyInterstitial();
    }
}
