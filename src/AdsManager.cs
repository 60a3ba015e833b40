/*
 * Sends every in-game ad request either to AdController, when Configure.isUsingBatmobiAd() is
 * true, or to Java methods on the current Android activity reached through UnityPlayer.
 * Interstitials are shown at fixed moments: game end, quitting, the settings map and the first map
 * entry. Each rewarded-video entry point sets its own click flag, stores the placement in
 * VideoAdsType and the unit in CurrentAdsId, and then requests the video with
 * "RewardVideoCallback" as the callback name. RewardVideoCallback reads that shared static state
 * to grant the matching reward, clear the flag and reload the unit. Init must run after Awake has
 * set instance.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;

public class AdsManager : MonoBehaviour
{
	/// <summary>
	/// Singleton set in Awake. Init, onRewardedVideoFailedEvent and the coroutine timer all need it
	/// to be non-null.
	/// </summary>
	public static AdsManager instance;
	/// <summary>
	/// Ad unit id of the latest show request. RewardVideoCallback reloads from it and then clears
	/// it, and interstitial dismissal clears it too.
	/// </summary>
	public static string CurrentAdsId = null;

	/// <summary>
	/// Native entry points resolved from the statically linked iOS player binary ("__Internal").
	/// The has-loaded queries return strings, not bools.
	/// </summary>
	[DllImport ("__Internal")]
	private static extern void _BFMoPubSdkInit();

	[DllImport ("__Internal")]
	private static extern void _loadInterstitialAd(string adUnitId);

	[DllImport ("__Internal")]
	private static extern void _showInterstitialAd(string adUnitId);

	[DllImport ("__Internal")]
	private static extern string _hasInterstitialAdLoaded(string adUnitId);

	[DllImport ("__Internal")]
	private static extern void _laodRewardVideoAd(string adUnitId);

	[DllImport ("__Internal")]
	private static extern void _showRewardVideoAd(string adUnitId, string scene, string callbackMethod);

	[DllImport ("__Internal")]
	private static extern string _hasRewardVideoAdLoaded(string adUnitId);

	/// <summary>
	/// Becomes true after the first Init that finds an instance, so later Init calls skip the
	/// preload.
	/// </summary>
	private static bool IsInit = false;

	/// <summary>
	/// Placement codes stored in VideoAdsType and, on the AdController path, passed to ShowVideoAd.
	/// RewardVideoCallback switches on the same values, so a new placement needs both a constant
	/// and a case.
	/// </summary>
	private const int VIDEO_ADS_TYPE_IN_STORE = 0;
	private const int VIDEO_ADS_TYPE_IN_POPUP = 1;
	private const int VIDEO_ADS_TYPE_IN_GETTING_HEART = 2;
	private const int VIDEO_ADS_TYPE_WATCH_VIDEO_IN_GAME = 3;
	private const int VIDEO_ADS_TYPE_WATCH_VIDEO_FOR_FREE_WHEEL= 4;
	private const int VIDEO_ADS_TYPE_WATCH_VIDEO_FOR_5_MOVES = 5;
	private const int VIDEO_ADS_TYPE_WATCH_VIDEO_IN_FESTIVAL_TASK = 6;
	private const int VIDEO_ADS_TYPE_WATCH_VIDEO_IN_LEVEL_POP_UP = 7;
	private const int VIDEO_ADS_TYPE_WATCH_VIDEO_IN_LEVEL_FINISH = 8;
	private const int VIDEO_ADS_TYPE_WATCH_VIDEO_IN_CHALLENGE_FAILED = 9;
	private const int VIDEO_ADS_TYPE_WATCH_VIDEO_IN_LOSE_POPUP = 10;


	/// <summary>
	/// Static, so it survives scene loads. Only the first AdsOnEnterMap call in the process shows
	/// an ad.
	/// </summary>
	private static int EnterMapCount = 0;

	/// <summary>
	/// Name of the singleton's GameObject, sent as the scene argument with every Android show call.
	/// </summary>
	public static string sceneName = null;
	private static int settingMapAdCounter = 0;

	private static readonly System.Object AdsOnWatchVideoInStoreClickLock = new System.Object();
	/// <summary>
	/// Each placement's flag is set when its video is requested and is cleared only in its
	/// RewardVideoCallback case. While it is true, repeated requests for that placement return at
	/// once.
	/// </summary>
	public static bool IsAdsOnWatchVideoInStoreClick = false;

	private static readonly System.Object AdsOnWatchVideoInPopupClickLock = new System.Object();
	public static bool IsAdsOnWatchVideoInPopupClick = false;

	private static readonly System.Object AdsOnWatchVideoInGameLock = new System.Object();
	public static bool IsAdsOnWatchVideoInGameClick = false;

	public static bool IsAdsOnWatchVideoForFreeWheelClick = false;
	private static readonly System.Object AdsOnWatchVideoForFreeWheelLock = new System.Object();

	private static readonly System.Object AdsOnWatchVideoFor5MovesLock = new System.Object();
	public static bool IsAdsOnWatchVideoFor5MovesClick = false;

	public static bool IsAdsOnGettingHeartClick = false;
	private static readonly System.Object AdsOnGettingHeartLock = new System.Object();

	private static readonly System.Object AdsOnFestivalTaskLock = new System.Object();
	public static bool IsAdsOnFestivalTaskClick = false;

	private static readonly System.Object AdsOnLevelPopupLock = new System.Object();
	public static bool IsAdsOnLevelPopupClick = false;

	private static readonly System.Object AdsOnWinPopupLock = new System.Object();
	public static bool IsAdsOnWinPopupVideoClick = false;

	private static readonly System.Object AdsOnChallengeFailedLock = new System.Object();
	public static bool IsAdsOnChallengeFailedClick = false;

	private static readonly System.Object AdsOnLosePopupLock = new System.Object();
	public static bool IsAdsOnLosePopupClick = false;

	/// <summary>
	/// Placement of the pending rewarded video, read by RewardVideoCallback. It starts at 0, the
	/// store placement, and each newer request overwrites it.
	/// </summary>
	private static int VideoAdsType;

	/// <summary>
	/// Whether music was on when SetBackgroundBeforeShowAd ran. SetBackgroundAfterShowAd restores
	/// the music only in that case.
	/// </summary>
	private static bool originBgmStatus = false;

	private void Awake()
	{
		// Keeps one AdsManager across scenes. A later copy destroys itself and returns before
		// DontDestroyOnLoad and sceneName run, so the first object's name stays in use.
		if(instance == null)
		{
			instance = this;
		}
		else if(instance != this)
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);

		sceneName = this.name;
	}

	/// <summary>
	/// On the AdController path, AdController does its own setup. Otherwise the four interstitial
	/// units and the rewarded unit from Configure are preloaded, so later show calls can find ads
	/// ready.
	/// </summary>
	private void InitForAndroid()
	{
		if (Configure.instance.isUsingBatmobiAd()) {
			AdController.Instance.init ();
		} else {
			loadAndroidInterstitialAd (Configure.instance.GetGameADSuccess ());
			loadAndroidInterstitialAd (Configure.instance.GetGameADFailure ());
			loadAndroidInterstitialAd (Configure.instance.GetGameADQuit ());
			loadAndroidInterstitialAd (Configure.instance.GetMoPubInterstitialAd ());

			loadAndroidRewardVideoAd (Configure.instance.GetMoPubRewardedVideoAd ());
		}
	}

	/// <summary>
	/// Each Android helper below gets the current activity from UnityPlayer and calls a Java method
	/// by name. The string must match the activity's method exactly, or the call fails at run time.
	/// </summary>
	public static void loadAndroidInterstitialAd(string adUnitId) {
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("loadInterstitialAd", adUnitId);
	}

	public static void showAndroidInterstitialAd(string adUnitId, string scene, string callback) {
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		// The Java call takes its arguments as scene, callback, unit id, which is not the order of
		// this method's parameters.
		jo.Call("showInterstitialAd", scene, callback, adUnitId);
	}

	public static void loadAndroidRewardVideoAd(string adUnitId) {
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("laodRewardVideo", adUnitId);
	}

	public static void showAndroidRewardVideoAd(string adUnitId, string scene, string callback) {
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("showRewardVideo", scene, callback, adUnitId);
	}

	public static bool hasAndroidInterstitialAdLoaded(string adUnitId) {
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		// Calls the Java method with a bool return type and logs the answer before returning it.
		bool isLoaded = jo.Call<bool>("isIntersittialAdLoaded", adUnitId);
		Debug.Log("MoPub isIntersittialAdLoaded: " + isLoaded);
		return isLoaded;
	}

	public static bool hasAndroidRewardVideoLoaded(string adUnitId) {
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		bool isLoaded = jo.Call<bool>("isRewardVideoLoaded", adUnitId);
		Debug.Log("MoPub hasRewardVideoLoaded: " + isLoaded);
		return isLoaded;
	}

	private void InitForIos()
	{
		// Invoke finds LoadIOSAds by name two seconds later, so renaming that method silently
		// stops the preload.
		BFMoPubSdkInit();
		Invoke("LoadIOSAds", 2.0f);
	}

	private void LoadIOSAds()
	{
		loadIOSInterstitialAd(Configure.instance.GetGameADSuccess());
		loadIOSInterstitialAd(Configure.instance.GetGameADQuit());
		loadIOSInterstitialAd(Configure.instance.GetGameADFailure());
		loadIOSInterstitialAd(Configure.instance.GetMoPubInterstitialAd());

		loadIOSRewardVideoAd(Configure.instance.GetMoPubRewardedVideoAd());
	}

	public static void BFMoPubSdkInit(){
	}
	
	public static void loadIOSInterstitialAd(string adUnitId){
	}
	
	public static void showIOSInterstitialAd(string adUnitId){
	}
	
	public static bool hasIOSInterstitialAdLoaded(string adUnitId){
		return false;
	}
	
	public static void loadIOSRewardVideoAd(string adUnitId){
	}
	
	public static void showIOSRewardVideoAd(string adUnitId, string scene, string callbackMethod){
	}
	
	public static bool hasIOSRewardVideoAdLoaded(string adUnitId){
		return false;
	}

	/// <summary>
	/// Reached by name through the Android show call. Grants the reward for the placement in
	/// VideoAdsType, clears that placement's flag so it can be requested again, then reloads the
	/// rewarded unit.
	/// </summary>
	public void RewardVideoCallback(string adUnitid) {
		Umeng.Analytics.Event("watching_video");
		int coinAdd = 0;
		switch(VideoAdsType)
		{
			case VIDEO_ADS_TYPE_IN_POPUP:
			{
				IsAdsOnWatchVideoInPopupClick = false;
				// The popup reward is 2 coins, saved at once and shown on the map label when
				// MapScene is loaded.
				coinAdd = 2;
				Debug.Log(coinAdd + "      " + VideoAdsType);
				GameData.instance.SavePlayerCoin(GameData.instance.GetPlayerCoin() + coinAdd);
				// GameObject.Find returns null when the object is not in the scene. Each UI update
				// is therefore guarded, and the reward is saved either way.
				if(GameObject.Find ("MapScene") != null)
					GameObject.Find ("MapScene").GetComponent<MapScene> ().UpdateCoinAmountLabel ();
				break;
			}
			case VIDEO_ADS_TYPE_IN_STORE:
			{
				IsAdsOnWatchVideoInStoreClick = false;
				// The store reward is 5 coins: a balance of 100 is saved as 105. The map label
				// refreshes if the map is open, and the store's Free Coin button is hidden.
				coinAdd = 5;
				Debug.Log(coinAdd + "      " + VideoAdsType);
				GameData.instance.SavePlayerCoin(GameData.instance.GetPlayerCoin() + coinAdd);
				if(GameObject.Find ("MapScene") != null)
					GameObject.Find ("MapScene").GetComponent<MapScene> ().UpdateCoinAmountLabel ();
				if(GameObject.Find("InappGameStore") != null)
					GameObject.Find("InappGameStore").transform.Find("Free Coin").gameObject.SetActive(false);
				break;
			}
			case VIDEO_ADS_TYPE_IN_GETTING_HEART:
			{
				IsAdsOnGettingHeartClick = false;
				// Plays the coin sound and adds one life, but the life is added only when a
				// LifeBar object exists.
				AudioManager.instance.CoinPayAudio();
				if(GameObject.Find ("LifeBar") != null)
					GameObject.Find ("LifeBar").GetComponent<Life> ().AddLife (1);
				break;
			}
			case VIDEO_ADS_TYPE_WATCH_VIDEO_IN_GAME:
			{
				IsAdsOnWatchVideoInGameClick = false;
				// Hides the in-game video button, then adds the extra steps through UIWatchVideo's
				// static methods.
				UIWatchVideo.hideBtn();
				UIWatchVideo.addSteps();
				break;
			}
			case VIDEO_ADS_TYPE_WATCH_VIDEO_FOR_FREE_WHEEL:
			{
				IsAdsOnWatchVideoForFreeWheelClick = false;
				// Unity appends "(Clone)" to instantiated prefab names, so these lookups find only
				// popups spawned from prefabs.
				if(GameObject.Find("WheelPopup(Clone)") != null)
					GameObject.Find("WheelPopup(Clone)").GetComponent<UIWheelPopup>().freeAgainBecauseOfVideo();
				break;
			}
			case VIDEO_ADS_TYPE_WATCH_VIDEO_FOR_5_MOVES:
			{
				IsAdsOnWatchVideoFor5MovesClick = false;
				// Uses the static instance directly, with no null check, so this popup must exist
				// when the callback arrives.
				UIWatchVideoToPlus5.instance.reward5Moves();
				break;
			}
			case VIDEO_ADS_TYPE_WATCH_VIDEO_IN_FESTIVAL_TASK:
			{
				IsAdsOnFestivalTaskClick = false;
				// Records one more daily video view, then refreshes the festival popup if it is
				// open.
				FestivalTaskHelper.instance.SaveDailyWatchVideoAdsTimes();
				GameObject festivalTaskPopup = GameObject.Find("FestivalTaskPopup(Clone)");
				if(festivalTaskPopup!=null){
					festivalTaskPopup.gameObject.GetComponent<UIFestivalTaskPopup>().SetUI();
				}
				break;
			}
			case VIDEO_ADS_TYPE_WATCH_VIDEO_IN_LEVEL_POP_UP:
			{
				IsAdsOnLevelPopupClick = false;
				GameObject levelPopup = GameObject.Find("LevelPopup(Clone)");
				if(levelPopup != null){
					// Random.Range with int arguments excludes the upper bound, so count is 1, 2
					// or 3. For example, 2 raises the saved rainbow count by one, shows the new
					// number, hides the add2 button and calls BeginBoosterClick(2).
					int count = UnityEngine.Random.Range(1,4);
					switch(count){
						case 1:{
							int num = GameData.instance.GetBeginFiveMoves() + 1;
							GameData.instance.SaveBeginFiveMoves(num);
							levelPopup.gameObject.GetComponent<UILevelPopup>().number1.text = num.ToString();
							levelPopup.gameObject.GetComponent<UILevelPopup>().add1.gameObject.SetActive(false);
							levelPopup.gameObject.GetComponent<UILevelPopup>().BeginBoosterClick(1);
							break;
						}
						case 2:{
							int num = GameData.instance.GetBeginRainbow() + 1;
							GameData.instance.SaveBeginRainbow(num);
							levelPopup.gameObject.GetComponent<UILevelPopup>().number2.text = num.ToString();
							levelPopup.gameObject.GetComponent<UILevelPopup>().add2.gameObject.SetActive(false);
							levelPopup.gameObject.GetComponent<UILevelPopup>().BeginBoosterClick(2);
							break;
						}
						case 3:{
							int num = GameData.instance.GetBeginBombBreaker() + 1;
							GameData.instance.SaveBeginBombBreaker(num);
							levelPopup.gameObject.GetComponent<UILevelPopup>().number3.text = num.ToString();
							levelPopup.gameObject.GetComponent<UILevelPopup>().add3.gameObject.SetActive(false);
							levelPopup.gameObject.GetComponent<UILevelPopup>().BeginBoosterClick(3);
							break;
						}
					}
					// The watch-video button is hidden after any of the three rewards.
					levelPopup.gameObject.GetComponent<UILevelPopup>().SetWatchVideoButtonInvisible();
				}
				break;
			}
			case VIDEO_ADS_TYPE_WATCH_VIDEO_IN_LEVEL_FINISH:{
				IsAdsOnWinPopupVideoClick = false;
				// Logs the analytics event, then lets the win popup grant its bonus if the popup
				// is still open.
				Umeng.Analytics.Event("watch_video_in_win_popup");
				GameObject winPopup = GameObject.Find("WinPopup(Clone)");
				if(winPopup != null){
					winPopup.gameObject.GetComponent<UIWinPopup>().WinBonus();
				}
				break;
			}
			case VIDEO_ADS_TYPE_WATCH_VIDEO_IN_CHALLENGE_FAILED:{
				IsAdsOnChallengeFailedClick = false;
				Umeng.Analytics.Event("challenge_keep_play");
				// Like the other static popup instances, this one must exist when the callback
				// arrives.
				UIChallengeLosePopup.instance.Add5Moves();
				break;
			}
			case VIDEO_ADS_TYPE_WATCH_VIDEO_IN_LOSE_POPUP:{
				IsAdsOnLosePopupClick = false;
				UILosePopup.instance.Add5Moves();
				break;
			}
		}

		// Reloads through the Android activity with the id recorded at request time, then sets it
		// to null so the next request records a fresh one.
		loadAndroidRewardVideoAd(CurrentAdsId);
		CurrentAdsId = null;
	}

	/// <summary>
	/// On the AdController path the argument is ignored, and AdController's own video id is checked
	/// instead.
	/// </summary>
	public bool hasRewadVideoLoaded(string adUnitId){
		if (Configure.instance.isUsingBatmobiAd ()) {
			return AdController.Instance.IsAdPlayable (AdController.GetVideoId ());
		} else {
			return hasAndroidRewardVideoLoaded (adUnitId);
		}
	}

	public void showInterstitial(){
	}

	/**
	   游戏打赢显示广告*/
	public static void AdsOnGameSuccess(){
		// Game-end interstitials start at level 10: level 9 shows nothing and level 10 shows one.
		// Success and failure both use the game-finish unit on the AdController path.
		if (LevelLoader.instance.level < 10)
			return;

		if (Configure.instance.isUsingBatmobiAd ()) {
			AdController.Instance.ShowIntersitialAd (AdController.GetIntersitialGameFinishId ());
		} else {
			CurrentAdsId = Configure.instance.GetGameADSuccess();
			showAndroidInterstitialAd(CurrentAdsId, sceneName, string.Empty);
		}
	}
	
	/**
	   游戏没有打赢显示广告*/
	public static void AdsOnGameFail(){
		if (LevelLoader.instance.level < 10)
			return;

		if (Configure.instance.isUsingBatmobiAd ()) {
			AdController.Instance.ShowIntersitialAd (AdController.GetIntersitialGameFinishId ());
		} else {
			CurrentAdsId = Configure.instance.GetGameADFailure();
			showAndroidInterstitialAd(CurrentAdsId, sceneName, string.Empty);
		}
	}
	
	public static void AdsOnSettingsMap(){
		// This is the only interstitial here that checks isShowAds. For AdsOnEnterMap, MapAds
		// makes that check before calling.
		if (!Configure.instance.isShowAds)
			return;

		if (Configure.instance.isUsingBatmobiAd ()) {
			AdController.Instance.ShowIntersitialAd (AdController.GetIntersitialSettingMenuId ());
		} else {
			CurrentAdsId = Configure.instance.GetMoPubInterstitialAd();
			showAndroidInterstitialAd(CurrentAdsId, sceneName, string.Empty);
		}
	}

	public static void AdsOnQuitGame(){
		if (Configure.instance.isUsingBatmobiAd ()) {
			AdController.Instance.ShowIntersitialAd (AdController.GetIntersitialId ());
		} else {
			CurrentAdsId = Configure.instance.GetGameADQuit();
			showAndroidInterstitialAd(CurrentAdsId, sceneName, string.Empty);
		}
	}

	//传单进入地图
	public static void AdsOnEnterMap(){
		// The counter moves only when the ad branch runs, so it reaches 1 and stays there.
		if(EnterMapCount == 0){
			if (Configure.instance.isUsingBatmobiAd ()) {
				AdController.Instance.ShowIntersitialAd (AdController.GetIntersitialId ());
			} else {
				CurrentAdsId = Configure.instance.GetMoPubInterstitialAd();
				showAndroidInterstitialAd(CurrentAdsId, sceneName, string.Empty);
			}
			EnterMapCount ++;
		}
	}
	
	//商店看视频送金币
	public static void AdsOnWatchVideoInStore(){
		// Pattern shared by each rewarded placement below: reject a repeat, record the placement
		// and unit, then show through AdController or the activity.
		if(IsAdsOnWatchVideoInStoreClick)
			return;
		
		IsAdsOnWatchVideoInStoreClick = true;
		VideoAdsType = VIDEO_ADS_TYPE_IN_STORE;
		// Every rewarded placement uses the same rewarded unit, and only VideoAdsType tells them
		// apart.
		CurrentAdsId = Configure.instance.GetMoPubRewardedVideoAd();

		if (Configure.instance.isUsingBatmobiAd ()) {
			AdController.Instance.ShowVideoAd (VideoAdsType);
		} else {
			showAndroidRewardVideoAd(CurrentAdsId, sceneName, "RewardVideoCallback");
		}
	}
	
	public void onAdsOnWatchVideoInPopupBtnClick(){
	}

	
	//弹出菜单赞助
	public static void AdsOnWatchVideoInPopup(){
		if(IsAdsOnWatchVideoInPopupClick)
			return;
		
		IsAdsOnWatchVideoInPopupClick = true;
		VideoAdsType = VIDEO_ADS_TYPE_IN_POPUP;
		CurrentAdsId = Configure.instance.GetMoPubRewardedVideoAd();
		
		if (Configure.instance.isUsingBatmobiAd ()) {
			AdController.Instance.ShowVideoAd (VideoAdsType);
		} else {
			showAndroidRewardVideoAd(CurrentAdsId, sceneName, "RewardVideoCallback");
		}
	}

	//游戏中被提示不能交换看视频中直接移动步数
	public static void AdsOnWatchVideoInGame(){
		if(IsAdsOnWatchVideoInGameClick)
			return;
		
		IsAdsOnWatchVideoInGameClick = true;
		VideoAdsType = VIDEO_ADS_TYPE_WATCH_VIDEO_IN_GAME;
		CurrentAdsId = Configure.instance.GetMoPubRewardedVideoAd();

		if (Configure.instance.isUsingBatmobiAd ()) {
			AdController.Instance.ShowVideoAd (VideoAdsType);
		} else {
			showAndroidRewardVideoAd(CurrentAdsId, sceneName, "RewardVideoCallback");
		}
	}

	//轮盘界面看视频再转一次
	public static void AdsOnWatchVideoForFreeWheel()
	{
		if(IsAdsOnWatchVideoForFreeWheelClick)
			return;
		
		IsAdsOnWatchVideoForFreeWheelClick = true;
		VideoAdsType = VIDEO_ADS_TYPE_WATCH_VIDEO_FOR_FREE_WHEEL;
		CurrentAdsId = Configure.instance.GetMoPubRewardedVideoAd();

		if (Configure.instance.isUsingBatmobiAd ()) {
			AdController.Instance.ShowVideoAd (VideoAdsType);
		} else {
			showAndroidRewardVideoAd(CurrentAdsId, sceneName, "RewardVideoCallback");
		}
	}
	
	//选关界面，游戏开始界面，游戏结束界面看视频加5步
	public static void AdsOnWatchVideoFor5Moves(){
		if(IsAdsOnWatchVideoFor5MovesClick)
			return;
		
		IsAdsOnWatchVideoFor5MovesClick = true;
		VideoAdsType = VIDEO_ADS_TYPE_WATCH_VIDEO_FOR_5_MOVES;
		CurrentAdsId = Configure.instance.GetMoPubRewardedVideoAd();

		if (Configure.instance.isUsingBatmobiAd ()) {
			AdController.Instance.ShowVideoAd (VideoAdsType);
		} else {
			showAndroidRewardVideoAd(CurrentAdsId, sceneName, "RewardVideoCallback");
		}
	}
	
	//选关界面或游戏不足推荐的界面点击ads加心
	public static void AdsOnGettingHeart(){
		if(IsAdsOnGettingHeartClick)
			return;
		
		IsAdsOnGettingHeartClick = true;
		VideoAdsType = VIDEO_ADS_TYPE_IN_GETTING_HEART;
		CurrentAdsId = Configure.instance.GetMoPubRewardedVideoAd();

		if (Configure.instance.isUsingBatmobiAd ()) {
			AdController.Instance.ShowVideoAd (VideoAdsType);
		} else {
			showAndroidRewardVideoAd(CurrentAdsId, sceneName, "RewardVideoCallback");
		}
	}

	//每日充能看ads广告
	public static void AdsOnFestivalTask(){
		if(IsAdsOnFestivalTaskClick)
			return;
		
		IsAdsOnFestivalTaskClick = true;
		VideoAdsType = VIDEO_ADS_TYPE_WATCH_VIDEO_IN_FESTIVAL_TASK;
		CurrentAdsId = Configure.instance.GetMoPubRewardedVideoAd();

		if (Configure.instance.isUsingBatmobiAd ()) {
			AdController.Instance.ShowVideoAd (VideoAdsType);
		} else {
			showAndroidRewardVideoAd(CurrentAdsId, sceneName, "RewardVideoCallback");
		}
	}

	//关卡界面下面看视频送使用道具型
	public static void AdsOnLevelPopup(){
		if(IsAdsOnLevelPopupClick)
			return;
		
		IsAdsOnLevelPopupClick = true;
		VideoAdsType = VIDEO_ADS_TYPE_WATCH_VIDEO_IN_LEVEL_POP_UP;
		CurrentAdsId = Configure.instance.GetMoPubRewardedVideoAd();

		if (Configure.instance.isUsingBatmobiAd ()) {
			AdController.Instance.ShowVideoAd (VideoAdsType);
		} else {
			showAndroidRewardVideoAd(CurrentAdsId, sceneName, "RewardVideoCallback");
		}
	}

	//胜利界面下面看视频获得兑换券
	public static void AdsOnWinPopup(){
		if(IsAdsOnWinPopupVideoClick)
			return;
		
		IsAdsOnWinPopupVideoClick = true;
		// Win-popup videos use the level-finish code, which RewardVideoCallback turns into the
		// WinBonus call.
		VideoAdsType = VIDEO_ADS_TYPE_WATCH_VIDEO_IN_LEVEL_FINISH;
		CurrentAdsId = Configure.instance.GetMoPubRewardedVideoAd();

		if (Configure.instance.isUsingBatmobiAd ()) {
			AdController.Instance.ShowVideoAd (VideoAdsType);
		} else {
			showAndroidRewardVideoAd(CurrentAdsId, sceneName, "RewardVideoCallback");
		}
	}

	//挑战模式看广告加五步
	public static void AdsOnChallengeFailed(){
		if(IsAdsOnChallengeFailedClick)
			return;
		
		IsAdsOnChallengeFailedClick = true;
		VideoAdsType = VIDEO_ADS_TYPE_WATCH_VIDEO_IN_CHALLENGE_FAILED;
		CurrentAdsId = Configure.instance.GetMoPubRewardedVideoAd();

		if (Configure.instance.isUsingBatmobiAd ()) {
			AdController.Instance.ShowVideoAd (VideoAdsType);
		} else {
			showAndroidRewardVideoAd(CurrentAdsId, sceneName, "RewardVideoCallback");
		}
	}

	//非挑战模式达到一定次数看广告加五步
	public static void AdsOnLosePopup(){
		if(IsAdsOnLosePopupClick)
			return;
		
		IsAdsOnLosePopupClick = true;
		VideoAdsType = VIDEO_ADS_TYPE_WATCH_VIDEO_IN_LOSE_POPUP;
		CurrentAdsId = Configure.instance.GetMoPubRewardedVideoAd();

		if (Configure.instance.isUsingBatmobiAd ()) {
			AdController.Instance.ShowVideoAd (VideoAdsType);
		} else {
			showAndroidRewardVideoAd(CurrentAdsId, sceneName, "RewardVideoCallback");
		}
	}

	/// <summary>
	/// Returns without setting IsInit when no instance exists, so a later call made after Awake can
	/// still initialise. Only the Android path is started from here.
	/// </summary>
	public static void Init(){
		if(instance == null)
		{
			Debug.Log("Init AdsManager.instance == null");
			return;
		}

		if(!IsInit){
			instance.InitForAndroid();
		}

		IsInit = true;
	}

	private static void onInterstitialLoadedEvent(string adUnitId)
	{
		Debug.Log("onInterstitialLoadedEvent");
		if(CurrentAdsId != null){
		}
	}
	
	private static void onInterstitialFailedEvent(string errorMsg){
		Debug.Log("onInterstitialFailedEvent");
	}
	
	private static void onInterstitialShownEvent(string adUnitId){
		Debug.Log("onInterstitialShownEvent");
	}
	
	private static void onInterstitialClickedEvent(string adUnitId){
		Debug.Log("onInterstitialClickedEvent");
	}
	
	private static void onInterstitialDismissedEvent(string adUnitId){
		Debug.Log("onInterstitialDismissedEvent");
		// Dismissal forgets the interstitial's id, so CurrentAdsId is null again before the next
		// request.
		if(CurrentAdsId != null){
			CurrentAdsId = null;
		}
	}
	
	private static void onInterstitialExpiredEvent(string adUnitId){
		Debug.Log("onInterstitialExpiredEvent");
	}
	
	private static void onRewardedVideoLoadedEvent(string adUnitId){
		Debug.Log("onRewardedVideoLoadedEvent: " + adUnitId);
		if(CurrentAdsId != null){
		}
	}
	
	private static void onRewardedVideoFailedEvent(string adUnitId){
		Debug.Log("onRewardedVideoFailedEvent: " + adUnitId);
		// Needs the singleton because coroutines run on an instance. Without one, the failure is
		// only logged.
		if(instance == null)
		{
			Debug.Log("onRewardedVideoFailedEvent AdsManager.instance == null");
			return;
		}
		instance.runRewardVideoTimer();
	}

	public void runRewardVideoTimer(){
		StartCoroutine(loadRewardVideoAgain());
	}

	/// <summary>
	/// Started by runRewardVideoTimer. WaitForSeconds counts 30 seconds of scaled game time.
	/// </summary>
	public IEnumerator loadRewardVideoAgain(){
		yield return new WaitForSeconds(30);
	}
	
	private static void onRewardedVideoExpiredEvent(string adUnitId){
		Debug.Log("onRewardedVideoExpiredEvent: " + adUnitId);
	}
	
	private static void onRewardedVideoShownEvent(string adUnitId){
		Debug.Log("onRewardedVideoShownEvent: " + adUnitId);
	}
	
	private static void onRewardedVideoFailedToPlayEvent(string adUnitId){
		Debug.Log("onRewardedVideoFailedToPlayEvent: " + adUnitId);
		AdController.resetClick();
	}
	
	private static void onRewardedVideoClosedEvent(string adUnitId){
		Debug.Log("onRewardedVideoClosedEvent: " + adUnitId);
		AdController.resetClick();
	}
	
	private static void onRewardedVideoLeavingApplicationEvent(string adUnitId){
		Debug.Log("onRewardedVideoLeavingApplicationEvent: " + adUnitId);
	}

	/// <summary>
	/// Call this before SetBackgroundAfterShowAd. It records whether music was on, then mutes the
	/// BackgroundMusic source and saves music_on as 0. A second call before the restore records the
	/// muted state.
	/// </summary>
	private static void SetBackgroundBeforeShowAd()
	{
		originBgmStatus = PlayerPrefs.GetInt("music_on") == 1;
		if(originBgmStatus){
			// Find returns null when no BackgroundMusic object is in the scene, and GetComponent
			// on null would throw.
			AudioSource bgm = GameObject.Find("BackgroundMusic").GetComponent<AudioSource>();
			bgm.volume = 0;
			PlayerPrefs.SetInt("music_on", 0);
		}
	}

	private static void SetBackgroundAfterShowAd()
	{
		// Restores volume 1 and the saved setting only when music was on before the ad.
		if(originBgmStatus){
			AudioSource bgm = GameObject.Find("BackgroundMusic").GetComponent<AudioSource>();
			bgm.volume = 1;
			PlayerPrefs.SetInt("music_on", 1);
		}
	}
}
