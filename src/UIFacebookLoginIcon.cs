/*
 * Hides the Facebook login icon unless the SDK still needs info, and renames it so the login popup
 * can find it.
 */
using UnityEngine;
using UnityEngine.UI;
using FaceBookSdk;

public class UIFacebookLoginIcon : MonoBehaviour {
	public PopupOpener facebookLoginPopup;
	// Use this for initialization
	void Start () {
		name = "FacebookLoginIcon"; 
		if (!facebooksdk.needCollectInfo ()) {
			gameObject.SetActive (false);
		}
	}

	public void showPopup(){
		facebookLoginPopup.OpenPopup ();
	}
}
