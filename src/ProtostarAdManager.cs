using System;
using UnityEngine;

/// <summary>
/// The game's adverts, through the provider that the device supports.
/// </summary>
public class ProtostarAdManager : MonoBehaviour
{
    private AdProviderBase m_provider;
    private Action<bool> m_onRewardedComplete;

    public AdProviderBase Provider
    {
        get { return m_provider; }
    }

    public void Init()
    {
        if (AdProviderMoPub.IsSupported())
        {
            m_provider = gameObject.AddComponent<AdProviderMoPub>();
            m_provider.Init(this);
            m_provider.PrepareBanner();
            m_provider.PrepareInterstitial();
            m_provider.PrepareRewardedVideo();
        }
    }

    public void UpdateService()
    {
        if (m_provider != null)
        {
            m_provider.UpdateService();
        }
    }

    public bool IsRewardedVideoLoaded()
    {
        return m_provider != null && m_provider.IsRewardedVideoReady;
    }

    public bool IsReadyToShowInterstitial()
    {
        return m_provider != null && m_provider.IsInterstitialReady && !m_provider.IsInterstitialOpen;
    }

    /// <summary>
    /// onComplete gets whether the player earned the reward; false at once when no video is ready.
    /// </summary>
    public void ShowRewardedVideo(Action<bool> onComplete)
    {
        if (!IsRewardedVideoLoaded())
        {
            onComplete(false);
            return;
        }
        m_onRewardedComplete = onComplete;
        m_provider.ShowRewardedVideo();
    }

    public bool ShowInterstitial()
    {
        if (!IsReadyToShowInterstitial())
        {
            return false;
        }
        m_provider.ShowInterstitial();
        return true;
    }

    public void ShowBanner(bool show)
    {
        if (m_provider != null)
        {
            m_provider.ShowBanner(show);
        }
    }

    /// <summary>
    /// Hands the outcome of the rewarded video to the show's callback, once.
    /// </summary>
    public void TriggerRewardedAdComplete(bool success)
    {
        Action<bool> onComplete = m_onRewardedComplete;
        m_onRewardedComplete = null;
        if (onComplete != null)
        {
            onComplete(success);
        }
    }
}
