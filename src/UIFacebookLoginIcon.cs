using UnityEngine;
using UnityEngine.UI;
using FaceBookSdk;

public class UIFacebookLoginIcon : MonoBehaviour {
	public PopupOpener facebookLoginPopup;
	// Use this for initialization
	void Start () {
		name = "FacebookLoginIcon"; 
	}

	public void showPopup(){
		facebookLoginPopup.OpenPopup ();
	}
}
