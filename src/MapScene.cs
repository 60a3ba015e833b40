using UnityEngine;
using UnityEngine.UI;

public class MapScene : MonoBehaviour {
	public Text coinLabel;

	void Start () {
		UpdateCoinAmountLabel ();
	}

	public void UpdateCoinAmountLabel () {
		coinLabel.text = GameData.instance.GetPlayerCoin ().ToString ();
	}
}
