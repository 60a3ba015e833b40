/*
 * Fills the level popup with the level number and the saved counts of the three starting boosters,
 * read once at start. BeginBoosterClick only shows the check mark for booster 1, 2 or 3, and any
 * other number does nothing. Nothing in this class unchecks a booster or spends one.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevelPopup : MonoBehaviour {
	public Text levelText;
	public Text number1;
	public Text number2;
	public Text number3;
	public Button add1;
	public Button add2;
	public Button add3;
	public GameObject watchVideoButton;
	public GameObject check1;
	public GameObject check2;
	public GameObject check3;

	void Start () {
		levelText.text = "Level " + LevelLoader.instance.level;
		number1.text = GameData.instance.beginFiveMoves.ToString ();
		number2.text = GameData.instance.beginRainbow.ToString ();
		number3.text = GameData.instance.beginBombBreaker.ToString ();
	}

	//1: begin five moves, 2: begin rainbow, 3: begin bomb
	public void BeginBoosterClick (int n) {
		if (n == 1) {
			check1.SetActive (true);
		} else if (n == 2) {
			check2.SetActive (true);
		} else if (n == 3) {
			check3.SetActive (true);
		}
	}

	public void SetWatchVideoButtonInvisible () {
		watchVideoButton.SetActive (false);
	}
}
