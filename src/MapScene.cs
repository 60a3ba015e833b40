using UnityEngine;
using UnityEngine.UI;

public class MapScene : MonoBehaviour {
	public Text coinLabel;
	public PopupOpener signInPopup;

	void Start () {
		UpdateCoinAmountLabel ();
	}

	public void UpdateCoinAmountLabel () {
		coinLabel.text = GameData.instance.GetPlayerCoin ().ToString ();
	}
}
