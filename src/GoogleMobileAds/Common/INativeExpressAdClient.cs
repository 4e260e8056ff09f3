/*
 * Internal contract for a native express ad view client. The view is created either at a preset
 * AdPosition or at x and y coordinates, and LoadAd takes a request to fill it. Loading, failure,
 * opening, closing and leaving the application are reported through the five events. Show, Hide
 * and Destroy control the view afterwards.
 */
namespace GoogleMobileAds.Common
{
    using System;

    using GoogleMobileAds.Api;

    internal interface INativeExpressAdClient
    {
        event EventHandler<EventArgs> OnAdLoaded;

        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
 
        event EventHandler<EventArgs> OnAdOpening;

        event EventHandler<EventArgs> OnAdClosed;

        event EventHandler<EventArgs> OnAdLeavingApplication;

        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position);
    
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, int x, int y);

        void LoadAd(AdRequest request);

        void ShowNativeExpressAdView();

        void HideNativeExpressAdView();

        void DestroyNativeExpressAdView();
    }
}
