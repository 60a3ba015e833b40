/*
 * Adds five moves to the current level, then hides its own object.
 */
using UnityEngine;

public class UIWatchVideoToPlus5 : MonoBehaviour {
	public static UIWatchVideoToPlus5 instance;

	void Awake () {
		instance = this;
	}

	public void reward5Moves () {
		LevelLoader.instance.moves += 5;
		gameObject.SetActive (false);
	}
}
