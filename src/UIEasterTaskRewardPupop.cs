/*
 * Grants the Easter task reward by saving one more of each of four props and then clearing the
 * collected colour counts. It then finds the open Easter task popup under Canvas by its clone name
 * and calls SetUI on it. Because the counts are cleared first, the refresh shows them starting
 * over and brings the play button back.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEasterTaskRewardPupop: MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	public void GetReward(){
		AudioManager.instance.ButtonClickAudio ();
		GameData.instance.SaveBeginRainbow(GameData.instance.GetBeginRainbow() + 1);
		GameData.instance.SaveRowBreaker(GameData.instance.GetRowBreaker() + 1);
		GameData.instance.SaveColumnBreaker(GameData.instance.GetColumnBreaker() + 1);
		GameData.instance.SaveRerangeProp(GameData.instance.GetRerangeProp() + 1);
		GameData.instance.ClearSaveCollectedItem ();

		GameObject myCanvers = GameObject.Find ("Canvas");

		GameObject EasterPopup = myCanvers.transform.Find ("EasterTaskPopup(Clone)").gameObject;
		if (EasterPopup != null) {
			print ("EasterTaskPupop is not null");
				EasterPopup.gameObject.GetComponent<UIEasterTaskPupop>().SetUI();
		
		}



	}
}
