using System;
using UnityEngine;
using UnityEngine.UI;

public class UIFestivalTaskIcon: MonoBehaviour {

	public PopupOpener taskPopup;

	// Use this for initialization
	void Start () {
		DateTime endDate = DateTime.Parse("2017-03-14");
		if (DateTime.Now > endDate) {
			transform.parent.gameObject.SetActive(false);
		}
	}

	// Update is called once per frame
	void Update () {
	}

	public void OpenTaskPopup(){
		Umeng.Analytics.Event (Configure.umengFestivalPackageClick);
		AudioManager.instance.ButtonClickAudio ();
		taskPopup.OpenPopup ();
	}
}
