/*
 * Shows the saved coins on start and opens the sign-in popup if UISignInPopup asks for it. Others
 * refresh the coin label through UpdateCoinAmountLabel.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapScene : MonoBehaviour {
	public Text coinLabel;
	public PopupOpener signInPopup;

	void Start () {
		UpdateCoinAmountLabel ();
		if (UISignInPopup.needShowSignInPopup ()) {
			signInPopup.OpenPopup ();
		}
	}

	public void UpdateCoinAmountLabel () {
		coinLabel.text = GameData.instance.GetPlayerCoin ().ToString ();
	}
}
