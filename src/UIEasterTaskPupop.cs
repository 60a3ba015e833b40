/*
 * Shows progress on the six-colour Easter collection task. SetUI reads each colour's collected
 * count from GameData and caps it at that colour's target. It then either marks the colour
 * complete or writes a count/target label, and when all six are complete the get button replaces
 * the play button. Start runs SetUI once, and the reward popup calls it again after clearing the
 * collected items.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEasterTaskPupop : MonoBehaviour {

	public Text redCountText;
	public Text blueCountText;
	public Text yellowCountText;
	public Text orangeCountText;
	public Text greenCountText;
	public Text purpleCountText;
	public GameObject redStatusOK;
	public GameObject blueStatusOK;
	public GameObject yellowStatusOK;
	public GameObject orangeStatusOK;
	public GameObject greenStatusOK;
	public GameObject purpleStatusOK;
	public GameObject redEasterImg;
	public GameObject blueEasterImg;
	public GameObject yellowEasterImg;
	public GameObject orangeEasterImg;
	public GameObject greenEasterImg;
	public GameObject purpleEasterImg;
	public GameObject playButton;
	public GameObject getButton;

	public PopupOpener levelPopup;
	public PopupOpener easterTaskRewardPupop;

	/// <summary>
	/// Per-colour targets; a colour counts as complete only when its capped count equals its value
	/// here.
	/// </summary>
	static int RED_COUNT = 300;
	static int ORANGE_COUNT = 300;
	static int YELLOW_COUNT = 200;
	static int GREEN_COUNT = 400;
	static int BLUE_COUNT = 400;
	static int PURPLE_COUNT = 200;

	/// <summary>
	/// Capped copies of the collected counts, refreshed by SetUI and read by CanGetReward.
	/// </summary>
	int redCount;
	int blueCount;
	int yellowCount;
	int orangeCount;
	int greenCount;
	int purpleCount;

	// Use this for initialization
	void Start () {
		SetUI ();
	}

	// Update is called once per frame
	void Update () {
		
	}

	public void SetUI(){
		// Each count is clamped to its target, so a label never goes past it and equality means
		// the target was reached; e.g. 350 red collected becomes 300, shown as complete.
		redCount = GameData.instance.GetCollectedItem (GameData.COLLECTED_ITEM.RED) > RED_COUNT ? RED_COUNT : GameData.instance.GetCollectedItem (GameData.COLLECTED_ITEM.RED);
		blueCount = GameData.instance.GetCollectedItem (GameData.COLLECTED_ITEM.BLUE) > BLUE_COUNT ? BLUE_COUNT : GameData.instance.GetCollectedItem (GameData.COLLECTED_ITEM.BLUE);
		yellowCount = GameData.instance.GetCollectedItem (GameData.COLLECTED_ITEM.YELLOW) > YELLOW_COUNT ? YELLOW_COUNT : GameData.instance.GetCollectedItem (GameData.COLLECTED_ITEM.YELLOW);
		orangeCount = GameData.instance.GetCollectedItem (GameData.COLLECTED_ITEM.ORANGE) > ORANGE_COUNT ? ORANGE_COUNT : GameData.instance.GetCollectedItem (GameData.COLLECTED_ITEM.ORANGE);
		greenCount = GameData.instance.GetCollectedItem (GameData.COLLECTED_ITEM.GREEN) > GREEN_COUNT ? GREEN_COUNT : GameData.instance.GetCollectedItem (GameData.COLLECTED_ITEM.GREEN);
		purpleCount = GameData.instance.GetCollectedItem (GameData.COLLECTED_ITEM.PURPLE) > PURPLE_COUNT ? PURPLE_COUNT : GameData.instance.GetCollectedItem (GameData.COLLECTED_ITEM.PURPLE);


		// On completion the count label is not rewritten; only the OK mark and egg image are
		// switched on.
		if (redCount == RED_COUNT) {
			redStatusOK.SetActive (true);
			redEasterImg.SetActive (true);
		} else {
			redStatusOK.SetActive (false);
			redEasterImg.SetActive (false);
			redCountText.text = redCount + "/" + RED_COUNT;
		}

		if (blueCount == BLUE_COUNT) {
			blueStatusOK.SetActive (true);
			blueEasterImg.SetActive (true);
		} else {
			blueStatusOK.SetActive (false);
			blueEasterImg.SetActive (false);
			blueCountText.text = blueCount + "/" + BLUE_COUNT;
		}

		if (yellowCount == YELLOW_COUNT) {
			yellowStatusOK.SetActive (true);
			yellowEasterImg.SetActive (true);
		} else {
			yellowStatusOK.SetActive (false);
			yellowEasterImg.SetActive (false);
			yellowCountText.text = yellowCount + "/" + YELLOW_COUNT;
		}

		if (orangeCount == ORANGE_COUNT) {
			orangeStatusOK.SetActive (true);
			orangeEasterImg.SetActive (true);
		} else {
			orangeCountText.text = orangeCount + "/" + ORANGE_COUNT;
			orangeStatusOK.SetActive (false);
			orangeEasterImg.SetActive (false);
		}

		if (greenCount == GREEN_COUNT) {
			greenStatusOK.SetActive (true);
			greenEasterImg.SetActive (true);
		} else {
			greenStatusOK.SetActive (false);
			greenEasterImg.SetActive (false);
			greenCountText.text = greenCount + "/" + GREEN_COUNT;
		}

		if (purpleCount == PURPLE_COUNT) {
			purpleStatusOK.SetActive (true);
			purpleEasterImg.SetActive (true);
		} else {
			purpleStatusOK.SetActive (false);
			purpleEasterImg.SetActive (false);
			purpleCountText.text = purpleCount + "/" + PURPLE_COUNT;
		}


		// Exactly one of the get and play buttons is active after each refresh.
		if (CanGetReward()) {
			print ("CanGetReward");
			getButton.SetActive (true);
			playButton.SetActive (false);
		} else {
			print ("CanNotGetReward");
			getButton.SetActive (false);
			playButton.SetActive (true);
		}

	}

    /// <summary>
    /// True only when all six capped counts sit at their targets; since the counts are clamped,
    /// this means each colour reached or passed its target.
    /// </summary>
    private bool CanGetReward(){
		return redCount == RED_COUNT && blueCount == BLUE_COUNT && yellowCount == YELLOW_COUNT && orangeCount == ORANGE_COUNT && greenCount == GREEN_COUNT && purpleCount == PURPLE_COUNT;
    }

	/// <summary>
	/// Opens the reward popup, whose GetReward grants items and then calls SetUI here again.
	/// </summary>
	public void OpenRewardPopup(){
		AudioManager.instance.ButtonClickAudio ();
		easterTaskRewardPupop.OpenPopup ();
	}

	/// <summary>
	/// Loads the furthest opened level into LevelLoader before opening the level popup, so that
	/// level's data is loaded when the popup appears.
	/// </summary>
	public void OpenCurrentLevel(){
		AudioManager.instance.ButtonClickAudio ();
		LevelLoader.instance.level = GameData.instance.openedLevel;
		LevelLoader.instance.LoadLevel(false);
		levelPopup.OpenPopup ();
	}
}
