// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api), as NativeInterstitialController uses
// it: a native ad loads on the next frame with plain texts and blank images; while the device is
// offline the load fails, and the failure is raised on the SDK's own thread, not Unity's main
// thread. The Register* calls accept their objects.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Initialize does nothing here, unlike the real SDK, which starts itself there. The builders
    /// ignore the ad unit id and the request, so each loader gives the same ad: the fixed texts,
    /// the 4.5 star rating and blank textures below.
    /// </summary>
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs { public string Message; }
    public class UnifiedNativeAdEventArgs : EventArgs { public UnifiedNativeAd nativeAd; }

    public class AdLoader
    {
        public event EventHandler<UnifiedNativeAdEventArgs> OnUnifiedNativeAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public class Builder
        {
            public Builder(string adUnitId) { }
            public Builder ForUnifiedNativeAd() { return this; }
            public AdLoader Build() { return new AdLoader(); }
        }

        public void LoadAd(AdRequest request)
        {
            bool online = Application.online;
            EngineLoop.Post(() =>
            {
                if (!online)
                {
                    if (OnAdFailedToLoad != null) EngineLoop.RunOnSdkThread(() => OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "Network error: the device is offline" }));
                }
                else if (OnUnifiedNativeAdLoaded != null) OnUnifiedNativeAdLoaded(this, new UnifiedNativeAdEventArgs { nativeAd = new UnifiedNativeAd() });
            });
        }
    }

    public class UnifiedNativeAd
    {
        readonly Texture2D icon = new Texture2D(128, 128) { name = "ad icon" };
        readonly List<Texture2D> images = new List<Texture2D> { new Texture2D(1200, 628) { name = "ad image" } };

        public string GetHeadlineText() { return "Ad headline"; }
        public string GetBodyText() { return "Ad body"; }
        public string GetCallToActionText() { return "Ad call to action"; }
        public double GetStarRating() { return 4.5; }
        public Texture2D GetIconTexture() { return icon; }
        public List<Texture2D> GetImageTextures() { return images; }

        public bool RegisterCallToActionGameObject(GameObject gameObject) { return true; }
        public bool RegisterIconImageGameObject(GameObject gameObject) { return true; }
        public bool RegisterAdChoicesLogoGameObject(GameObject gameObject) { return true; }
        public bool RegisterBodyTextGameObject(GameObject gameObject) { return true; }
        public bool RegisterHeadlineTextGameObject(GameObject gameObject) { return true; }
        public void RegisterImageGameObjects(List<GameObject> gameObjects) { }
        public void Destroy() { }
    }
}
