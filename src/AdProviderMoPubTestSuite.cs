/*
 * Static debug harness that exercises one ad network's MoPub unit at a time. Init loads plugins
 * for every listed rewarded and interstitial unit and initializes rewarded video. A caller sets
 * m_currentAdvertProvider and calls a DEBUG_Request method, which maps the provider to a unit ID
 * and issues the request. The matching DEBUG_Show method then shows that stored ID once
 * Game.AdManager reports an ad ready. AdProviderMoPub reads the public m_rewardedVideoID when its
 * debug flag is set. The provider name and both IDs are static state shared by the rewarded and
 * interstitial paths.
 */
#region Using Declarations

using UnityEngine;

#endregion

public static class AdProviderMoPubTestSuite
{
    /// <summary>
    /// The rewarded switch maps ALLMEDIATED, AERSERV_VAST, FINALRELEASE, TAPJOY, ADMOB, ADCOLONY,
    /// APPLOVIN, CHARTBOOST, MOPUB, UNITYADS and VUNGLE. The interstitial switch maps ALLMEDIATED,
    /// CONSERVANT, AERSERV_INT, FINALRELEASE, TAPJOY, CHARTBOOST, MOPUB, FACEBOOK, ADMOB and
    /// TEST_BACKFILL. Any other value falls to that switch's default branch.
    /// </summary>
    public enum ADVERT_PROVIDER
    {
        ALLMEDIATED,
        AERSERV_VAST,
        AERSERV_INT,
        CONSERVANT,
        FINALRELEASE,
        TAPJOY,
        TEST_BACKFILL,
        VUNGLE,
        MOPUB,
        UNITYADS,
        CHARTBOOST,
        APPLOVIN,
        ADCOLONY,
        FACEBOOK,
        ADMOB
    };

    /// <summary>
    /// It has no initializer, so it starts as ALLMEDIATED, the enum's first member with value 0.
    /// </summary>
    public static ADVERT_PROVIDER m_currentAdvertProvider;

    private static string m_vungleRewardedVideoID = "YOUR_VUNGLE_REWARDED_VIDEO_AD_UNIT_ID";
    private static string m_unityAdsRewardedVideoID = "YOUR_UNITYADS_REWARDED_VIDEO_AD_UNIT_ID";
    private static string m_adColonyRewardedVideoID = "YOUR_ADCOLONY_REWARDED_VIDEO_AD_UNIT_ID";
    private static string m_chartboostRewardedVideoID = "YOUR_CHARTBOOST_REWARDED_VIDEO_AD_UNIT_ID";
    private static string m_applovinRewardedVideoID = "YOUR_APPLOVIN_REWARDED_VIDEO_AD_UNIT_ID";
    private static string m_moPubRewardedVideoID = "YOUR_MOPUB_REWARDED_VIDEO_AD_UNIT_ID";
    private static string m_adMobRewardedVideoID = "YOUR_ADMOB_REWARDED_VIDEO_AD_UNIT_ID";
    private static string m_tapJoyRewardedVideoID = "YOUR_TAPJOY_REWARDED_VIDEO_AD_UNIT_ID";
    private static string m_aerServVastVideoID = "YOUR_AERSERV_VAST_VIDEO_AD_UNIT_ID";
    private static string m_finalReleaseBuildVideoID = "YOUR_RELEASE_REWARDED_VIDEO_AD_UNIT_ID";
    private static string m_allProvidersMediatedRewardedVideoID = "YOUR_MEDIATED_REWARDED_VIDEO_AD_UNIT_ID";

    private static string m_facebookInterstitialID = "YOUR_FACEBOOK_INTERSTITIAL_AD_UNIT_ID";
    private static string m_adMobInterstitialID = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
    private static string m_chartboostInterstitialID = "YOUR_CHARTBOOST_INTERSTITIAL_AD_UNIT_ID";
    private static string m_moPubInterstitialID = "YOUR_MOPUB_INTERSTITIAL_AD_UNIT_ID";
    private static string m_tapJoyinterstitialID = "YOUR_TAPJOY_INTERSTITIAL_AD_UNIT_ID";
    private static string m_finalReleaseInterstitialID = "YOUR_RELEASE_INTERSTITIAL_AD_UNIT_ID";
    private static string m_allProvidersMediatedinterstitialID = "YOUR_MEDIATED_INTERSTITIAL_AD_UNIT_ID";
    private static string m_conversantInterstitialID = "YOUR_CONVERSANT_INTERSTITIAL_AD_UNIT_ID";
    private static string m_aerServInterstitialID = "YOUR_AERSERV_INTERSTITIAL_AD_UNIT_ID";
    private static string m_testBackfill = "YOUR_BACKFILL_INTERSTITIAL_AD_UNIT_ID";

    /// <summary>
    /// An empty value means there is no valid selection, and both request methods skip the MoPub
    /// call in that case. The name is shared between formats, so the last request of either kind
    /// determines what the show logs print.
    /// </summary>
    private static string m_providerName = string.Empty;
    /// <summary>
    /// Read by AdProviderMoPub.PlatformShowRewardedVideo in debug mode. It stays empty until a
    /// mapped rewarded provider has been requested.
    /// </summary>
    public static string m_rewardedVideoID = string.Empty;
    public static string m_interstitialID = string.Empty;

    /// <summary>
    /// Sent with every debug rewarded-video and interstitial request.
    /// </summary>
    private const string m_keywords = "tapjoy:true,tapjoyv2:true,adcolony:true,admobvideo:true,admobios:true";

    public static void Init()
    {
        // The stated array lengths (11 and 10) must equal the number of initializer entries, or
        // the code does not compile. Adding an ID therefore means bumping the size.
        string[] rewardedVideoArray = new string[11]
        {
            m_aerServVastVideoID,
            m_vungleRewardedVideoID,
            m_unityAdsRewardedVideoID,
            m_adColonyRewardedVideoID,
            m_chartboostRewardedVideoID,
            m_applovinRewardedVideoID,
            m_moPubRewardedVideoID,
            m_adMobRewardedVideoID,
            m_tapJoyRewardedVideoID,
            m_finalReleaseBuildVideoID,
            m_allProvidersMediatedRewardedVideoID
        };

        string[] interstitialArray = new string[10]
        {
            m_facebookInterstitialID,
            m_conversantInterstitialID,
            m_adMobInterstitialID,
            m_chartboostInterstitialID,
            m_moPubInterstitialID,
            m_tapJoyinterstitialID,
            m_finalReleaseInterstitialID,
            m_aerServInterstitialID,
            m_allProvidersMediatedinterstitialID,
            m_testBackfill
        };

        MoPub.loadInterstitialPluginsForAdUnits(interstitialArray);
        MoPub.loadRewardedVideoPluginsForAdUnits(rewardedVideoArray);
        // Rewarded video is initialized only after its plugins are loaded, the same order
        // AdProviderMoPub.Init uses.
        MoPub.initializeRewardedVideo();

        Debug.Log("Adverts: Attempting to init the debug set of advert plugins");
    }

    /// <summary>
    /// Worked example: with TAPJOY selected, the name becomes "TAPJOY", the ID becomes
    /// m_tapJoyRewardedVideoID, and a request is sent. With FACEBOOK selected, the default branch
    /// clears everything and no request is sent.
    /// </summary>
    public static void DEBUG_RequestRewardedVideo()
    {
        switch (m_currentAdvertProvider)
        {
            case ADVERT_PROVIDER.ALLMEDIATED:
                m_providerName = "ALL_MEDIATED";
                m_rewardedVideoID = m_allProvidersMediatedRewardedVideoID;
                break;
            case ADVERT_PROVIDER.AERSERV_VAST:
                m_providerName = "AERSERV_VAST";
                m_rewardedVideoID = m_aerServVastVideoID;
                break;
            case ADVERT_PROVIDER.FINALRELEASE:
                m_providerName = "FINAL_RELEASE";
                m_rewardedVideoID = m_finalReleaseBuildVideoID;
                break;
            case ADVERT_PROVIDER.TAPJOY:
                m_providerName = "TAPJOY";
                m_rewardedVideoID = m_tapJoyRewardedVideoID;
                break;
            case ADVERT_PROVIDER.ADMOB:
                m_providerName = "ADMOB";
                m_rewardedVideoID = m_adMobRewardedVideoID;
                break;
            case ADVERT_PROVIDER.ADCOLONY:
                m_providerName = "ADCOLONY";
                m_rewardedVideoID = m_adColonyRewardedVideoID;
                break;
            case ADVERT_PROVIDER.APPLOVIN:
                m_providerName = "APPLOVIN";
                m_rewardedVideoID = m_applovinRewardedVideoID;
                break;
            case ADVERT_PROVIDER.CHARTBOOST:
                m_providerName = "CHARTBOOST";
                m_rewardedVideoID = m_chartboostRewardedVideoID;
                break;
            case ADVERT_PROVIDER.MOPUB:
                m_providerName = "MOPUB";
                m_rewardedVideoID = m_moPubRewardedVideoID;
                break;
            case ADVERT_PROVIDER.UNITYADS:
                m_providerName = "UNITYADS";
                m_rewardedVideoID = m_unityAdsRewardedVideoID;
                break;
            case ADVERT_PROVIDER.VUNGLE:
                m_providerName = "VUNGLE";
                m_rewardedVideoID = m_vungleRewardedVideoID;
                break;
            // ResetParams also clears m_interstitialID, so an unmapped rewarded provider drops any
            // earlier interstitial selection.
            default:
                Debug.Log("Adverts: Incorrect Provider Name Has Been Set For Rewarded Video");
                ResetParams();
                break;
        }

        // The log runs before the guard, so a rejected provider still logs with an empty name and
        // ID.
        Debug.Log("Adverts: Attempting to load a video advert from : " + m_providerName + " ID: " + m_rewardedVideoID);

        // An empty name, left by ResetParams in the default branch, blocks the request.
        if (m_providerName != string.Empty)
        {
            MoPub.requestRewardedVideo(m_rewardedVideoID, null, m_keywords, 0d, 0d, null);
        }
    }

    /// <summary>
    /// Works the same way as DEBUG_RequestRewardedVideo but fills m_interstitialID. For example,
    /// TEST_BACKFILL gives the name "BACKFILL" and m_testBackfill. AERSERV_VAST has no interstitial
    /// mapping and resets all the selections.
    /// </summary>
    public static void DEBUG_RequestInterstitial()
    {
        switch (m_currentAdvertProvider)
        {
            case ADVERT_PROVIDER.ALLMEDIATED:
                m_providerName = "ALL_MEDIATED";
                m_interstitialID = m_allProvidersMediatedinterstitialID;
                break;
            case ADVERT_PROVIDER.CONSERVANT:
                m_providerName = "CONSERVANT";
                m_interstitialID = m_conversantInterstitialID;
                break;
            case ADVERT_PROVIDER.AERSERV_INT:
                m_providerName = "AERSERV_INT";
                m_interstitialID = m_aerServInterstitialID;
                break;
            case ADVERT_PROVIDER.FINALRELEASE:
                m_providerName = "FINAL_RELEASE";
                m_interstitialID = m_finalReleaseInterstitialID;
                break;
            case ADVERT_PROVIDER.TAPJOY:
                m_providerName = "TAPJOY";
                m_interstitialID = m_tapJoyinterstitialID;
                break;
            case ADVERT_PROVIDER.CHARTBOOST:
                m_providerName = "CHARTBOOST";
                m_interstitialID = m_chartboostInterstitialID;
                break;
            case ADVERT_PROVIDER.MOPUB:
                m_providerName = "MOPUB";
                m_interstitialID = m_moPubInterstitialID;
                break;
            case ADVERT_PROVIDER.FACEBOOK:
                m_providerName = "FACEBOOK";
                m_interstitialID = m_facebookInterstitialID;
                break;
            case ADVERT_PROVIDER.ADMOB:
                m_providerName = "ADMOB";
                m_interstitialID = m_adMobInterstitialID;
                break;
            case ADVERT_PROVIDER.TEST_BACKFILL:
                m_providerName = "BACKFILL";
                m_interstitialID = m_testBackfill;
                break;
            // This also clears m_rewardedVideoID, so AdProviderMoPub in debug mode would then show
            // an empty ID.
            default:
                Debug.Log("Adverts: Incorrect Provider Name Has Been Set For Interstitials");
                ResetParams();
                break;
        }

        Debug.Log("Adverts: Attempting to load an interstitial advert from : " + m_providerName + " ID : " + m_interstitialID);

        if (m_providerName != string.Empty)
        {
            MoPub.requestInterstitialAd(m_interstitialID, m_keywords);
        }
    }

    /// <summary>
    /// Both conditions must hold: the ad manager reports a loaded rewarded video, and an ID has
    /// been selected. The same log message covers either failure.
    /// </summary>
    public static void DEBUG_ShowRewardedVideo()
    {
        if (Game.AdManager.IsRewardedVideoLoaded() && m_rewardedVideoID != string.Empty)
        {
            MoPub.showRewardedVideo(m_rewardedVideoID);
            Debug.Log("Adverts: Attempting to show a video advert from : " + m_providerName + " ID: " + m_rewardedVideoID);
        }
        else
        {
            Debug.Log("Adverts: Can't show rewarded video as an advert has not been pre-loaded yet");
        }
    }

    public static void DEBUG_ShowInterstitial()
    {
        // The ad manager must report it is ready and an interstitial ID must be selected. An ID
        // cleared by ResetParams lands in the else branch even when an ad is ready.
        if (Game.AdManager.IsReadyToShowInterstitial() && m_interstitialID != string.Empty)
        {
            MoPub.showInterstitialAd(m_interstitialID);
            Debug.Log("Adverts: Attempting to show an interstitial from: " + m_providerName + " ID: " + m_interstitialID);
        }
        else
        {
            Debug.Log("Adverts: Can't show an interstitial as an advert has not been pre-loaded yet");
        }
    }

    /// <summary>
    /// Clears the selection for both formats at once. Both request methods call it on an unmapped
    /// provider, and it is public so callers can clear the selection directly.
    /// </summary>
    public static void ResetParams()
    {
        m_providerName = string.Empty;
        m_rewardedVideoID = string.Empty;
        m_interstitialID = string.Empty;
    }
}
