using UnityEngine;
using UnityEngine.UI;

public class UIEasterTaskIcon: MonoBehaviour {

	public PopupOpener easterPopup;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	public void Open(){
		AudioManager.instance.ButtonClickAudio ();
		if (easterPopup) {
			easterPopup.OpenPopup ();
		}
	}
}
