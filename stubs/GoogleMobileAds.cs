// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): only the members that src/ calls. It fetches
// and draws no ad; each call prints what it did, naming the ad unit.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => Debug.Log($"AdMob: initialized, app id '{appId}'");
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new("320x50"), MediumRectangle = new("300x250"), SmartBanner = new("screen-wide smart banner");
        readonly string text;

        AdSize(string text) => this.text = text;

        public override string ToString() => text;
    }

    public enum AdPosition { TopLeft, TopRight, BottomLeft, BottomRight, Bottom }

    public class BannerView
    {
        readonly string banner;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) => banner = $"AdMob banner '{adUnitId}' {adSize} at {position}";

        public void LoadAd(AdRequest request) => Debug.Log($"{banner}: shown");

        public void Hide() => Debug.Log($"{banner}: hidden");

        public void Destroy() => Debug.Log($"{banner}: destroyed");
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;

        public void LoadAd(AdRequest request)
        {
            // Loads synchronously here, so IsLoaded is true right after this call for any
            // non-empty id, whereas the AdMob SDK fetches the ad over the network and reports
            // success or failure later through events.
            loaded = !string.IsNullOrEmpty(adUnitId);
            Debug.Log(loaded ? $"AdMob interstitial '{adUnitId}': loaded" : "AdMob interstitial: load failed, no ad unit id");
        }

        public bool IsLoaded() => loaded;

        /// <summary>An interstitial shows once: it is no longer loaded after this.</summary>
        public void Show()
        {
            if (loaded)
                Debug.Log($"AdMob interstitial '{adUnitId}': shown");
            loaded = false;
        }

        public void Destroy() => Debug.Log($"AdMob interstitial '{adUnitId}': destroyed");
    }
}
