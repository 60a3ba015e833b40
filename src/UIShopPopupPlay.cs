/*
 * Shows the saved coin count on start and whenever UpdateCoinAmountLabel is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShopPopupPlay : MonoBehaviour {
	public Text coinText;

	void Start () {
		UpdateCoinAmountLabel ();
	}

	public void UpdateCoinAmountLabel () {
		coinText.text = GameData.instance.GetPlayerCoin ().ToString ();
	}
}
