/*
 * Wraps Unity's experimental analytics events in a static class, so game code can report screens,
 * store and currency activity, ads, level starts and ends, tutorials, achievements, sign-ups and
 * shares using its own enums and strings. Each method turns its arguments into the library's types
 * and then calls the matching AnalyticsEvent method. For example, a game screen becomes a library
 * ScreenName plus a custom screenName string, and an ad type becomes a rewarded flag. Custom
 * parameters travel in four static dictionaries that are reused rather than reallocated. Each
 * method clears its dictionary before filling it, so one event's keys do not carry into the next.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class ProtoAnalyticsExperimental
{

	/// <summary>
	/// Only REWARDED_VIDEO changes the library calls below: it becomes rewarded = true, while
	/// STATIC_INTERSTITIAL and BANNER both become false.
	/// </summary>
	public enum AD_TYPE
	{
		REWARDED_VIDEO,
		STATIC_INTERSTITIAL,
		BANNER
	}


	/// <summary>
	/// Screens reported by ScreenVisit; several map to the same library ScreenName and are told
	/// apart only by the custom screenName parameter.
	/// </summary>
	public enum SK_SCREEN_NAME
	{
		TITLE_SCREEN,
		CHARACTER_SELECT,
		CHARACTER_SHARE,
		OPTIONS,
		CREDITS,
		LANGUAGE,
		PACHINKO,
		IAP,
		LUCKY_SLING,
		DAILY_CHALLENGE
	}

	/// <summary>
	/// Picks the level name that LevelStart sends; each type's end is reported by its own
	/// LevelComplete method.
	/// </summary>
	public enum LEVEL_TYPE
	{
		NORMAL,
		DAILY_CHALLENGE
	}


	/// <summary>
	/// Reused parameter bag for the daily-challenge game-over event; LevelCompleteDailyChallenge
	/// clears and refills it on every call.
	/// </summary>
	[NonSerialized]
	private static Dictionary<string, object> m_dailyChallengeSessionParams = new Dictionary<string, object>();
	private const string DAILY_CHALLENGE_COMPLETED = "completed";
	private const string DAILY_CHALLENGE_BEAT_WORLD_AVERAGE = "beatWorldAverage";
	private const string DAILY_CHALLENGE_IS_LOGGED_INTO_FB = "isLoggedIntoFB";
	
	/// <summary>
	/// Shared by LevelStart and LevelCompleteNormal; each clears it first, so the start event's
	/// level key is gone before the completion values are written.
	/// </summary>
	[NonSerialized]
	private static Dictionary<string, object> m_sessionParams = new Dictionary<string, object>();
	private const string PARAM_COINS = "coins";
	private const string PARAM_TIME = "time";
	private const string PARAM_SCORE = "score";
	private const string PARAM_CHARACTER = "character";
	private const string PARAM_MUSIC = "music";
	private const string PARAM_SOUND = "sound";
	private const string LEVEL = "level";
	
	/// <summary>
	/// Names passed to the library as level or tutorial identifiers; CURRENCY_NAME is the currency
	/// name on every CurrencyAcquired event.
	/// </summary>
	private const string NORMAL_LEVEL_NAME = "normalLevel";
	private const string DAILY_CHALLENGE_NAME = "dailyChallenge";
	private const string MAIN_TUTORIAL_NAME = "mainTutorial";
	private const string CURRENCY_NAME = "coins";
	
	/// <summary>
	/// Shared by ScreenVisit and SocialShare, which both clear it and then write only the
	/// screenName key.
	/// </summary>
	[NonSerialized]
	private static Dictionary<string, object> m_screenVisitParams = new Dictionary<string, object>();
	private const string SESSION_SCREEN_NAME = "screenName";
	
	private const string TITLE_SCREEN_NAME = "titleScreen";
	private const string CHARACTER_SELECT_SCREEN_NAME = "characterSelectScreen";
	private const string CHARACTER_SELECT_SHARE_SCREEN_NAME = "characterSelectShareScreen";
	private const string OPTIONS_SCREEN_NAME = "optionsScreen";
	private const string CREDITS_SCREEN_NAME = "creditsScreen";
	private const string LANGUAGE_SCREEN_NAME = "languageScreen";
	private const string PACHINKO_SCREEN_NAME = "pachinkoScreen";
	private const string IAP_SCREEN_NAME = "iapScreen";
	private const string LUCKY_SLING_SCREEN_NAME = "luckySlingScreen";
	private const string DAILY_CHALLENGE_SCREEN = "dailyChallengeScreen";
	

	/// <summary>
	/// Fallback sent when a screen or share location has no matching case; the two results names
	/// are used only by SocialShare.
	/// </summary>
	private const string NONE_SET = "invalidScreen";
	private const string RESULTS_SCREEN_NAME = "resultsScreen";
	private const string RESULTS_REPLY_SCREEN_NAME = "resultsReplyScreen";
	
	/// <summary>
	/// Holds the single postAdvert key that PostAdAction attaches to its event.
	/// </summary>
	[NonSerialized]
	private static Dictionary<string, object> m_postAdvertParams = new Dictionary<string, object>();
	private const string POST_ADVERT = "postAdvert";
	
	public static void Init()
	{
	}
	
	
	public static void ScreenVisit(SK_SCREEN_NAME screenName)
	{
		// Starts at None, so the call below always receives a library screen name.
		UnityEngine.Analytics.Experimental.ScreenName uEngineScreenName = UnityEngine.Analytics.Experimental.ScreenName.None;
		
		// Removes the previous visit's key before the new one is written.
		m_screenVisitParams.Clear();
		
		// Example: LANGUAGE becomes ScreenName.Settings with screenName "languageScreen", the same
		// library screen as OPTIONS; PACHINKO, LUCKY_SLING and DAILY_CHALLENGE all report Title,
		// like TITLE_SCREEN.
		switch(screenName)
		{
		case SK_SCREEN_NAME.TITLE_SCREEN:
			uEngineScreenName = UnityEngine.Analytics.Experimental.ScreenName.Title;
			m_screenVisitParams[SESSION_SCREEN_NAME] = TITLE_SCREEN_NAME;
			break;
		case SK_SCREEN_NAME.CHARACTER_SELECT:
			uEngineScreenName = UnityEngine.Analytics.Experimental.ScreenName.Inventory;
			m_screenVisitParams[SESSION_SCREEN_NAME] = CHARACTER_SELECT_SCREEN_NAME;
			break;
		case SK_SCREEN_NAME.CHARACTER_SHARE:
			uEngineScreenName = UnityEngine.Analytics.Experimental.ScreenName.Inventory;
			m_screenVisitParams[SESSION_SCREEN_NAME] = CHARACTER_SELECT_SHARE_SCREEN_NAME;
			break;
		case SK_SCREEN_NAME.OPTIONS:
			uEngineScreenName = UnityEngine.Analytics.Experimental.ScreenName.Settings;
			m_screenVisitParams[SESSION_SCREEN_NAME] = OPTIONS_SCREEN_NAME;
			break;
		case SK_SCREEN_NAME.CREDITS:
			uEngineScreenName = UnityEngine.Analytics.Experimental.ScreenName.Credits;
			m_screenVisitParams[SESSION_SCREEN_NAME] = CREDITS_SCREEN_NAME;
			break;
		case SK_SCREEN_NAME.LANGUAGE:
			uEngineScreenName = UnityEngine.Analytics.Experimental.ScreenName.Settings;
			m_screenVisitParams[SESSION_SCREEN_NAME] = LANGUAGE_SCREEN_NAME;
			break;
		case SK_SCREEN_NAME.PACHINKO:
			uEngineScreenName = UnityEngine.Analytics.Experimental.ScreenName.Title;
			m_screenVisitParams[SESSION_SCREEN_NAME] = PACHINKO_SCREEN_NAME;
			break;
		case SK_SCREEN_NAME.IAP:
			uEngineScreenName = UnityEngine.Analytics.Experimental.ScreenName.IAPPromo;
			m_screenVisitParams[SESSION_SCREEN_NAME] = IAP_SCREEN_NAME;
			break;
		case SK_SCREEN_NAME.LUCKY_SLING:
			uEngineScreenName = UnityEngine.Analytics.Experimental.ScreenName.Title;
			m_screenVisitParams[SESSION_SCREEN_NAME] = LUCKY_SLING_SCREEN_NAME;
			break;
		case SK_SCREEN_NAME.DAILY_CHALLENGE:
			uEngineScreenName = UnityEngine.Analytics.Experimental.ScreenName.Title;
			m_screenVisitParams[SESSION_SCREEN_NAME] = DAILY_CHALLENGE_SCREEN;
			break;			
		// Reached only by values outside the enum, such as an integer cast; they report None with
		// "invalidScreen".
		default:
			uEngineScreenName = UnityEngine.Analytics.Experimental.ScreenName.None;
			m_screenVisitParams[SESSION_SCREEN_NAME] = NONE_SET;
			break;
		}
		
		UnityEngine.Analytics.Experimental.AnalyticsEvent.ScreenVisit(uEngineScreenName,m_screenVisitParams);
		
	}

	/// <summary>
	/// Both store events are reported with the Premium store type.
	/// </summary>
	public static void StoreOpened()
	{
		UnityEngine.Analytics.Experimental.AnalyticsEvent.StoreOpened(UnityEngine.Analytics.Experimental.StoreType.Premium);
	}
	
	public static void StoreItemClicked(string productID)
	{
		// No extra parameters are attached to the click event.
		UnityEngine.Analytics.Experimental.AnalyticsEvent.StoreItemClick(UnityEngine.Analytics.Experimental.StoreType.Premium, productID,null);
	}
	
	public static void ConsumableSpent(string consumableName, int amount, int balanceRemaining)
	{
		UnityEngine.Analytics.Experimental.AnalyticsEvent.ConsumableSpent(consumableName,amount,balanceRemaining);
		
	}
	
	/// <summary>
	/// Reported through the library's consumable-acquired event, with the item name supplied by the
	/// caller.
	/// </summary>
	public static void ItemAcquired(string itemName, UnityEngine.Analytics.Experimental.AcquisitionType acquisitionType, UnityEngine.Analytics.Experimental.AcquisitionSource acquisitionSource, int amount, int currentBalance)
	{
		UnityEngine.Analytics.Experimental.AnalyticsEvent.ConsumableAcquired(itemName,acquisitionType, acquisitionSource, amount, currentBalance);
	}

	public static void CurrencyAcquired(UnityEngine.Analytics.Experimental.AcquisitionType acquisitionType, UnityEngine.Analytics.Experimental.AcquisitionSource acquisitionSource, int amount, int currentBalance, string purchaseProductID, string purchaseName, int purchaseQuantity)
	{
		// Zero or negative amounts are dropped: with amount 0 no event is sent, while amount 50
		// goes out under the currency name "coins".
		if (amount > 0)
		{
			UnityEngine.Analytics.Experimental.AnalyticsEvent.CurrencyAcquired(CURRENCY_NAME, acquisitionType, acquisitionSource, amount, currentBalance, purchaseProductID, purchaseName, purchaseQuantity);
		}
	}

	/// <summary>
	/// Converts the game's ad type to the library's rewarded flag; AdStarted, AdComplete and
	/// PostAdAction below repeat the same conversion.
	/// </summary>
	public static void AdOffered(AD_TYPE adType, string adNetwork, string placementID)
	{
		bool rewarded = false;
		if (adType == AD_TYPE.REWARDED_VIDEO)
		{
			rewarded = true;
		}
		UnityEngine.Analytics.Experimental.AnalyticsEvent.AdOffer(rewarded, adNetwork, placementID);
	}
	
	public static void AdStarted(AD_TYPE adType, string adNetwork, string placementID)
	{
		bool rewarded = false;
		if (adType == AD_TYPE.REWARDED_VIDEO)
		{
			rewarded = true;
		}
		UnityEngine.Analytics.Experimental.AnalyticsEvent.AdStart(rewarded, adNetwork, placementID);
	}
	
	public static void AdComplete(AD_TYPE adType, string adNetwork, string placementID)
	{
		bool rewarded = false;
		if (adType == AD_TYPE.REWARDED_VIDEO)
		{
			rewarded = true;
		}
		UnityEngine.Analytics.Experimental.AnalyticsEvent.AdComplete(rewarded, adNetwork, placementID);
	}	
	
	/// <summary>
	/// Overload for callers without network details; it sends fixed network and placement strings
	/// instead of caller values.
	/// </summary>
	public static void AdOffered(AD_TYPE adType)
	{
		bool rewarded = false;
		if (adType == AD_TYPE.REWARDED_VIDEO)
		{
			rewarded = true;
		}
		UnityEngine.Analytics.Experimental.AnalyticsEvent.AdOffer(rewarded, "MoPub", "YOUR_MOPUB_AD_UNIT_ID");
	}
	

	public static void PostAdAction(AD_TYPE adType, string adNetwork, string placementID, string offerID)
	{
		bool rewarded = false;
		if (adType == AD_TYPE.REWARDED_VIDEO)
		{
			rewarded = true;
		}
		// Cleared first, so the offer identifier under postAdvert is the only key sent.
		m_postAdvertParams.Clear();
		m_postAdvertParams[POST_ADVERT] = offerID;
		UnityEngine.Analytics.Experimental.AnalyticsEvent.PostAdAction(rewarded, adNetwork, placementID, m_postAdvertParams);
	}	
	

	/// <summary>
	/// Parameterless start and end events; LevelStart and the LevelComplete methods send these same
	/// library events with level details added.
	/// </summary>
	public static void GameStart()
	{
		UnityEngine.Analytics.Experimental.AnalyticsEvent.GameStart();
	}
	
	public static void GameOver()
	{
		UnityEngine.Analytics.Experimental.AnalyticsEvent.GameOver();
	}


	public static void LevelStart(LEVEL_TYPE LevelType)
	{
		//start session
		m_sessionParams.Clear();

		// A normal level is named "normalLevel" and a daily challenge "dailyChallenge"; e.g.
		// LevelStart(DAILY_CHALLENGE) sends GameStart with level = "dailyChallenge".
		string levelname = string.Empty;
		if (LevelType == LEVEL_TYPE.NORMAL)
		{
			levelname = NORMAL_LEVEL_NAME;
		}
		else if (LevelType == LEVEL_TYPE.DAILY_CHALLENGE)
		{
			levelname = DAILY_CHALLENGE_NAME;
		}
		
		m_sessionParams[LEVEL] = levelname;
		
		// Level starts reuse the library's game-start event rather than a separate level event.
		UnityEngine.Analytics.Experimental.AnalyticsEvent.GameStart(m_sessionParams);		
	}

	/// <summary>
	/// Sends the normal level's end as a GameOver named "normalLevel", carrying score, coins, time
	/// and character from the caller.
	/// </summary>
	public static void LevelCompleteNormal(int score, int coins, int time, string character)
	{
		m_sessionParams.Clear();
		
		m_sessionParams[PARAM_SCORE] = score;
		m_sessionParams[PARAM_COINS] = coins;
		m_sessionParams[PARAM_TIME] = time;
		m_sessionParams[PARAM_CHARACTER] = character;
		
		// Music and sound flags are read from the game's settings when this is called, so the
		// event records their state at the level's end.
		m_sessionParams[PARAM_MUSIC] = Game.MusicManager.MusicEnabled;
		
		m_sessionParams[PARAM_SOUND] = Sound.IsSFXEnabled();
		
		UnityEngine.Analytics.Experimental.AnalyticsEvent.GameOver(NORMAL_LEVEL_NAME,m_sessionParams);		
	}

	/// <summary>
	/// Unlike the normal level end, this event carries no score, only the two outcome flags and a
	/// login flag read from Game.Backend at call time.
	/// </summary>
	public static void LevelCompleteDailyChallenge(bool completedLevel, bool beatWorldAverage)
	{
		m_dailyChallengeSessionParams.Clear();
		
		m_dailyChallengeSessionParams[DAILY_CHALLENGE_COMPLETED] = completedLevel;
		m_dailyChallengeSessionParams[DAILY_CHALLENGE_BEAT_WORLD_AVERAGE] = beatWorldAverage;
		m_dailyChallengeSessionParams[DAILY_CHALLENGE_IS_LOGGED_INTO_FB] = Game.Backend.IsLoggedInAndOnFacebook();
		
		UnityEngine.Analytics.Experimental.AnalyticsEvent.GameOver(DAILY_CHALLENGE_NAME,m_dailyChallengeSessionParams);		
	}

	/// <summary>
	/// All tutorial events use the one tutorial name "mainTutorial".
	/// </summary>
	public static void TutorialStart()
	{
		UnityEngine.Analytics.Experimental.AnalyticsEvent.TutorialStart(MAIN_TUTORIAL_NAME);
	}
	
	public static void TutorialStep(int tutorialStep, string infoAboutStep)
	{
		UnityEngine.Analytics.Experimental.AnalyticsEvent.TutorialStep(tutorialStep, MAIN_TUTORIAL_NAME);
	}
	
	public static void TutorialComplete()
	{
		UnityEngine.Analytics.Experimental.AnalyticsEvent.TutorialComplete(MAIN_TUTORIAL_NAME);		
	}

	/// <summary>
	/// The achievement identifier is passed to the library as given.
	/// </summary>
	public static void AchievementUnlocked(string achievementID)
	{
		UnityEngine.Analytics.Experimental.AnalyticsEvent.AchievementUnlock(achievementID);
		
	}
	
	public static void PushNotificationEnable()
	{
		UnityEngine.Analytics.Experimental.AnalyticsEvent.PushNotificationEnable();
	}
	
	/// <summary>
	/// The network value is forwarded unchanged to the sign-up event.
	/// </summary>
	public static void UserSignup(UnityEngine.Analytics.Experimental.AuthorizationNetwork network)
	{
		UnityEngine.Analytics.Experimental.AnalyticsEvent.UserSignup(network);
	}

	public static void SocialShare(UnityEngine.Analytics.Experimental.ShareType shareType, UnityEngine.Analytics.Experimental.SocialNetwork network, UI.ShareLocation menuLocation)
	{
		// Reuses the screen-visit bag to record where the share happened; the next ScreenVisit or
		// SocialShare clears it again.
		m_screenVisitParams.Clear();
		
		// Example: RESULTS is sent as "resultsScreen"; any location without a case falls to
		// "invalidScreen".
		switch(menuLocation)
		{
		case UI.ShareLocation.CHAR_SELECT:
			m_screenVisitParams[SESSION_SCREEN_NAME] = CHARACTER_SELECT_SCREEN_NAME;
			break;
		case UI.ShareLocation.PACHINKO:
			m_screenVisitParams[SESSION_SCREEN_NAME] = PACHINKO_SCREEN_NAME;
			break;
		case UI.ShareLocation.RESULTS:
			m_screenVisitParams[SESSION_SCREEN_NAME] = RESULTS_SCREEN_NAME;
			break;
		case UI.ShareLocation.RESULTS_REPLAY:
			m_screenVisitParams[SESSION_SCREEN_NAME] = RESULTS_REPLY_SCREEN_NAME;
			break;
		default:
			m_screenVisitParams[SESSION_SCREEN_NAME] = NONE_SET;
			break;		
		}
		
		// The network is sent as its enum name via ToString, while the screen travels in the
		// parameter bag.
		UnityEngine.Analytics.Experimental.AnalyticsEvent.SocialShare(shareType, network.ToString(), m_screenVisitParams);
	}
} 
