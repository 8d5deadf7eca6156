using UnityEngine;

/// <summary>
/// An ad network as the ad manager uses it. The base keeps which adverts are ready; a provider
/// turns the Platform… calls into its network's requests and its network's events into the On…
/// callbacks.
/// </summary>
public abstract class AdProviderBase : MonoBehaviour
{
    protected ProtostarAdManager m_manager;
    protected bool m_DEBUG_TestAdvertSuite;

    /// <summary>
    /// Reset at each rewarded show: whether the network rewarded it, or the reward was given by force.
    /// </summary>
    protected bool m_rewardedVideoReceivedRewardEvent;
    protected bool m_forceGivenReward;

    private bool m_interstitialRequested;
    private bool m_rewardedVideoRequested;
    private bool m_rewardedVideoShowing;

    public bool IsBannerReady { get; private set; }
    public bool IsInterstitialReady { get; private set; }
    public bool IsInterstitialOpen { get; private set; }
    public bool IsRewardedVideoReady { get; private set; }

    public abstract string ProviderName { get; }

    public virtual void Init(ProtostarAdManager man)
    {
        m_manager = man;
    }

    public virtual void DisableAds()
    {
    }

    public virtual void ShowDebug(bool value)
    {
        m_DEBUG_TestAdvertSuite = value;
    }

    /// <summary>
    /// Asks again for an interstitial and a rewarded video once the last one was used or failed.
    /// </summary>
    public virtual void UpdateService()
    {
        if (!IsInterstitialReady && !m_interstitialRequested)
        {
            PrepareInterstitial();
        }
        if (!IsRewardedVideoReady && !m_rewardedVideoRequested)
        {
            PrepareRewardedVideo();
        }
    }

    /// <summary>
    /// Ends a rewarded show that cannot finish by giving its reward.
    /// </summary>
    internal virtual void ForceRewardedComplete()
    {
        if (m_rewardedVideoShowing)
        {
            m_rewardedVideoShowing = false;
            m_forceGivenReward = true;
            m_manager.TriggerRewardedAdComplete(true);
        }
    }

    public void PrepareBanner()
    {
        PlatformPrepareBanner();
    }

    public void ShowBanner(bool show)
    {
        if (show)
        {
            PlatformShowBanner();
        }
        else
        {
            PlatformHideBanner();
        }
    }

    public void PrepareInterstitial()
    {
        m_interstitialRequested = true;
        PlatformPrepareInterstitial();
    }

    public void ShowInterstitial()
    {
        IsInterstitialReady = false;
        PlatformShowInterstitial();
    }

    public void PrepareRewardedVideo()
    {
        m_rewardedVideoRequested = true;
        PlatformPrepareRewardedVideo();
    }

    public void ShowRewardedVideo()
    {
        m_rewardedVideoReceivedRewardEvent = false;
        m_forceGivenReward = false;
        m_rewardedVideoShowing = true;
        IsRewardedVideoReady = false;
        PlatformShowRewardedVideo();
    }

    protected abstract void PlatformPrepareInterstitial();
    protected abstract void PlatformShowInterstitial();
    protected abstract void PlatformPrepareRewardedVideo();
    protected abstract void PlatformShowRewardedVideo();
    protected abstract void PlatformPrepareBanner();
    protected abstract void PlatformShowBanner();
    protected abstract void PlatformHideBanner();

    protected void OnBannerAvailable()
    {
        IsBannerReady = true;
    }

    protected void OnBannerPrepareFailed()
    {
        IsBannerReady = false;
    }

    protected void OnInterstitialAvailable()
    {
        m_interstitialRequested = false;
        IsInterstitialReady = true;
    }

    protected void OnInterstitialPrepareFailed()
    {
        m_interstitialRequested = false;
        IsInterstitialReady = false;
    }

    protected void OnInterstitialOpen()
    {
        IsInterstitialOpen = true;
    }

    protected void OnInterstitialComplete()
    {
        IsInterstitialOpen = false;
    }

    protected void OnRewardedVideoAvailable()
    {
        m_rewardedVideoRequested = false;
        IsRewardedVideoReady = true;
    }

    protected void OnRewardedVideoPrepareFailed()
    {
        m_rewardedVideoRequested = false;
        IsRewardedVideoReady = false;
    }

    protected void OnRewardedVideoComplete()
    {
        m_rewardedVideoReceivedRewardEvent = true;
    }

    protected void OnRewardedVideoClosed()
    {
        m_rewardedVideoShowing = false;
    }
}
