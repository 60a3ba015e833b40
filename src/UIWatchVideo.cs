/*
 * Static helpers that act through the latest instance: one hides its object, the other adds five
 * moves.
 */
using UnityEngine;

public class UIWatchVideo : MonoBehaviour {
	public static UIWatchVideo instance;

	void Awake () {
		instance = this;
	}

	public static void hideBtn () {
		instance.gameObject.SetActive (false);
	}

	public static void addSteps () {
		LevelLoader.instance.moves += 5;
	}
}
