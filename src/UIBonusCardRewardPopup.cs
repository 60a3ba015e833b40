using UnityEngine;

public class UIBonusCardRewardPopup : MonoBehaviour
{


	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Close(){
		GameObject.Find ("BonusCardPopup(Clone)").GetComponent<UIBonusCardPopup> ().SetUI ();
		AudioManager.instance.ButtonClickAudio ();
	}
}
