using UnityEngine;

public class UIWinPopup : MonoBehaviour {
	public const int WIN_BONUS = 10;
	private bool gotBonus = false;

	public void WinBonus () {
		if (gotBonus) {
			return;
		}
		gotBonus = true;
		GameData.instance.SavePlayerCoin (GameData.instance.GetPlayerCoin () + WIN_BONUS);
	}
}
