// Stand-ins for the ad SDKs (GoogleMobileAds.Api, UnityEngine.Advertisements). No ad service is
// reached: an ad loads at once, and each ad prints what it shows and the unit it was loaded for. A
// loaded rewarded video or interstitial is used up when shown.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class Reward : EventArgs
    {
        public string Type = "reward";
        public double Amount = 1;
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class FullScreenAd
    {
        protected bool loaded;
        protected string unit;

        public bool IsLoaded()
        {
            return loaded;
        }

        protected void Load()
        {
            loaded = true;
        }

        protected void UseUp(string what)
        {
            loaded = false;
            Debug.Log("Ad: " + what + " (" + unit + ")");
        }
    }

    public class RewardBasedVideoAd : FullScreenAd
    {
        internal static RewardBasedVideoAd instance;

        public static RewardBasedVideoAd Instance => instance = instance ?? new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            unit = adUnitId;
            Load();
        }

        /// <summary>
        /// Reports the reward, then the close.
        /// </summary>
        public void Show()
        {
            UseUp("rewarded video");
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class InterstitialAd : FullScreenAd
    {
        public InterstitialAd(string adUnitId)
        {
            unit = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            Load();
        }

        public void Show()
        {
            UseUp("interstitial");
        }

        public void Destroy()
        {
            loaded = false;
        }
    }

    public class BannerView
    {
        bool shown;
        readonly string unit;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            unit = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
        }

        public void Show()
        {
            shown = true;
            Debug.Log("Ad: banner shown (" + unit + ")");
        }

        public void Destroy()
        {
            if (shown)
            {
                Debug.Log("Ad: banner hidden");
            }
            shown = false;
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public static class Advertisement
    {
        public static void Show()
        {
            Debug.Log("Ad: default placement");
        }
    }
}
