/*
 * Tests the ad manager against a recording MoPub double, whose Log holds one text line per plugin
 * call. Each test gets fresh state: the constructor resets MoPub and the test-suite parameters,
 * picks the ALLMEDIATED provider and starts the game, so the log begins with the startup calls.
 * The facts drive the manager directly or raise MoPubManager events by hand. They then read
 * readiness flags, captured console output and the log. Engine.Frame is stepped between events,
 * and readiness is expected back after a frame.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;

public class AdvertTests : GameTest
{
    /// <summary>
    /// Unit IDs expected for the ALLMEDIATED setup; several asserts compare whole log lines built
    /// from these constants, so both must match the manager exactly.
    /// </summary>
    const string REWARDED = "YOUR_RELEASE_REWARDED_VIDEO_AD_UNIT_ID";
    const string INTERSTITIAL = "YOUR_RELEASE_INTERSTITIAL_AD_UNIT_ID";
    /// <summary>
    /// Records every bool the rewarded-video callback receives, in order, so a test can check the
    /// value and that it fired exactly once per show.
    /// </summary>
    readonly List<bool> m_outcomes = new List<bool>();

    /// <summary>
    /// xUnit builds a new instance per fact, so this runs before each test; MoPub is reset before
    /// StartGame so the log holds only this test's startup calls.
    /// </summary>
    public AdvertTests()
    {
        MoPub.Reset();
        MoPub.UserClosesRewardedVideoEarly = false;
        AdProviderMoPubTestSuite.ResetParams();
        AdProviderMoPubTestSuite.m_currentAdvertProvider = AdProviderMoPubTestSuite.ADVERT_PROVIDER.ALLMEDIATED;
        StartGame();
    }

    [Fact]
    public void StartLoadsThePluginsAndPreparesEachKind()
    {
        // Expected startup order: plugins load for banner, interstitial and rewarded video, then
        // rewarded video is initialised, the banner is created at BottomCenter, and one request is
        // made per ad kind.
        Assert.Equal(new[]
        {
            "loadBannerPlugins YOUR_BANNER_AD_UNIT_ID", "loadInterstitialPlugins " + INTERSTITIAL, "loadRewardedVideoPlugins " + REWARDED,
            "initializeRewardedVideo", "createBanner YOUR_BANNER_AD_UNIT_ID BottomCenter", "requestInterstitialAd " + INTERSTITIAL,
            "requestRewardedVideo " + REWARDED,
        }, MoPub.Log);
        Assert.True(Game.AdManager.Provider.IsBannerReady);
        Assert.True(Game.AdManager.IsReadyToShowInterstitial());
        Assert.True(Game.AdManager.IsRewardedVideoLoaded());
    }

    [Fact]
    public void RewardedVideoTellsTheOutcomeOnceAndPostsAnalytics()
    {
        // Capture returns the console text written during the action; here that is the two
        // analytics lines, which are split after trimming the trailing newline.
        string output = Capture(() => Game.AdManager.ShowRewardedVideo(m_outcomes.Add));
        Assert.Equal("showRewardedVideo " + REWARDED, MoPub.Log.Last());
        Assert.Equal(new[] { "Analytics: rewardedVideoStart", "Analytics: rewardedVideoComplete" }, output.Trim().Split('\n'));
        Assert.Equal(new[] { true }, m_outcomes);
        // A shown video is consumed, so it is not loaded again until a frame has passed.
        Assert.False(Game.AdManager.IsRewardedVideoLoaded());

        // After a frame the video can be shown again; with UserClosesRewardedVideoEarly set, the
        // callback gets false, appended after the earlier true.
        UnityEngine.Engine.Frame();
        MoPub.UserClosesRewardedVideoEarly = true;
        Game.AdManager.ShowRewardedVideo(m_outcomes.Add);
        Assert.Equal(new[] { true, false }, m_outcomes);
    }

    [Fact]
    public void RewardedVideoFailuresAndExpiryMakeItNotReady()
    {
        // Expiry and failure each clear readiness, and the frame in between lets it come back,
        // which the true check after it shows.
        MoPubManager.onRewardedVideoExpiredEvent(REWARDED);
        Assert.False(Game.AdManager.IsRewardedVideoLoaded());
        UnityEngine.Engine.Frame();
        Assert.True(Game.AdManager.IsRewardedVideoLoaded());
        MoPubManager.onRewardedVideoFailedEvent("no fill");
        Assert.False(Game.AdManager.IsRewardedVideoLoaded());

        UnityEngine.Engine.Frame();
        // In debug mode the show logs an empty unit ID, yet the callback still gets true and the
        // video is consumed.
        Game.AdManager.Provider.ShowDebug(true);
        Game.AdManager.ShowRewardedVideo(m_outcomes.Add);
        Assert.Equal("showRewardedVideo ", MoPub.Log.Last());
        Assert.Equal(new[] { true }, m_outcomes);
        Assert.False(Game.AdManager.IsRewardedVideoLoaded());
    }

    [Fact]
    public void DebugModePlaysTheTestSuitesUnitWithoutAnalytics()
    {
        // Init, the MOPUB provider and a debug request give the test suite its own unit; a
        // debug-mode show then plays that unit and writes no analytics.
        AdProviderMoPubTestSuite.Init();
        AdProviderMoPubTestSuite.m_currentAdvertProvider = AdProviderMoPubTestSuite.ADVERT_PROVIDER.MOPUB;
        AdProviderMoPubTestSuite.DEBUG_RequestRewardedVideo();
        Game.AdManager.Provider.ShowDebug(true);

        string output = Capture(() => Game.AdManager.ShowRewardedVideo(m_outcomes.Add));
        Assert.Contains("showRewardedVideo YOUR_MOPUB_REWARDED_VIDEO_AD_UNIT_ID", MoPub.Log);
        Assert.DoesNotContain("rewardedVideoStart", output);
        Assert.Equal(new[] { true }, m_outcomes);
    }

    [Fact]
    public void InterstitialShowsOpensAndCompletesAndFailureOrExpiryMakeItNotReady()
    {
        // ShowInterstitial returns true and posts one analytics line; the interstitial is not
        // marked open until a shown event arrives, and an immediate second show returns false.
        string output = Capture(() => Assert.True(Game.AdManager.ShowInterstitial()));
        Assert.Equal("Analytics: staticInterstitialStart", output.Trim());
        Assert.Equal("showInterstitialAd " + INTERSTITIAL, MoPub.Log.Last());
        Assert.False(Game.AdManager.Provider.IsInterstitialOpen);
        Assert.False(Game.AdManager.ShowInterstitial());

        UnityEngine.Engine.Frame();
        // The shown event makes it not ready and dismissal makes it ready again with no frame
        // between; expiry clears it, and failure after a frame still leaves it not ready.
        MoPubManager.onInterstitialShownEvent(INTERSTITIAL);
        Assert.False(Game.AdManager.IsReadyToShowInterstitial());
        MoPubManager.onInterstitialDismissedEvent(INTERSTITIAL);
        Assert.True(Game.AdManager.IsReadyToShowInterstitial());
        MoPubManager.onInterstitialExpiredEvent(INTERSTITIAL);
        Assert.False(Game.AdManager.IsReadyToShowInterstitial());
        UnityEngine.Engine.Frame();
        MoPubManager.onInterstitialFailedEvent("no fill");
        Assert.False(Game.AdManager.IsReadyToShowInterstitial());
    }

    [Fact]
    public void BannerIsCreatedOnceThenShownOrHidden()
    {
        // The banner was created once at start; ShowBanner only logs a show line with the flag,
        // however often it is called.
        Game.AdManager.ShowBanner(true);
        Game.AdManager.ShowBanner(false);

        Assert.Single(MoPub.Log, line => line.StartsWith("createBanner"));
        Assert.Equal(new[] { "showBanner YOUR_BANNER_AD_UNIT_ID True", "showBanner YOUR_BANNER_AD_UNIT_ID False" }, MoPub.Log.TakeLast(2));
    }

    [Fact]
    public void DisablingDetachesEveryHandler()
    {
        // Destroying the manager's object must leave every public static field of MoPubManager
        // null, so any new event field must also be detached there.
        UnityEngine.Object.Destroy(Game.AdManager.gameObject);

        Assert.All(typeof(MoPubManager).GetFields(BindingFlags.Public | BindingFlags.Static), field => Assert.Null(field.GetValue(null)));
    }

    [Fact]
    public void TestSuitePicksTheProvidersUnitAndShowsOnlyWhenReady()
    {
        AdProviderMoPubTestSuite.Init();
        // The counts are of comma-separated entries on the single plugin line naming each network,
        // so adding or removing a network in either list changes them.
        Assert.Equal(10, MoPub.Log.Single(line => line.StartsWith("loadInterstitialPlugins", System.StringComparison.Ordinal) && line.Contains("FACEBOOK")).Split(',').Length);
        Assert.Equal(11, MoPub.Log.Single(line => line.StartsWith("loadRewardedVideoPlugins", System.StringComparison.Ordinal) && line.Contains("VUNGLE")).Split(',').Length);
        Assert.Equal("initializeRewardedVideo", MoPub.Log[^1]);

        // The provider is read when the debug requests run, so both requests carry TAPJOY unit
        // IDs.
        AdProviderMoPubTestSuite.m_currentAdvertProvider = AdProviderMoPubTestSuite.ADVERT_PROVIDER.TAPJOY;
        AdProviderMoPubTestSuite.DEBUG_RequestRewardedVideo();
        AdProviderMoPubTestSuite.DEBUG_RequestInterstitial();
        Assert.Equal(new[] { "requestRewardedVideo YOUR_TAPJOY_REWARDED_VIDEO_AD_UNIT_ID", "requestInterstitialAd YOUR_TAPJOY_INTERSTITIAL_AD_UNIT_ID" }, MoPub.Log.TakeLast(2));

        AdProviderMoPubTestSuite.DEBUG_ShowInterstitial();
        Assert.Equal("showInterstitialAd YOUR_TAPJOY_INTERSTITIAL_AD_UNIT_ID", MoPub.Log.Last());
        string output = Capture(AdProviderMoPubTestSuite.DEBUG_ShowRewardedVideo);
        Assert.Equal("showRewardedVideo YOUR_TAPJOY_REWARDED_VIDEO_AD_UNIT_ID", MoPub.Log.Last());
        // After the expiry event the suite prints that it can't show, instead of logging another
        // show call.
        MoPubManager.onRewardedVideoExpiredEvent(REWARDED);
        output = Capture(AdProviderMoPubTestSuite.DEBUG_ShowRewardedVideo);
        Assert.Contains("Can't show rewarded video", output);

        // For VUNGLE the suite keeps both IDs empty and neither requests nor shows an
        // interstitial, so the log length stays at this snapshot.
        int calls = MoPub.Log.Count;
        AdProviderMoPubTestSuite.m_currentAdvertProvider = AdProviderMoPubTestSuite.ADVERT_PROVIDER.VUNGLE;
        AdProviderMoPubTestSuite.DEBUG_RequestInterstitial();
        Assert.Equal(calls, MoPub.Log.Count);
        Assert.Equal("", AdProviderMoPubTestSuite.m_rewardedVideoID);
        Assert.Equal("", AdProviderMoPubTestSuite.m_interstitialID);
        AdProviderMoPubTestSuite.DEBUG_ShowInterstitial();
        Assert.Equal(calls, MoPub.Log.Count);
    }
}
