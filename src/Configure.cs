/*
 * Holds game-wide settings on one object: the first instance becomes the static instance, survives
 * scene loads, and later copies are destroyed. Awake reads one stored flag to turn ads off. The
 * edition, ad names and analytics event names are plain values, read through the fields and
 * getters.
 */
using UnityEngine;

public class Configure : MonoBehaviour {
	public static Configure instance;

	/// <summary>
	/// This PlayerPrefs key is read in Awake, where only the stored text "false" turns isShowAds
	/// off.
	/// </summary>
	public static string stringIsShowAds = "isShowAds";
	public bool isShowAds = true;

	public bool isCarbonCrush;
	public bool isSugarSmash;

	//edition: happybomb, kitchen, cookie, sushi or toy
	public string package = "cookie";

	public bool usingBatmobiAd;

	public string moPubRewardedVideoAd = "mopub_rewarded_video";
	public string moPubInterstitialAd = "mopub_interstitial";
	public string gameADSuccess = "game_ad_success";
	public string gameADFailure = "game_ad_failure";
	public string gameADQuit = "game_ad_quit";

	/// <summary>
	/// The wheel reward codes run from 1 to 7, so 0 matches none of them.
	/// </summary>
	public const int WHEEL_REWARD_100_COINS = 1;
	public const int WHEEL_REWARD_HEART = 2;
	public const int WHEEL_REWARD_SINGLE_BREAKER = 3;
	public const int WHEEL_REWARD_MAGIC_BOMB = 4;
	public const int WHEEL_REWARD_RAINBOW = 5;
	public const int WHEEL_REWARD_ROW_BREAKER = 6;
	public const int WHEEL_REWARD_COLUMN_BREAKER = 7;

	/// <summary>
	/// The festival event names are kept as static strings, so they are shared by every instance.
	/// </summary>
	public static string umengFestivalPackageClick = "festival_package_click";
	public static string umengFestivalPassedLevels = "festival_passed_levels";
	public static string umengFestivalPassed5LevelReward = "festival_passed_5_level_reward";
	public static string umengFestivalPassed9LevelReward = "festival_passed_9_level_reward";
	public static string umengFestivalPurchasePackage1st = "festival_purchase_package_1st";
	public static string umengFestivalPurchasePackage50Off = "festival_purchase_package_50_off";
	public static string umengFestivalPurchasePackageReward = "festival_purchase_package_reward";
	public static string umengFestivalWheel = "festival_wheel";
	public static string umengFestivalWheelReward = "festival_wheel_reward";
	public static string umengFestivalWatchingVideo = "festival_watching_video";
	public static string umengFestivalWatchingVideoReward = "festival_watching_video_reward";
	public static string umengFestivalFacebookLoginReward = "festival_facebook_login_reward";

	void Awake () {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy (gameObject);
		}
		DontDestroyOnLoad (gameObject);

		// GetString gives "" for a missing key, so any stored value other than "false", or no
		// value at all, keeps the default true.
		if (PlayerPrefs.GetString (stringIsShowAds) == "false") {
			isShowAds = false;
		}
	}

	/// <summary>
	/// Cake prefixes the resource folder: Cake("red") gives "Cakes/red".
	/// </summary>
	public static string Cake (string name) {
		return "Cakes/" + name;
	}

	/// <summary>
	/// Each package check compares exact, case-sensitive text, so "Cookie" matches none of them.
	/// </summary>
	public bool isHappyBombLickPackage () {
		return package == "happybomb";
	}

	public bool isKitchenLikePackage () {
		return package == "kitchen";
	}

	public bool isCookieLikePackage () {
		return package == "cookie";
	}

	public bool isSushiLikePakcage () {
		return package == "sushi";
	}

	public bool isToyLickPackage () {
		return package == "toy";
	}

	public bool isUsingBatmobiAd () {
		return usingBatmobiAd;
	}

	public string GetMoPubRewardedVideoAd () {
		return moPubRewardedVideoAd;
	}

	public string GetMoPubInterstitialAd () {
		return moPubInterstitialAd;
	}

	public string GetGameADSuccess () {
		return gameADSuccess;
	}

	public string GetGameADFailure () {
		return gameADFailure;
	}

	public string GetGameADQuit () {
		return gameADQuit;
	}
}
