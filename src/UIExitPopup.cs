using UnityEngine;

public class UIExitPopup : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ExitApplication(){
		Application.Quit();
	}

	public void ButtonClickAudio(){
		AudioManager.instance.ButtonClickAudio ();
	}
}
