// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): banners load and show nothing; a rewarded
// video is loaded at once by LoadAd, and Show plays it to its end at once, raising OnAdRewarded then OnAdClosed.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            Debug.Log("[AdMob] initialized " + appId);
        }
    }

    public class AdRequest
    {
        AdRequest() { }

        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        AdSize() { }

        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    }

    /// <summary>A banner; here only whether it is shown.</summary>
    public class BannerView
    {
        readonly string adUnitId;
        bool shown = true;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request) { }

        public void Show()
        {
            if (!shown) Debug.Log("[AdMob] banner shown " + adUnitId);
            shown = true;
        }

        public void Hide()
        {
            shown = false;
        }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class RewardBasedVideoAd
    {
        static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();

        bool loaded;

        RewardBasedVideoAd() { }

        public static RewardBasedVideoAd Instance { get { return instance; } }

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>Plays the loaded video to its end at once.</summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("[AdMob] rewarded video shown and finished");
            if (OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = "reward", Amount = 1 });
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }
}
