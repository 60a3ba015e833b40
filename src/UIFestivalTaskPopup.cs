/*
 * Drives the festival task popup, whose rows track daily progress held by FestivalTaskHelper:
 * passing levels (two rows), watching reward videos, buying in the shop, Facebook login and
 * spinning the wheel. Awake caches each row's objects by child path. SetUI runs in Start and again
 * from the Facebook login popup after a login. It puts each row in one of three states: reward
 * taken, in progress with a count label and action button, or ready with a reward button. The
 * reward buttons store the task type in FestivalTaskHelper.rewardType and open one shared reward
 * popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIFestivalTaskPopup: MonoBehaviour {

	/// <summary>
	/// These are the popups opened by the buttons; PurchasePackage picks one of the three package
	/// popups at random.
	/// </summary>
	public PopupOpener rewardPopup;
	public PopupOpener facebookLoginPopup;
	public PopupOpener wheelPopup;
	public PopupOpener levelPopup;

	public PopupOpener packageSpecialPopup;
	public PopupOpener package50offPopup;
	public PopupOpener packageTimeLimitedPopup;

	/// <summary>
	/// Awake caches these from fixed child paths under Content; if a child is renamed, Find returns
	/// null and the chained .transform or .gameObject call throws.
	/// </summary>
	GameObject pass5Status;
	GameObject pass15Status;
	GameObject watchingAdsStatus;
	GameObject shopPurchasedStatus;
	GameObject facebookLoginObj;
	GameObject playWheelObj;
	// Use this for initialization
	void Awake () {
		// Awake runs before Start calls SetUI, so these references exist on the first refresh.
		pass5Status = gameObject.transform.Find ("Content").transform.Find ("Pass5Level").transform.Find ("Status").gameObject;
		pass15Status = gameObject.transform.Find ("Content").transform.Find ("Pass15Level").transform.Find ("Status").gameObject;
		watchingAdsStatus = gameObject.transform.Find ("Content").transform.Find ("WatchingAds").transform.Find ("Status").gameObject;
		shopPurchasedStatus = gameObject.transform.Find ("Content").transform.Find ("ShopPurchased").transform.Find ("Status").gameObject;
		facebookLoginObj = gameObject.transform.Find ("Content").transform.Find ("FacebookLogin").gameObject;
		playWheelObj = gameObject.transform.Find ("Content").transform.Find ("PlayWheel").gameObject;
	}

	void Start () {
		SetUI ();
	}
		

	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Rebuilds every row from FestivalTaskHelper on each call and keeps no state of its own, so
	/// calling it again after any change redraws the popup.
	/// </summary>
	public void SetUI(){
		print ("SetUI");
		// One daily count feeds both level rows, e.g. with 7 passed levels the first row shows its
		// reward button (7 ≥ 5) and the second row's label reads 7 / 9.
		int passedLevel = FestivalTaskHelper.instance.GetDailyPassedLevels ();
		Debug.Log("passedLevel" + passedLevel);
		// A claimed reward takes priority over progress: the row shows HasReward and hides every
		// button, whatever the count.
		if (FestivalTaskHelper.instance.gotPass5LevelsReward) {
			pass5Status.transform.Find ("HasReward").gameObject.SetActive (true);
			pass5Status.transform.Find ("RewardBtn").gameObject.SetActive (false);
			pass5Status.transform.Find ("Progress").gameObject.SetActive (false);
			pass5Status.transform.Find ("Play").gameObject.SetActive (false);
		} else if (passedLevel < 5) {
			GameObject progressText = pass5Status.transform.Find ("Progress").gameObject;
			progressText.transform.Find ("Text").gameObject.GetComponent<Text> ().text = passedLevel.ToString () + " / 5";
			progressText.SetActive (true);
			pass5Status.transform.Find ("Play").gameObject.SetActive (true);
			pass5Status.transform.Find ("HasReward").gameObject.SetActive (false);
			pass5Status.transform.Find ("RewardBtn").gameObject.SetActive (false);
		} else {
			// Reached but unclaimed: the reward button is shown alongside Play, so the player can
			// keep going.
			pass5Status.transform.Find ("RewardBtn").gameObject.SetActive (true);
			pass5Status.transform.Find ("Play").gameObject.SetActive (true);
			pass5Status.transform.Find ("HasReward").gameObject.SetActive (false);
			pass5Status.transform.Find ("Progress").gameObject.SetActive (false);
		}

		if (FestivalTaskHelper.instance.gotPass15LevelsReward) {
			pass15Status.transform.Find ("HasReward").gameObject.SetActive (true);
			pass15Status.transform.Find ("RewardBtn").gameObject.SetActive (false);
			pass15Status.transform.Find ("Progress").gameObject.SetActive (false);
			pass15Status.transform.Find ("Play").gameObject.SetActive (false);
		} else if (passedLevel < 9 ) {
			GameObject progressText = pass15Status.transform.Find ("Progress").gameObject;
			progressText.transform.Find ("Text").gameObject.GetComponent<Text> ().text = passedLevel.ToString () + " / 9";
			progressText.SetActive (true);
			pass15Status.transform.Find ("Play").gameObject.SetActive (true);
			pass15Status.transform.Find ("HasReward").gameObject.SetActive (false);
			pass15Status.transform.Find ("RewardBtn").gameObject.SetActive (false);
		} else {
			pass15Status.transform.Find ("RewardBtn").gameObject.SetActive (true);
			pass15Status.transform.Find ("HasReward").gameObject.SetActive (false);
			pass15Status.transform.Find ("Progress").gameObject.SetActive (false);
			pass15Status.transform.Find ("Play").gameObject.SetActive (true);
		}

		// In the unclaimed branches the watch button is only switched on, when a rewarded video is
		// loaded; otherwise its current active state is left as it is.
		GameObject watchAdsButton =  watchingAdsStatus.transform.Find ("WatchAdsBtn").gameObject;
		if(FestivalTaskHelper.instance.gotWatchVideoReward){
			watchingAdsStatus.transform.Find ("HasReward").gameObject.SetActive (true);
			watchingAdsStatus.transform.Find ("RewardBtn").gameObject.SetActive (false);
			watchingAdsStatus.transform.Find ("Progress").gameObject.SetActive (false);
			watchAdsButton.gameObject.SetActive (false);
		} else if (FestivalTaskHelper.instance.GetWatchVideoAdsTimes () < 3) {
			GameObject progressText = watchingAdsStatus.transform.Find ("Progress").gameObject;
			progressText.transform.Find ("Text").gameObject.GetComponent<Text> ().text = FestivalTaskHelper.instance.GetWatchVideoAdsTimes ().ToString () + " / 3";
			progressText.SetActive (true);
			watchingAdsStatus.transform.Find ("HasReward").gameObject.SetActive (false);
			watchingAdsStatus.transform.Find ("RewardBtn").gameObject.SetActive (false);
			if (AdsManager.instance.hasRewadVideoLoaded (Configure.instance.GetMoPubRewardedVideoAd ())) {
				watchAdsButton.gameObject.SetActive (true);
			}
		} else {
			watchingAdsStatus.transform.Find ("RewardBtn").gameObject.SetActive (true);
			watchingAdsStatus.transform.Find ("HasReward").gameObject.SetActive (false);
			watchingAdsStatus.transform.Find ("Progress").gameObject.SetActive (false);
			if (AdsManager.instance.hasRewadVideoLoaded (Configure.instance.GetMoPubRewardedVideoAd ())) {
				watchAdsButton.gameObject.SetActive (true);
			}
		}

		// Purchase is a yes/no flag, so the label is fixed at 0 / 1 until a purchase, and Buy
		// stays visible until the reward is taken.
		if(FestivalTaskHelper.instance.gotPurchasedReward){
			shopPurchasedStatus.transform.Find ("HasReward").gameObject.SetActive (true);
			shopPurchasedStatus.transform.Find ("RewardBtn").gameObject.SetActive (false);
			shopPurchasedStatus.transform.Find ("Progress").gameObject.SetActive (false);
			shopPurchasedStatus.transform.Find ("Buy").gameObject.SetActive (false);
		}else if (!FestivalTaskHelper.instance.hasPurchased) {
			GameObject progressText = shopPurchasedStatus.transform.Find ("Progress").gameObject;
			progressText.transform.Find ("Text").gameObject.GetComponent<Text> ().text = "0 / 1";
			progressText.SetActive (true);
			shopPurchasedStatus.transform.Find ("HasReward").gameObject.SetActive (false);
			shopPurchasedStatus.transform.Find ("RewardBtn").gameObject.SetActive (false);
			shopPurchasedStatus.transform.Find ("Buy").gameObject.SetActive (true);
		} else {
			shopPurchasedStatus.transform.Find ("RewardBtn").gameObject.SetActive (true);
			shopPurchasedStatus.transform.Find ("HasReward").gameObject.SetActive (false);
			shopPurchasedStatus.transform.Find ("Progress").gameObject.SetActive (false);
			shopPurchasedStatus.transform.Find ("Buy").gameObject.SetActive (true);
		}

		// The Facebook row is shown while its reward is unclaimed; once claimed, that row is
		// hidden and the wheel row is shown in its place.
		if(!FestivalTaskHelper.instance.GotRewardFacebookLogin()) {
			// Logged in but unclaimed shows the reward button; not logged in shows 0 / 1 and the
			// login button.
			if(!FestivalTaskHelper.instance.IsFacebookLogin()){
				Debug.Log("facebook not login:");
				facebookLoginObj.transform.Find("Status").transform.Find("Progress").transform.Find("Text").gameObject.GetComponent<Text>().text = "0 / 1";
				facebookLoginObj.transform.Find("Status").transform.Find("RewardBtn").gameObject.SetActive(false);
				facebookLoginObj.transform.Find("Status").transform.Find("HasReward").gameObject.SetActive(false);
				facebookLoginObj.transform.Find("Status").transform.Find("Progress").gameObject.SetActive(true);
				facebookLoginObj.transform.Find("Status").transform.Find("Login").gameObject.SetActive(true);
			} 
			else {
				Debug.Log("facebook has logined:");
				facebookLoginObj.transform.Find("Status").transform.Find("RewardBtn").gameObject.SetActive(true);
				facebookLoginObj.transform.Find("Status").transform.Find("HasReward").gameObject.SetActive(false);
				facebookLoginObj.transform.Find("Status").transform.Find("Progress").gameObject.SetActive(false);
				facebookLoginObj.transform.Find("Status").transform.Find("Login").gameObject.SetActive(false);
			}
			facebookLoginObj.SetActive(true);
		}
		else{
			facebookLoginObj.SetActive(false);
			if(FestivalTaskHelper.instance.GotRewardPlayWheel()){
				playWheelObj.transform.Find("Status").Find("HasReward").gameObject.SetActive(true);
				playWheelObj.transform.Find("Status").transform.Find("RewardBtn").gameObject.SetActive(false);
				playWheelObj.transform.Find("Status").transform.Find("Progress").gameObject.SetActive(false);
				playWheelObj.transform.Find("Status").transform.Find("Play").gameObject.SetActive(false);
			}
			else if(FestivalTaskHelper.instance.GetDailyPlayWheelTimes()<2){
				playWheelObj.transform.Find("Status").transform.Find("Progress").transform.Find("Text").gameObject.GetComponent<Text>().text = FestivalTaskHelper.instance.GetDailyPlayWheelTimes() + " / 2";
				playWheelObj.transform.Find("Status").transform.Find("RewardBtn").gameObject.SetActive(false);
				playWheelObj.transform.Find("Status").transform.Find("HasReward").gameObject.SetActive(false);
				playWheelObj.transform.Find("Status").transform.Find("Progress").gameObject.SetActive(true);
				playWheelObj.transform.Find("Status").transform.Find("Play").gameObject.SetActive(true);
			}
			else {
				playWheelObj.transform.Find("Status").transform.Find("RewardBtn").gameObject.SetActive(true);
				playWheelObj.transform.Find("Status").transform.Find("HasReward").gameObject.SetActive(false);
				playWheelObj.transform.Find("Status").transform.Find("Progress").gameObject.SetActive(false);
				playWheelObj.transform.Find("Status").transform.Find("Play").gameObject.SetActive(true);
			}
			playWheelObj.SetActive(true);
		}

	}
	/// <summary>
	/// All six tasks share one reward popup, and rewardType is the only value set here that tells
	/// them apart, so it is set before the popup opens.
	/// </summary>
	public void GetPass5LevelsReward(){
		AudioManager.instance.ButtonClickAudio ();
		FestivalTaskHelper.instance.rewardType = FestivalTaskHelper.PASS_5_LEVELS;
		rewardPopup.OpenPopup ();
	}

	public void GetPass15LevelsReward(){
		AudioManager.instance.ButtonClickAudio ();
		FestivalTaskHelper.instance.rewardType = FestivalTaskHelper.PASS_15_LEVELS;
		rewardPopup.OpenPopup ();
	}

	public void GetFacebookLoginReward(){
		AudioManager.instance.ButtonClickAudio ();
		FestivalTaskHelper.instance.rewardType = FestivalTaskHelper.FACEBOOK_LOGIN;
		rewardPopup.OpenPopup ();
	}


	public void GetPurchaseItemReward(){
		AudioManager.instance.ButtonClickAudio ();
		FestivalTaskHelper.instance.rewardType = FestivalTaskHelper.SHOP_PURCHASED;
		rewardPopup.OpenPopup ();
	}

	public void GetWatchingVideoADReward(){
		AudioManager.instance.ButtonClickAudio ();
		FestivalTaskHelper.instance.rewardType = FestivalTaskHelper.WATCH_3_VIDEO;
		rewardPopup.OpenPopup ();
	}
	public void GetPlayWheelReward(){
		AudioManager.instance.ButtonClickAudio ();
		FestivalTaskHelper.instance.rewardType = FestivalTaskHelper.PLAY_WHEEL_2_TIMES;
		rewardPopup.OpenPopup ();
	}

	/// <summary>
	/// Starts the festival rewarded ad through AdsManager; the watch count SetUI shows comes from
	/// FestivalTaskHelper.
	/// </summary>
	public void WatchVideoAds(){
		AudioManager.instance.ButtonClickAudio ();
		AdsManager.AdsOnFestivalTask ();
	}

	/// <summary>
	/// Opens the Facebook login popup; on success, that popup finds this one by its clone name and
	/// calls SetUI, so the Facebook row is redrawn.
	/// </summary>
	public void FacebookLogin(){
		AudioManager.instance.ButtonClickAudio ();
		facebookLoginPopup.OpenPopup ();
	}

	/// <summary>
	/// The static wheel source is set first, so it already holds the festival value when the wheel
	/// popup opens.
	/// </summary>
	public void PlayWheel(){
		AudioManager.instance.ButtonClickAudio ();
		UIWheelIcon.wheelSource = WHEEL_SOURCE.FESTIVAL_PACKAGE;
		wheelPopup.OpenPopup ();
	}

	public void ButtonClickAudio(){
		AudioManager.instance.ButtonClickAudio ();
	}

	/// <summary>
	/// Loads the opened level into LevelLoader, then opens the level popup, so that level's data is
	/// ready when it appears.
	/// </summary>
	public void OpenCurrentLevel(){
		AudioManager.instance.ButtonClickAudio ();
		LevelLoader.instance.level = GameData.instance.openedLevel;
		LevelLoader.instance.LoadLevel(false);
		levelPopup.OpenPopup ();
	}

	/// <summary>
	/// Picks one of three package offers: Random.Range(0, 100) gives 0 to 99, so 0–20 (21%) opens
	/// the special package, 21–60 (40%) the 50% off one, and 61–99 (39%) the time-limited one.
	/// </summary>
	public void PurchasePackage(){
		Umeng.Analytics.Event ("festival_purchase_package_click");
		int rand = UnityEngine.Random.Range (0, 100);
		if (rand <= 20) {
			packageSpecialPopup.OpenPopup ();
		} else if (rand <= 60) {
			package50offPopup.OpenPopup ();
		} else {
			packageTimeLimitedPopup.OpenPopup ();
		}
	}


}
