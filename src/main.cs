/*
 * Quits the application while Escape is held. It also offers public methods that load, show and
 * hide banner, interstitial, video and native ads through AdController, with a toast for each load
 * result except the banner's.
 */
using UnityEngine;

public class main : MonoBehaviour
{
	void Start()
	{


	}

	void Update()
	{
		// GetKey is true on every frame the key is down, and Unity maps the Android back button to
		// Escape.
		if (Input.GetKey (KeyCode.Escape))
		{
			Application.Quit ();
		}
	}

	//广告位ID
	private const string banner_id = "";

	private const string interstitial_id = "";

	private const string video_id = "";

	private const string native_id = "";

	public void LoadBanner ()
	{
		// The banner load callback ignores the success flag.
		AdController.Instance.LoadAd (string.Empty, (state) =>
			{

			});
	}

	public void ShowBanner ()
	{
		// ShowView picks the ad format from the AdController constant passed with it.
		AdController.Instance.ShowView (string.Empty, AdController.BANNER);
	}

	public void HideBanner ()
	{
		AdController.Instance.HideView (string.Empty);
	}

	public void LoadInterstitial ()
	{
		AdController.Instance.LoadAd (string.Empty, (state) =>
			{
				if (state)
					AdController.Instance.ShowToast ("interstitial 加载成功");
				else
					AdController.Instance.ShowToast ("interstitial 加载失败");
			});
	}

	public void ShowInterstitial ()
	{
		AdController.Instance.ShowView (string.Empty, AdController.INTERSITITAL);
	}

	public void LoadVideo ()
	{
		AdController.Instance.LoadAd (string.Empty, (state) =>
			{
				if (state)
					AdController.Instance.ShowToast ("video 加载成功");
				else
					AdController.Instance.ShowToast ("video 加载失败");
			});
	}

	public void ShowVideo ()
	{
		AdController.Instance.ShowView (string.Empty, AdController.VIDEO);
	}

	public void LoadNative ()
	{
		AdController.Instance.LoadAd (string.Empty, (state) =>
			{
				if (state)
					AdController.Instance.ShowToast ("native 加载成功");
				else
					AdController.Instance.ShowToast ("native 加载失败");
			});
	}

	public void ShowNative ()
	{
		AdController.Instance.ShowView (string.Empty, AdController.NATIVE);
	}

	public void HideNative ()
	{
		// HideNative makes the same HideView call as HideBanner.
		AdController.Instance.HideView (string.Empty);
	}
}
