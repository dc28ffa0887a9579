using GoogleMobileAds.Api;
using System;
using UnityEngine;
using external;

/// <summary>
/// Wraps one banner, one interstitial and the shared rewarded-video instance, and stays alive
/// across scene loads via DontDestroyOnLoad.
/// </summary>
public class AdmobControler : Singleton<AdmobControler>
{
    const string APP_ID = "YOUR_ADMOB_APP_ID";
    const string BANNER_ID = "YOUR_ADMOB_BANNER_ID";
    const string FULL_ID = "YOUR_ADMOB_INTERSTITIAL_ID";
    const string REWARD_VIDEO_ID = "YOUR_ADMOB_REWARDED_VIDEO_ID";

    /// <summary>
    /// Never set in the shown code, so the early returns in RequestBanner and RequestInterstitial
    /// never fire here.
    /// </summary>
    bool m_didBuyAdsClear;

    BannerView m_bannerView;
    InterstitialAd m_fullscreen;
    RewardBasedVideoAd m_rewardVideo;
    // Use this for initialization
    private void Awake()
    {
        // Initialization must come before any request below, since the ad objects are created and
        // loaded right after it.
        MobileAds.Initialize(APP_ID);

        RequestBanner();
        // Handlers are attached before the first load so the loaded and failed events of that load
        // are not missed.
        InitReward();
        RequestRewardedVideo();
        RequestInterstitial();

        DontDestroyOnLoad(gameObject);
    }

    private void RequestBanner()
    {
        if (m_didBuyAdsClear)
        {
            return;
        }
        // The banner is built and its handlers attached only once; later calls reuse it and only
        // send a new load request.
        if (m_bannerView == null)
        {
            m_bannerView = new BannerView(BANNER_ID, AdSize.SmartBanner, AdPosition.Bottom);
            m_bannerView.OnAdLoaded += HandleOnAdLoaded;
            // Called when an ad request failed to load.
            m_bannerView.OnAdFailedToLoad += HandleOnAdFailedToLoad;
            // Called when an ad is clicked.
            m_bannerView.OnAdOpening += HandleOnAdOpened;
            // Called when the user returned from the app after an ad click.
            m_bannerView.OnAdClosed += HandleOnAdClosed;
            // Called when the ad click caused the user to leave the application.
            m_bannerView.OnAdLeavingApplication += HandleOnAdLeftApplication;
        }

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the banner with the request.
        m_bannerView.LoadAd(request);
    }
    private void HandleOnAdLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLoaded event received");
    }

    private void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    private void HandleOnAdFailedToLoadFullScreen(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    private void HandleOnAdOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdOpened event received");
    }

    private void HandleOnAdClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdClosed event received");
    }

    /// <summary>
    /// An interstitial object is shown once, so on close it is destroyed and a fresh one is built
    /// and loaded for the next show.
    /// </summary>
    private void HandleOnAdClosedFullscreen(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdClosed event received");
        DestroyFullscreen();
        RequestInterstitial();
    }

    private void HandleOnAdLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLeftApplication event received");
    }

    /// <summary>
    /// Every show sends a new load request before showing the existing banner.
    /// </summary>
    public void ShowBanner()
    {
        RequestBanner();
        if (m_bannerView != null)
        {
            m_bannerView.Show();
        }
    }

    /// <summary>
    /// Throws if called before a banner exists, e.g. when RequestBanner returned early.
    /// </summary>
    public void HideBanner()
    {
        m_bannerView.Hide();
    }

    public void RequestInterstitial()
    {
        if (m_didBuyAdsClear)
        {
            return;
        }
        // A null field means the last interstitial was destroyed; the handlers go onto the new
        // object only, so each fires once per event.
        if (m_fullscreen == null)
        {
            m_fullscreen = new InterstitialAd(FULL_ID);
            m_fullscreen.OnAdLoaded += HandleOnAdLoaded;
            // Called when an ad request failed to load.
            m_fullscreen.OnAdFailedToLoad += HandleOnAdFailedToLoadFullScreen;
            // Called when an ad is clicked.
            m_fullscreen.OnAdOpening += HandleOnAdOpened;
            // Called when the user returned from the app after an ad click.
            m_fullscreen.OnAdClosed += HandleOnAdClosedFullscreen;
            // Called when the ad click caused the user to leave the application.
            m_fullscreen.OnAdLeavingApplication += HandleOnAdLeftApplication;
        }
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        m_fullscreen.LoadAd(request);
    }

    /// <summary>
    /// Shows only an already loaded ad and reports whether it did, so callers can fall back when it
    /// returns false.
    /// </summary>
    public bool CheckShowFullscreen()
    {
        if (m_fullscreen != null && m_fullscreen.IsLoaded())
        {
            m_fullscreen.Show();
            return true;
        }
        return false;
    }

    public void DestroyFullscreen()
    {
        if (m_fullscreen != null)
        {
            m_fullscreen.Destroy();
            m_fullscreen = null;
        }
    }

    /// <summary>
    /// The rewarded video ad is a library-wide singleton, so the guard keeps handlers from being
    /// added twice, which would report each reward twice.
    /// </summary>
    private void InitReward()
    {
        if (m_rewardVideo != null)
        {
            return;
        }
        // Get singleton reward based video ad reference.
        m_rewardVideo = RewardBasedVideoAd.Instance;

        // Called when an ad request has successfully loaded.
        m_rewardVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        m_rewardVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
        m_rewardVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        // Called when the ad starts to play.
        m_rewardVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
        m_rewardVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
        m_rewardVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application.
        m_rewardVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;


    }

    /// <summary>
    /// RewardVideo
    /// 
    /// </summary>

    public void RequestRewardedVideo()
    {
        if (m_rewardVideo == null)
        {
            InitReward();
        }
        AdRequest request = new AdRequest.Builder().Build();
        // Load the rewarded video ad with the request.
        m_rewardVideo.LoadAd(request, REWARD_VIDEO_ID);
    }

    void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoLoaded event received");
    }

    void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "HandleRewardBasedVideoFailedToLoad event received with message: "
                             + args.Message);
    }

    void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoOpened event received");
    }

    void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoStarted event received");
    }

    /// <summary>
    /// Preloads the next video as soon as this one closes, so CanShowVideoReward can become true
    /// again.
    /// </summary>
    void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoClosed event received");
        RequestRewardedVideo();
    }

    /// <summary>
    /// The amount and type granted by the ad network are only logged; the reward comes from the
    /// type last stored in RewardController.Type.
    /// </summary>
    void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        MonoBehaviour.print("HandleRewardBasedVideoRewarded event received for "
                            + amount.ToString() + " " + type);
        RewardController.getInstance().ReportReward(RewardController.getInstance().Type);
    }

    void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
    }

    public bool CheckShowVideoReward()
    {
        if (m_rewardVideo != null && m_rewardVideo.IsLoaded())
        {
            m_rewardVideo.Show();
            return true;
        }
        return false;
    }

    public bool CanShowVideoReward()
    {
        return m_rewardVideo != null && m_rewardVideo.IsLoaded();
    }
}
