// Stand-in for the AdColony plug-in (namespace AdColony): configuring reports every zone ready, a request loads an
// ad for its zone at once, and showing an ad plays it to its end at once (OnRewardGranted, then OnClosed).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AdColony
{
    public class AppOptions
    {
    }

    public class AdOptions
    {
    }

    public class Zone
    {
        public string Identifier;
    }

    public class InterstitialAd
    {
        public string ZoneId;
        public bool Expired;
    }

    public static class Ads
    {
        public static event Action<List<Zone>> OnConfigurationCompleted;
        public static event Action<InterstitialAd> OnRequestInterstitial;
        public static event Action OnRequestInterstitialFailed;
        public static event Action<string> OnRequestInterstitialFailedWithZone;
        public static event Action<InterstitialAd> OnClosed;
        public static event Action<InterstitialAd> OnExpiring;
        public static event Action<string, bool, string, int> OnRewardGranted;

        public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds)
        {
            List<Zone> zones = new List<Zone>();
            foreach (string id in zoneIds) zones.Add(new Zone { Identifier = id });
            if (OnConfigurationCompleted != null) OnConfigurationCompleted(zones);
        }

        public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
        {
            if (OnRequestInterstitial != null) OnRequestInterstitial(new InterstitialAd { ZoneId = zoneId });
        }

        public static void ShowAd(InterstitialAd ad)
        {
            Debug.Log("[AdColony] ad shown and finished " + ad.ZoneId);
            if (OnRewardGranted != null) OnRewardGranted(ad.ZoneId, true, "reward", 1);
            if (OnClosed != null) OnClosed(ad);
        }
    }
}
