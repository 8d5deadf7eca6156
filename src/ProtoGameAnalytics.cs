/*
 * Sends named custom events to Unity Analytics for advert starts, completions and language
 * changes; only the language event carries data.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

public static class ProtoGameAnalytics
{
    public static void StaticInterstitialStart()
    {
        Analytics.CustomEvent("staticInterstitialStart");
    }

    public static void RewardedVideoStart()
    {
        Analytics.CustomEvent("rewardedVideoStart");
    }

    public static void RewardedVideoComplete()
    {
        Analytics.CustomEvent("rewardedVideoComplete");
    }

    public static void PostChangedLanguage()
    {
        // Reports the language already set, so call after StringTable.SetLanguage.
        Analytics.CustomEvent("changedLanguage", new Dictionary<string, object> { { "language", StringTable.Language } });
    }
}
