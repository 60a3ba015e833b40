/*
 * On opening, pays 20 coins and records that the reward for FestivalTaskHelper's current
 * rewardType was taken. It then shows "+20", plays the coin sound, and refreshes the map's coin
 * label and the open festival task popup. The last two steps find objects by name, so "MapScene"
 * and "FestivalTaskPopup(Clone)" must exist in the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFestivalTaskRewardPopup : MonoBehaviour
{
	private const int REWARD_COINS = 20;

	public Text rewardText;

	void Start () {
		GameData.instance.SavePlayerCoin(GameData.instance.GetPlayerCoin() + REWARD_COINS);
		// A rewardType outside these cases still pays the coins but records nothing.
		switch (FestivalTaskHelper.instance.rewardType)
		{
			case FestivalTaskHelper.PASS_5_LEVELS:
				FestivalTaskHelper.instance.SaveGotRewardPass5Levels();
				break;
			case FestivalTaskHelper.PASS_15_LEVELS:
				FestivalTaskHelper.instance.SaveGotRewardPass15Levels();
				break;
			case FestivalTaskHelper.WATCH_3_VIDEO:
				FestivalTaskHelper.instance.SaveGotRewardWatchVideoAds();
				break;
			case FestivalTaskHelper.SHOP_PURCHASED:
				FestivalTaskHelper.instance.SaveGotRewardPurchased();
				break;
			case FestivalTaskHelper.FACEBOOK_LOGIN:
				FestivalTaskHelper.instance.SaveGotRewardFacebookLogin();
				break;
			case FestivalTaskHelper.PLAY_WHEEL_2_TIMES:
				FestivalTaskHelper.instance.SaveGotRewardPlayWheel();
				break;
		}
		rewardText.text = "+" + REWARD_COINS;
		AudioManager.instance.CoinAddAudio();
		GameObject.Find("MapScene").GetComponent<MapScene>().UpdateCoinAmountLabel();
		GameObject.Find("FestivalTaskPopup(Clone)").GetComponent<UIFestivalTaskPopup>().SetUI();
	}
}
