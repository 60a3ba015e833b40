/*
 * Asks the Android activity to show an ad, passing this GameObject's name and "OnOguryAdFail", so
 * a failure can run the optional onOguryFail delegate.
 */
using UnityEngine;

public class OguryAds : MonoBehaviour
{
	public static OguryAds instance;
	public OnOguryFail onOguryFail;

	public delegate void OnOguryFail();

	void Start()
	{
		// instance is set in Start, so it stays null until this object's first frame.
		instance = this;
	}

	public void showAds()
	{
		Debug.Log("Ogury showAds");
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("showOguryAd", name, "OnOguryAdFail");
	}

	public void OnOguryAdFail()
	{
		Debug.Log("OnOguryAdFail");
		if(onOguryFail != null){
			onOguryFail();
		}
	}
}
