/*
 * Gives the current level five more moves and closes this popup. The latest Awake sets instance.
 */
using UnityEngine;

public class UIChallengeLosePopup : MonoBehaviour {
	public static UIChallengeLosePopup instance;

	void Awake () {
		instance = this;
	}

	public void Add5Moves () {
		LevelLoader.instance.moves += 5;
		GetComponent<Popup> ().Close ();
	}
}
