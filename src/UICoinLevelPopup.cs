/*
 * Shows the daily coin level popup. Start walks levels 10001 to 10005 and picks the first one not
 * yet played today, then loads it and its cake image; if all five were played today, it hides the
 * play button instead. Clicking play deducts the entrance fee, stamps that level with today's date
 * in PlayerPrefs and starts the scene transition, or opens the shop when coins fall short.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UICoinLevelPopup : MonoBehaviour {

	public Text levelText;
	public Image cake;
	public Text targetText;
	public GameObject playButton;
	public SceneTransition transition;
	public PopupOpener shopPopupPlayer;

	public int coinConsume;

	/// <summary>
	/// Start sets this to the level shown, and PlayButtonClick saves today's stamp under it, so
	/// Start must run before any click.
	/// </summary>
	private int currentLevel;
	private const int MAX_COIN_LEVEL = 10005;
	private const int MIN_COIN_LEVEL = 10001;

    void Awake(){
	}

	// Use this for initialization
	void Start () {
		Umeng.Analytics.Event ("coin_level_click");
		for (int i = MIN_COIN_LEVEL; i <= MAX_COIN_LEVEL; i++) {
			currentLevel = i;
			if (HasPlayToday ()) {
				if(i == MAX_COIN_LEVEL){
					playButton.SetActive (false);
					levelText.text = "Coin Level";
					targetText.text = "You can play this level\n only once a day.";
				}
				continue;
			} else {
				// The displayed number is the offset from 10000, e.g. level 10003 shows as Coin
				// Level 3.
				levelText.text = "Coin Level " + (i - 10000);
				targetText.text = "Grab coins！\n Entrance fee: 50 coins";
				LevelLoader.instance.level = currentLevel;
				LevelLoader.instance.LoadLevel(false);
				string c = "cake_" + LevelLoader.instance.cake+"_4";
				cake.sprite = Resources.Load<Sprite>(Configure.Cake(c));
				break;
			}
		}
	}

	public void PlayButtonClick(){
		AudioManager.instance.ButtonClickAudio ();
		print("ready to transition");
		if (GameData.instance.playerCoin >= coinConsume) {
			int coinNow = GameData.instance.playerCoin - coinConsume;
			GameData.instance.SavePlayerCoin (coinNow);
			SaveHasPlayToday ();
			transition.PerformTransition ();
		} else {
			shopPopupPlayer.OpenPopup ();
		}
	}

	public void ButtonClickAudio(){
		AudioManager.instance.ButtonClickAudio ();
	}

	private bool HasPlayToday(){
		// The key is the level number as text, and dates compare as local yyyy-MM-dd strings, so a
		// level opens again after local midnight.
		if (PlayerPrefs.HasKey (currentLevel.ToString())) {
			string date = PlayerPrefs.GetString (currentLevel.ToString());
			string today = DateTime.Now.ToString ("yyyy-MM-dd");
			if (date.Equals (today)) {
				return true;
			}
		}
		return false;
	}

	private void SaveHasPlayToday(){
		String dateString = DateTime.Now.ToString ("yyyy-MM-dd");
		PlayerPrefs.SetString (currentLevel.ToString (), dateString);
		PlayerPrefs.Save ();
	}
}
