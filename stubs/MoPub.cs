// Stand-in for the MoPub ad SDK (MoPub, MoPubManager, MoPubAdPosition): a plain ad network. A unit
// whose plugins were loaded fills when requested (a rewarded one once rewarded video is
// initialised); any other fails. Log lists each call the game made, as the network saw it.
using System;
using System.Collections.Generic;

public enum MoPubAdPosition
{
    TopCenter,
    Centered,
    BottomCenter,
}

public static class MoPub
{
    public static readonly List<string> Log = new List<string>();

    static readonly HashSet<string> s_bannerPlugins = new HashSet<string>();
    static readonly HashSet<string> s_interstitialPlugins = new HashSet<string>();
    static readonly HashSet<string> s_rewardedPlugins = new HashSet<string>();
    static readonly HashSet<string> s_loaded = new HashSet<string>();
    static bool s_rewardedInitialised;

    /// <summary>The device's user: closes a rewarded video before its end, so it gives no reward.</summary>
    public static bool UserClosesRewardedVideoEarly;

    public static void loadBannerPluginsForAdUnits(string[] adUnitIds)
    {
        Log.Add("loadBannerPlugins " + string.Join(",", adUnitIds));
        s_bannerPlugins.UnionWith(adUnitIds);
    }

    public static void loadInterstitialPluginsForAdUnits(string[] adUnitIds)
    {
        Log.Add("loadInterstitialPlugins " + string.Join(",", adUnitIds));
        s_interstitialPlugins.UnionWith(adUnitIds);
    }

    public static void loadRewardedVideoPluginsForAdUnits(string[] adUnitIds)
    {
        Log.Add("loadRewardedVideoPlugins " + string.Join(",", adUnitIds));
        s_rewardedPlugins.UnionWith(adUnitIds);
    }

    public static void initializeRewardedVideo()
    {
        Log.Add("initializeRewardedVideo");
        s_rewardedInitialised = true;
    }

    public static void createBanner(string adUnitId, MoPubAdPosition position)
    {
        Log.Add("createBanner " + adUnitId + " " + position);
        if (s_bannerPlugins.Contains(adUnitId))
        {
            MoPubManager.Raise(MoPubManager.onAdLoadedEvent, 50f);
        }
        else
        {
            MoPubManager.Raise(MoPubManager.onAdFailedEvent, "No plugin loaded for banner " + adUnitId);
        }
    }

    public static void showBanner(string adUnitId, bool shouldShow)
    {
        Log.Add("showBanner " + adUnitId + " " + shouldShow);
    }

    public static void requestInterstitialAd(string adUnitId, string keywords = "")
    {
        Log.Add("requestInterstitialAd " + adUnitId);
        if (s_interstitialPlugins.Contains(adUnitId))
        {
            s_loaded.Add(adUnitId);
            MoPubManager.Raise(MoPubManager.onInterstitialLoadedEvent, adUnitId);
        }
        else
        {
            MoPubManager.Raise(MoPubManager.onInterstitialFailedEvent, "No plugin loaded for interstitial " + adUnitId);
        }
    }

    public static void showInterstitialAd(string adUnitId)
    {
        Log.Add("showInterstitialAd " + adUnitId);
        if (s_loaded.Remove(adUnitId))
        {
            MoPubManager.Raise(MoPubManager.onInterstitialShownEvent, adUnitId);
            MoPubManager.Raise(MoPubManager.onInterstitialDismissedEvent, adUnitId);
        }
    }

    public static void requestRewardedVideo(string adUnitId, object[] mediationSettings = null, string keywords = null,
        double latitude = 0d, double longitude = 0d, string customerId = null)
    {
        Log.Add("requestRewardedVideo " + adUnitId);
        if (s_rewardedInitialised && s_rewardedPlugins.Contains(adUnitId))
        {
            s_loaded.Add(adUnitId);
            MoPubManager.Raise(MoPubManager.onRewardedVideoLoadedEvent, adUnitId);
        }
        else
        {
            MoPubManager.Raise(MoPubManager.onRewardedVideoFailedEvent, "No plugin loaded for rewarded video " + adUnitId);
        }
    }

    public static void showRewardedVideo(string adUnitId)
    {
        Log.Add("showRewardedVideo " + adUnitId);
        if (s_loaded.Remove(adUnitId))
        {
            MoPubManager.Raise(MoPubManager.onRewardedVideoShownEvent, adUnitId);
            if (!UserClosesRewardedVideoEarly)
            {
                MoPubManager.Raise(MoPubManager.onRewardedVideoReceivedRewardEvent, new MoPubManager.RewardedVideoData { adUnitId = adUnitId, currencyType = "coins", amount = 1 });
            }
            MoPubManager.Raise(MoPubManager.onRewardedVideoClosedEvent, adUnitId);
        }
        else
        {
            MoPubManager.Raise(MoPubManager.onRewardedVideoFailedToPlayEvent, "Rewarded video " + adUnitId + " is not loaded");
        }
    }

    /// <summary>A new device: nothing loaded, initialised or logged.</summary>
    public static void Reset()
    {
        Log.Clear();
        s_bannerPlugins.Clear();
        s_interstitialPlugins.Clear();
        s_rewardedPlugins.Clear();
        s_loaded.Clear();
        s_rewardedInitialised = false;
    }
}

public class MoPubManager
{
    public class RewardedVideoData
    {
        public string adUnitId;
        public string currencyType;
        public float amount;
    }

    public static Action<float> onAdLoadedEvent;
    public static Action<string> onAdFailedEvent;
    public static Action<string> onAdClickedEvent;
    public static Action<string> onAdExpandedEvent;
    public static Action<string> onAdCollapsedEvent;

    public static Action<string> onInterstitialLoadedEvent;
    public static Action<string> onInterstitialFailedEvent;
    public static Action<string> onInterstitialShownEvent;
    public static Action<string> onInterstitialClickedEvent;
    public static Action<string> onInterstitialDismissedEvent;
    public static Action<string> onInterstitialExpiredEvent;

    public static Action<string> onRewardedVideoLoadedEvent;
    public static Action<string> onRewardedVideoFailedEvent;
    public static Action<string> onRewardedVideoExpiredEvent;
    public static Action<string> onRewardedVideoShownEvent;
    public static Action<string> onRewardedVideoFailedToPlayEvent;
    public static Action<RewardedVideoData> onRewardedVideoReceivedRewardEvent;
    public static Action<string> onRewardedVideoClosedEvent;
    public static Action<string> onRewardedVideoLeavingApplicationEvent;

    internal static void Raise<T>(Action<T> handlers, T value)
    {
        handlers?.Invoke(value);
    }
}
