/*
 * Connects a shared ad-provider base class to the MoPub plugin for three formats: banner,
 * interstitial and rewarded video. Init runs the base setup, attaches handlers to MoPubManager's
 * static events, then loads plugins for one ad unit per format. The base calls the Platform*
 * overrides to request, show or hide ads, and each handler turns a MoPub callback into the
 * matching base notification. A rewarded video's outcome reaches the manager in one of two ways:
 * true from the received-reward event, or false from the close event when the base reward flags
 * are both unset. Handlers are attached before any request, so load and fail events reach this
 * object.
 */
using UnityEngine;

#pragma warning disable 618
public class AdProviderMoPub : AdProviderBase
{
    private const string m_providerName = "MoPub";
    /// <summary>
    /// Set to true when a rewarded video is shown and set back to false by ForceRewardedComplete.
    /// </summary>
    private bool m_giveReward;

    /// <summary>
    /// Passed unchanged with every interstitial and rewarded-video request made by this class.
    /// </summary>
    private const string m_keywords = "tapjoy:true,tapjoyv2:true,adcolony:true,admobandroidvideo:true,admobios:true";

    /// <summary>
    /// One ad unit ID per format. Init wraps each in a one-element array, and every request, show
    /// or hide for that format uses the same ID.
    /// </summary>
    private string m_bannerAdID = "YOUR_BANNER_AD_UNIT_ID";
    private string m_interstitialAdID = "YOUR_RELEASE_INTERSTITIAL_AD_UNIT_ID";
    private string m_rewardedVideoID = "YOUR_RELEASE_REWARDED_VIDEO_AD_UNIT_ID";

    public AdProviderMoPub() : base()
    {
    }

    public override string ProviderName
    {
        get
        {
            return m_providerName;
        }
    }

    /// <summary>
    /// Returns true with no platform or configuration check.
    /// </summary>
    public static bool IsSupported()
    {
        return true;
    }

    /// <summary>
    /// The order is base setup, then event handlers, then plugin loading. Handlers must be attached
    /// before any later request, or its loaded or failed callback would reach no handler here.
    /// </summary>
    public override void Init(ProtostarAdManager man)
    {
        base.Init(man);

        SetupMoPubEventCallbacks();

        string[] bannerArray = new string[1] { m_bannerAdID };
        string[] interArray = new string[1] { m_interstitialAdID };
        string[] vidArray = new string[1] { m_rewardedVideoID };

        MoPub.loadBannerPluginsForAdUnits(bannerArray);
        MoPub.loadInterstitialPluginsForAdUnits(interArray);
        MoPub.loadRewardedVideoPluginsForAdUnits(vidArray);
        // vidArray is always a new one-element array, so this check passes and
        // initializeRewardedVideo runs on every Init.
        if (!IsAdUnitArrayNullOrEmpty(vidArray))
        {
            MoPub.initializeRewardedVideo();
        }
    }

    /// <summary>
    /// Each += here has a matching -= in OnDisable. Calling this twice attaches every handler
    /// twice, so each MoPub event would then reach it twice.
    /// </summary>
    void SetupMoPubEventCallbacks()
    {
        MoPubManager.onAdLoadedEvent += onBannerAdLoadedEvent;
        MoPubManager.onAdFailedEvent += onBannerAdFailedEvent;
        MoPubManager.onAdClickedEvent += onBannerAdClickedEvent;
        MoPubManager.onAdExpandedEvent += onBannerAdExpandedEvent;
        MoPubManager.onAdCollapsedEvent += onBannerAdCollapsedEvent;

        MoPubManager.onInterstitialLoadedEvent += onInterstitialLoadedEvent;
        MoPubManager.onInterstitialFailedEvent += onInterstitialFailedEvent;
        MoPubManager.onInterstitialShownEvent += onInterstitialShownEvent;
        MoPubManager.onInterstitialClickedEvent += onInterstitialClickedEvent;
        MoPubManager.onInterstitialDismissedEvent += onInterstitialDismissedEvent;
        MoPubManager.onInterstitialExpiredEvent += onInterstitialExpiredEvent;

        MoPubManager.onRewardedVideoLoadedEvent += onRewardedVideoLoadedEvent;
        MoPubManager.onRewardedVideoFailedEvent += onRewardedVideoFailedEvent;
        MoPubManager.onRewardedVideoExpiredEvent += onRewardedVideoExpiredEvent;

        MoPubManager.onRewardedVideoShownEvent += onRewardedVideoShownEvent;
        MoPubManager.onRewardedVideoFailedToPlayEvent += onRewardedVideoFailedToPlayEvent;
        MoPubManager.onRewardedVideoReceivedRewardEvent += onRewardedVideoReceivedRewardEvent;
        MoPubManager.onRewardedVideoClosedEvent += onRewardedVideoClosedEvent;
        MoPubManager.onRewardedVideoLeavingApplicationEvent += onRewardedVideoLeavingApplicationEvent;
    }

    /// <summary>
    /// Detaches the same handler list that SetupMoPubEventCallbacks attaches. Removing a delegate
    /// that was never added is a no-op, so this is harmless before Init.
    /// </summary>
    void OnDisable()
    {
        MoPubManager.onAdLoadedEvent -= onBannerAdLoadedEvent;
        MoPubManager.onAdFailedEvent -= onBannerAdFailedEvent;
        MoPubManager.onAdClickedEvent -= onBannerAdClickedEvent;
        MoPubManager.onAdExpandedEvent -= onBannerAdExpandedEvent;
        MoPubManager.onAdCollapsedEvent -= onBannerAdCollapsedEvent;

        MoPubManager.onInterstitialLoadedEvent -= onInterstitialLoadedEvent;
        MoPubManager.onInterstitialFailedEvent -= onInterstitialFailedEvent;
        MoPubManager.onInterstitialShownEvent -= onInterstitialShownEvent;
        MoPubManager.onInterstitialClickedEvent -= onInterstitialClickedEvent;
        MoPubManager.onInterstitialDismissedEvent -= onInterstitialDismissedEvent;
        MoPubManager.onInterstitialExpiredEvent -= onInterstitialExpiredEvent;

        MoPubManager.onRewardedVideoLoadedEvent -= onRewardedVideoLoadedEvent;
        MoPubManager.onRewardedVideoFailedEvent -= onRewardedVideoFailedEvent;
        MoPubManager.onRewardedVideoExpiredEvent -= onRewardedVideoExpiredEvent;

        MoPubManager.onRewardedVideoShownEvent -= onRewardedVideoShownEvent;
        MoPubManager.onRewardedVideoFailedToPlayEvent -= onRewardedVideoFailedToPlayEvent;
        MoPubManager.onRewardedVideoReceivedRewardEvent -= onRewardedVideoReceivedRewardEvent;
        MoPubManager.onRewardedVideoClosedEvent -= onRewardedVideoClosedEvent;
        MoPubManager.onRewardedVideoLeavingApplicationEvent -= onRewardedVideoLeavingApplicationEvent;
    }

    public override void DisableAds()
    {
    }

    private static bool IsAdUnitArrayNullOrEmpty(string[] adUnitArray)
    {
        return adUnitArray == null || adUnitArray.Length == 0;
    }

    /// <summary>
    /// The base work runs first, then any pending reward flag is cleared. Both rewarded-video
    /// failure handlers call this before they report the failure.
    /// </summary>
    internal override void ForceRewardedComplete()
    {
        base.ForceRewardedComplete();
        if (m_giveReward == true)
        {
            m_giveReward = false;
        }
    }

    public override void ShowDebug(bool value)
    {
        base.ShowDebug(value);
    }

    private void OnSetNetwork(string network, string callback)
    {
    }

    public override void UpdateService()
    {
        base.UpdateService();
    }

    /// <summary>
    /// The result arrives later through onInterstitialLoadedEvent or onInterstitialFailedEvent.
    /// </summary>
    protected override void PlatformPrepareInterstitial()
    {
        MoPub.requestInterstitialAd(m_interstitialAdID, m_keywords);
    }

    protected override void PlatformShowInterstitial()
    {
        // Analytics records the start before the show call, whether or not the ad then appears.
        ProtoGameAnalytics.StaticInterstitialStart();
        MoPub.showInterstitialAd(m_interstitialAdID);
    }

    protected override void PlatformPrepareRewardedVideo()
    {
        // Only the ad unit ID and keywords are supplied, and the remaining arguments are null or
        // zero. The outcome comes back through the rewarded loaded, failed or expired events.
        MoPub.requestRewardedVideo(m_rewardedVideoID, null, m_keywords, 0d, 0d, null);
    }

    protected override void PlatformShowRewardedVideo()
    {
        // Set before either branch, so the flag is raised even when the debug suite's ID is shown.
        m_giveReward = true;

        // In debug mode the suite's currently selected ID is shown. DEBUG_RequestRewardedVideo
        // sets that ID, and it is empty until a valid provider has been requested. This branch
        // records no analytics start.
        if (m_DEBUG_TestAdvertSuite)
        {
            MoPub.showRewardedVideo(AdProviderMoPubTestSuite.m_rewardedVideoID);
        }
        else
        {
            ProtoGameAnalytics.RewardedVideoStart();
            MoPub.showRewardedVideo(m_rewardedVideoID);
        }
    }

    protected override void PlatformPrepareBanner()
    {
        // Creates the banner at the bottom centre. Its readiness is reported through
        // onBannerAdLoadedEvent, and show and hide below only toggle its visibility.
        MoPub.createBanner(m_bannerAdID, MoPubAdPosition.BottomCenter);
    }

    protected override void PlatformShowBanner()
    {
        MoPub.showBanner(m_bannerAdID, true);
    }

    protected override void PlatformHideBanner()
    {
        MoPub.showBanner(m_bannerAdID, false);
    }

    /// <summary>
    /// The reported height is not used.
    /// </summary>
    private void onBannerAdLoadedEvent(float height)
    {
        OnBannerAvailable();
    }

    /// <summary>
    /// The error text is dropped, and the base only learns that the banner failed.
    /// </summary>
    private void onBannerAdFailedEvent(string errorMsg)
    {
        OnBannerPrepareFailed();
    }

    private void onBannerAdClickedEvent(string adUnitId)
    {
    }

    private void onBannerAdExpandedEvent(string adUnitId)
    {
    }

    private void onBannerAdCollapsedEvent(string adUnitId)
    {
    }

    private void onInterstitialLoadedEvent(string adUnitId)
    {
        OnInterstitialAvailable();
    }

    private void onInterstitialFailedEvent(string errorMsg)
    {
        OnInterstitialPrepareFailed();
    }

    private void onInterstitialShownEvent(string adUnitId)
    {
        OnInterstitialOpen();
    }

    private void onInterstitialClickedEvent(string adUnitId)
    {
    }

    private void onInterstitialDismissedEvent(string adUnitId)
    {
        OnInterstitialComplete();
    }

    /// <summary>
    /// An expired interstitial is reported as a prepare failure, the same as a load error.
    /// </summary>
    private void onInterstitialExpiredEvent(string adUnitId)
    {
        OnInterstitialPrepareFailed();
    }

    private void onRewardedVideoLoadedEvent(string adUnitId)
    {
        OnRewardedVideoAvailable();
    }

    private void onRewardedVideoFailedEvent(string errorMsg)
    {
        // Reward state is cleared before the base is told the video failed.
        ForceRewardedComplete();
        OnRewardedVideoPrepareFailed();
    }

    private void onRewardedVideoExpiredEvent(string adUnitId)
    {
        // Unlike the failure handlers, expiry reports a failure without calling
        // ForceRewardedComplete first.
        OnRewardedVideoPrepareFailed();
    }

    private void onRewardedVideoShownEvent(string adUnitId)
    {
    }

    private void onRewardedVideoFailedToPlayEvent(string errorMsg)
    {
        ForceRewardedComplete();
        OnRewardedVideoPrepareFailed();
    }

    /// <summary>
    /// The base is notified first, then the manager is told the reward was earned (true), then
    /// analytics records completion.
    /// </summary>
    private void onRewardedVideoReceivedRewardEvent(MoPubManager.RewardedVideoData rewardedVideoData)
    {
        OnRewardedVideoComplete();

        m_manager.TriggerRewardedAdComplete(true);
        ProtoGameAnalytics.RewardedVideoComplete();
    }

    private void onRewardedVideoClosedEvent(string adUnitId)
    {
        OnRewardedVideoClosed();

        // Both flags are base fields. Only when neither is set does closing report a no-reward
        // outcome (false); otherwise the outcome is left to whichever path set the flag.
        if (m_rewardedVideoReceivedRewardEvent == false && m_forceGivenReward == false)
        {
            m_manager.TriggerRewardedAdComplete(false);
        }
    }

    private void onRewardedVideoLeavingApplicationEvent(string adUnitId)
    {
    }
}
