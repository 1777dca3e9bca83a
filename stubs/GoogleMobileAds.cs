// Stand-in for the Google Mobile Ads SDK (not Google's code): no ads are served; initialising,
// each interstitial request (with its extras), show and destroy are written to the log, and a
// requested ad counts as loaded.
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { Host.Write("[ads] initialize " + appId); }
    }

    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";
        internal readonly Dictionary<string, string> extras = new Dictionary<string, string>();

        public class Builder
        {
            readonly AdRequest request = new AdRequest();

            public Builder AddTestDevice(string deviceId) { return this; }

            public Builder AddExtra(string key, string value)
            {
                request.extras[key] = value;
                return this;
            }

            public AdRequest Build() { return request; }
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            List<string> extras = new List<string>();
            foreach (KeyValuePair<string, string> extra in request.extras) extras.Add(extra.Key + "=" + extra.Value);
            Host.Write("[ads] request interstitial " + adUnitId + (extras.Count > 0 ? " " + string.Join(" ", extras) : ""));
            loaded = true;
        }

        public bool IsLoaded() { return loaded; }

        public void Show() { Host.Write("[ads] show interstitial " + adUnitId); loaded = false; }

        public void Destroy() { Host.Write("[ads] destroy interstitial " + adUnitId); }
    }

    public class RewardBasedVideoAd { }
}
