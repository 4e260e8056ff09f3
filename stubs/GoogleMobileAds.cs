// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api), not rebuilt: no ad network; a loaded
// ad reports IsLoaded, and every call logs what it did.
using System;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Bottom }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class BannerView
    {
        readonly string unitId;

        public BannerView(string adUnitId, AdSize size, AdPosition position) { unitId = adUnitId; }

        public void LoadAd(AdRequest request) { UnityEngine.Debug.Log("BannerView: loaded " + unitId); }

        public void Destroy() { UnityEngine.Debug.Log("BannerView: destroyed " + unitId); }
    }

    public class InterstitialAd
    {
        readonly string unitId;
        bool loaded;

        public InterstitialAd(string adUnitId) { unitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            UnityEngine.Debug.Log("InterstitialAd: loaded " + unitId);
        }

        public bool IsLoaded() { return loaded; }

        public void Show() { UnityEngine.Debug.Log("InterstitialAd: shown " + unitId); }

        public void Destroy() { UnityEngine.Debug.Log("InterstitialAd: destroyed " + unitId); }
    }

    // Named by src/GoogleMobileAds/Common only; no job calls them.
    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }
}
