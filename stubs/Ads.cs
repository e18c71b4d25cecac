// Stand-in for the Google Mobile Ads and Unity Ads plug-ins (not their code). No ad network here:
// every ad loads at once, a shown interstitial opens and closes, a rewarded video pays and closes.
using System;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom }
    public class AdSize { public static readonly AdSize SmartBanner = new AdSize(); }
    public class AdRequest
    {
        public class Builder { public AdRequest Build() => new AdRequest(); }
    }
    public class AdFailedToLoadEventArgs : EventArgs { public string Message; }
    public class Reward : EventArgs { }

    public class BannerView
    {
        bool shown;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public BannerView(string adUnitId, AdSize size, AdPosition position) { }
        /// <summary>
        /// Fires OnAdLoaded at once and never OnAdFailedToLoad, whereas the Google Mobile Ads
        /// banner loads over the network and raises one of these events later.
        /// </summary>
        public void LoadAd(AdRequest request) => OnAdLoaded?.Invoke(this, EventArgs.Empty);
        public void Show() { if (!shown) Console.WriteLine("[banner shown]"); shown = true; }
        public void Hide() { if (shown) Console.WriteLine("[banner hidden]"); shown = false; }
        public void Destroy() => shown = false;
    }

    public class InterstitialAd
    {
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) { loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); }
        public bool IsLoaded() => loaded;
        public void Show()
        {
            loaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
        public void Destroy() => loaded = false;
    }

    public class RewardBasedVideoAd
    {
        bool loaded;
        public static RewardBasedVideoAd Instance = new RewardBasedVideoAd();
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public void LoadAd(AdRequest request, string adUnitId) => loaded = true;
        public bool IsLoaded() => loaded;
        public void Show()
        {
            loaded = false;
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
    public class ShowOptions { public Action<ShowResult> resultCallback; }

    public static class Advertisement
    {
        static bool ready;
        public static void Initialize(string gameId, bool testMode) => ready = true;
        public static bool IsReady(string placementId) => ready;
        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("[rewarded video played]");
            // Always reports Finished, whatever the placement and even before Initialize, whereas
            // Unity Ads can also report Skipped or Failed.
            options.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
