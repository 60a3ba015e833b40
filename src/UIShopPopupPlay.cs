using UnityEngine;
using UnityEngine.UI;

public class UIShopPopupPlay : MonoBehaviour {
	public Text coinText;

	public void UpdateCoinAmountLabel () {
		coinText.text = GameData.instance.GetPlayerCoin ().ToString ();
	}
}
