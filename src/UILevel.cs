/*
 * Shows one map level button as locked or open and opens the matching popup when tapped. The first
 * time a level is seen, Start puts "true" for a gate and "false" for any other level into
 * GameData's table, without saving it. The star rule works like this: level 16 is a gate needing
 * 30 stars, summed from stars_1 to stars_15.
 */
using UnityEngine;

public class UILevel : MonoBehaviour {
	public int level;
	public PopupOpener levelPopup;
	public PopupOpener unlockLevelPopup;

	void Start () {
		if (!GameData.instance.lockedLevelInfo.ContainsKey (level.ToString ())) {
			GameData.instance.lockedLevelInfo [level.ToString ()] = IsGate (level) ? "true" : "false";
		}
		transform.Find ("Button/Lock").gameObject.SetActive (IsLocked ());
	}

	bool IsLocked () {
		return GameData.instance.lockedLevelInfo [level.ToString ()].Equals ("true");
	}

	public void OpenLevel () {
		AudioManager.instance.ButtonClickAudio ();
		LevelLoader.instance.level = level;
		LevelLoader.instance.LoadLevel (false);
		if (IsLocked ()) {
			unlockLevelPopup.OpenPopup ();
		} else {
			levelPopup.OpenPopup ();
		}
	}

	//a gate is a level > 1 with (level - 1) % 15 == 0 (16, 31, ...) and needs (level - 1) * 2 stars; other levels need none
	public static bool IsGate (int level) {
		return level > 1 && (level - 1) % 15 == 0;
	}

	public static int RequireStars (int level) {
		return IsGate (level) ? (level - 1) * 2 : 0;
	}

	public static bool StarsEnough (int level) {
		int stars = 0;
		for (int i = 1; i < level; i++) {
			stars += PlayerPrefs.GetInt ("stars_" + i);
		}
		return stars >= RequireStars (level);
	}
}
