/*
 * Keeps one persistent ad manager alive across scenes and drives two ad SDKs from it: Google
 * Mobile Ads for a banner, an interstitial and a rewarded video, and Unity Ads for a rewarded
 * placement. Awake keeps the first instance, swaps in the working ids, then requests every ad and
 * initializes Unity Ads. The banner is loaded and hidden at once, so it only appears after
 * ShowBannerAd. An interstitial pauses play through Time.timeScale while it is open, restores it
 * on close and then loads its replacement. A finished Unity Ads video and a granted AdMob reward
 * both raise OnUnityAdFinished with "WatchVideo", so listeners treat the two kinds of ad as one
 * reward.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

public class AdMob : MonoBehaviour
{
    /// <summary>
    /// Holds only one banner at a time; RequestBanner destroys the old view before creating the new
    /// one.
    /// </summary>
    private BannerView bannerView;
    private InterstitialAd interstitial;
    /// <summary>
    /// Shared SDK object rather than one per load, so its handlers are attached once in Awake and a
    /// reload does not add duplicates.
    /// </summary>
    private RewardBasedVideoAd rewardBasedVideo;

    /// <summary>
    /// Set in Awake; ShopItem subscribes through it in OnEnable, so this object must have woken
    /// before a shop item is enabled.
    /// </summary>
    public static AdMob instance;

    /// <summary>
    /// Listeners compare the string to their own item name; both ad paths pass "WatchVideo".
    /// </summary>
    public event System.Action<string> OnUnityAdFinished;

    /// <summary>
    /// Raised on interstitial close, after Time.timeScale is back to 1.
    /// </summary>
    public event System.Action OnCloseIntestitial;

    /// <summary>
    /// Awake overwrites the banner id, the interstitial id and the Unity game id before any
    /// request, while the rewarded video id keeps this initializer.
    /// </summary>
    string bannerAdId = "ADMOB_BANNER_AD_UNIT_ID";
    string interstitialAdId = "ADMOB_INTERSTITIAL_AD_UNIT_ID";
    string rewardedVideoAdId = "ADMOB_REWARDED_VIDEO_AD_UNIT_ID";

    string unityAddId = "UNITY_ADS_GAME_ID";

    void Awake()
    {
        // Only the first instance survives scene loads; later copies are destroyed and request
        // no ads.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        // Must run before the requests below, since each request reads these fields.
        bannerAdId = "ADMOB_BANNER_AD_UNIT_ID_2";
        interstitialAdId = "ADMOB_INTERSTITIAL_AD_UNIT_ID_2";
        unityAddId = "UNITY_ADS_GAME_ID_2";

        RequestBanner();
        // Must be assigned before RequestRewardedVideo, which calls LoadAd on this field.
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;

        RequestInterstitial();
        RequestRewardedVideo();

        // The second argument turns on Unity Ads test mode.
        Advertisement.Initialize(unityAddId, true);
    }

    /// <summary>
    /// If the "rewardedVideo" placement is not ready, the call only logs, so callers get no event
    /// and no reward.
    /// </summary>
    public void ShowUnityAdd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions options = new ShowOptions { resultCallback = HandleAdResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            Debug.Log("Ad not found");
        }
    }

    /// <summary>
    /// Every outcome re-initializes Unity Ads, but only Finished raises OnUnityAdFinished, so a
    /// skipped or failed ad grants nothing.
    /// </summary>
    private void HandleAdResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Failed:
                Debug.Log("Add Load failed");
                Advertisement.Initialize(unityAddId, true);
                break;
            case ShowResult.Finished:
                Debug.Log("Add Compleated");

                if (OnUnityAdFinished != null)
                {
                    OnUnityAdFinished("WatchVideo");
                }

                Advertisement.Initialize(unityAddId, true);
                break;
            case ShowResult.Skipped:
                Debug.Log("Add skiped");
                Advertisement.Initialize(unityAddId, true);
                break;
        }
    }


    /// <summary>
    /// The banner is loaded and then hidden straight away, so it stays out of sight until
    /// ShowBannerAd is called.
    /// </summary>
    private void RequestBanner()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
        }
        bannerView = new BannerView(bannerAdId, AdSize.SmartBanner, AdPosition.Top);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.OnAdLoaded += HandleAdLoaded;
        bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
        bannerView.OnAdOpening += HandleAdOpened;
        bannerView.OnAdClosed += HandleAdClosed;
        bannerView.OnAdLeavingApplication += HandleAdLeftApplication;
        bannerView.LoadAd(request);
        bannerView.Hide();
    }

    public void HandleAdLoaded(object sender, System.EventArgs args)
    {
        Debug.Log("HandleAdLoaded event received.");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("HandleFailedToReceiveAd event received with message: "
                            + args.Message);
    }

    public void HandleAdOpened(object sender, System.EventArgs args)
    {
        Debug.Log("HandleAdOpened event received");
    }

    void HandleAdClosing(object sender, System.EventArgs args)
    {
        Debug.Log("HandleAdClosing event received");
        RequestBanner();
    }

    public void HandleAdClosed(object sender, System.EventArgs args)
    {
        Debug.Log("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, System.EventArgs args)
    {
        Debug.Log("HandleAdLeftApplication event received");
    }

    /// <summary>
    /// The old interstitial is destroyed first, then a new one is built with fresh handlers,
    /// because HandleInterstitialClosed calls this after every close.
    /// </summary>
    private void RequestInterstitial()
    {
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        interstitial = new InterstitialAd(interstitialAdId);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.OnAdOpening += HandleInterstitialOpened;
        // Both handlers run on close in the order they are added: the first restores time and
        // raises OnCloseIntestitial, the second restores time and loads the next ad.
        interstitial.OnAdClosed += HandleInterstitialClosing;
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;
        interstitial.LoadAd(request);
    }

    public void HandleInterstitialLoaded(object sender, System.EventArgs args)
    {
        Debug.Log("HandleInterstitialLoaded event received.");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("HandleInterstitialFailedToLoad event received with message: "
                            + args.Message);
        // Resumes normal time when loading fails, so play is not left paused by an ad that never
        // appears.
        Time.timeScale = 1;
    }

    public void HandleInterstitialOpened(object sender, System.EventArgs args)
    {
        Debug.Log("HandleInterstitialOpened event received");
        // Freezes gameplay while the ad is on screen; both close handlers set the scale back to 1.
        Time.timeScale = 0;
    }

    void HandleInterstitialClosing(object sender, System.EventArgs args)
    {
        Debug.Log("HandleInterstitialClosing event received");
        Time.timeScale = 1;
        if (OnCloseIntestitial != null)
        {
            OnCloseIntestitial();
        }
    }

    public void HandleInterstitialClosed(object sender, System.EventArgs args)
    {

        Debug.Log("HandleInterstitialClosed event received");
        Time.timeScale = 1;
        RequestInterstitial();
    }

    public void HandleInterstitialLeftApplication(object sender, System.EventArgs args)
    {
        Debug.Log("HandleInterstitialLeftApplication event received");
    }

    /// <summary>
    /// Loads into the shared rewarded video object using the id that Awake leaves at its
    /// initializer.
    /// </summary>
    void RequestRewardedVideo()
    {
        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, rewardedVideoAdId);
    }

    /// <summary>
    /// Uses the same event and string as the Unity Ads path, so the "WatchVideo" shop item credits
    /// coins for either kind of ad.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        Debug.Log("HandleRewardBasedVideoRewarded event received");
        if (OnUnityAdFinished != null)
        {
            OnUnityAdFinished("WatchVideo");
        }
    }

    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoClosed event received");
        // A shown video can't be shown again, so a fresh one is requested.
        RequestRewardedVideo();
    }

    public void ShowBannerAd()
    {
        bannerView.Show();
    }

    /// <summary>
    /// Does nothing if the interstitial has not finished loading, and no event is raised in that
    /// case.
    /// </summary>
    public void ShowInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    /// <summary>
    /// Does nothing while the rewarded video is still loading.
    /// </summary>
    public void ShowRewardBasedVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
    }
}
