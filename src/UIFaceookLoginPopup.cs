/*
 * Runs Facebook info collection for the login popup: login registers the success and failure
 * callbacks, then starts collection. On success the popup swaps the login view for the reward
 * view, adds 10 coins and records the login with FestivalTaskHelper. It then refreshes the
 * festival task popup, if open, and the map's coin label.
 */
using UnityEngine;
using UnityEngine.UI;
using FaceBookSdk;

public class UIFaceookLoginPopup : MonoBehaviour {
	/// <summary>
	/// Set in Start; the success callback goes through it.
	/// </summary>
	public static UIFaceookLoginPopup instance;
	// Use this for initialization
	void Start () {
		instance = this;
	}

	public void login(){
		FaceBookSdk.facebooksdk.onCollectSuccess = new FaceBookSdk.OnCollectSuccess (OnCollectInfoSuccess);
		FaceBookSdk.facebooksdk.onCollectFail = new FaceBookSdk.OnCollectFail (OnCollectInfoFail);
		FaceBookSdk.facebooksdk.collectInfo ();
	}

	public void setLoginUIStatus(bool toVisiable){
		gameObject.transform.Find ("LoginUI").gameObject.SetActive (toVisiable);
	}

	public void setLoginRewardStatus(bool toVisiable){
		gameObject.transform.Find ("LoginReward").gameObject.SetActive (toVisiable);
	}

	private void OnCollectInfoSuccess(){
		instance.setLoginUIStatus (false);
		instance.setLoginRewardStatus (true);
		GameData.instance.SavePlayerCoin (GameData.instance.GetPlayerCoin() + 10);
		FestivalTaskHelper.instance.SaveHasFacebookLogin ();
		GameObject festivalTaskPopUp = GameObject.Find ("FestivalTaskPopup(Clone)");
		if (festivalTaskPopUp != null) {
			festivalTaskPopUp.GetComponent<UIFestivalTaskPopup> ().SetUI ();
		}
		GameObject.Find ("MapScene").GetComponent<MapScene> ().UpdateCoinAmountLabel ();
		this.setLoginUIStatus (false);
		this.setLoginRewardStatus (true);


	}

	/// <summary>
	/// Finds the icon by the name UIFacebookLoginIcon gives it in Start.
	/// </summary>
	public void hideIcon(){
		GameObject.Find ("FacebookLoginIcon").SetActive (false);
	}

	private void OnCollectInfoFail(){


	}
}
