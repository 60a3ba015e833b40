/*
 * Remembers the chosen level across scenes and reads that level's cake and moves from the JSON
 * text asset Levels/<level>. The values are cast through long because the parser gives whole
 * numbers as long.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelLoader : MonoBehaviour {
	public static LevelLoader instance;

	public int level;
	public int cake;
	public int moves;

	void Awake () {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy (gameObject);
		}
		DontDestroyOnLoad (gameObject);
	}

	public void LoadLevel (bool isChallenge) {
		TextAsset asset = Resources.Load<TextAsset> ("Levels/" + level);
		Dictionary<string, object> data = MiniJSON.Json.Deserialize (asset.text) as Dictionary<string, object>;
		cake = (int)(long)data ["cake"];
		moves = (int)(long)data ["moves"];
	}
}
