/*
 * Adds five moves to the current level and closes this popup.
 */
using UnityEngine;

public class UILosePopup : MonoBehaviour {
	public static UILosePopup instance;

	void Awake () {
		instance = this;
	}

	public void Add5Moves () {
		LevelLoader.instance.moves += 5;
		GetComponent<Popup> ().Close ();
	}
}
