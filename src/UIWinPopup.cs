/*
 * Adds the 10-coin win bonus to the saved coins.
 */
using UnityEngine;

public class UIWinPopup : MonoBehaviour {
	public const int WIN_BONUS = 10;

	public void WinBonus () {
		GameData.instance.SavePlayerCoin (GameData.instance.GetPlayerCoin () + WIN_BONUS);
	}
}
