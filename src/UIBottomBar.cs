/*
 * Routes the map's bottom bar buttons. Every handler plays the click sound and then opens its
 * popup through a PopupOpener. OpenChallengeMap is the exception: it logs an event and starts a
 * transition to the ChallengeMap scene instead.
 */
using UnityEngine;

public class UIBottomBar : MonoBehaviour {
    public static SHOP_PACKAGE_SOURCE source = default(SHOP_PACKAGE_SOURCE);//default

	public PopupOpener packagePopup;
	public PopupOpener signInPopup;
	public PopupOpener wheelPopup;
	public PopupOpener removeAdsPopup;
	public PopupOpener bonusCardPopup;

    public void openPackagePopup()
    {
		AudioManager.instance.ButtonClickAudio ();
		//同一時間只能出現一個PackagePopup
		if (GameObject.Find ("PackagePopup(Clone)") != null) {
			// Returning when a clone with this name already exists stops a second package popup
			// from opening. The sign-in handler does the same.
			return;
		}
		packagePopup.OpenPopup ();
	}

	public void openSignInPopup(){
		AudioManager.instance.ButtonClickAudio ();
		//同一時間只能出現一個SignInPopup
		if (GameObject.Find ("SignInPopup(Clone)") != null) {
			return;
		}
        signInPopup.OpenPopup();
	}

	public void openWheelPopup(){
		AudioManager.instance.ButtonClickAudio ();
		// The static source is set before OpenPopup runs, so it already reads MAP by then.
		UIWheelIcon.wheelSource = WHEEL_SOURCE.MAP;
		wheelPopup.OpenPopup ();
	}

	public void openRemoveAdsPopup(){
		AudioManager.instance.ButtonClickAudio ();
		Umeng.Analytics.Event("no_ads_click");
		removeAdsPopup.OpenPopup ();
	}

	public void OpenBonusCardPopup(){
		AudioManager.instance.ButtonClickAudio ();
		Umeng.Analytics.Event ("weekly_card_icon_click");
		bonusCardPopup.OpenPopup ();
	}

	public void OpenChallengeMap(){
		AudioManager.instance.ButtonClickAudio ();
		SceneTransition scenetransition = new SceneTransition();
		scenetransition.scene = "ChallengeMap";
		Umeng.Analytics.Event("challenge_in");
		scenetransition.PerformTransition();
		
	}
}
