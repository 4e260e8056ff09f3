/*
 * Internal ad loader contract: LoadAd takes a request, and the outcome is reported through a
 * load-failure event or a custom native template loaded event.
 */
namespace GoogleMobileAds.Common
{
    using System;

    using GoogleMobileAds.Api;

    internal interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        void LoadAd(AdRequest request);
    }
}
