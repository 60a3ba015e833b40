/*
 * Keeps the player's saved progress in PlayerPrefs behind one object that survives scene loads;
 * the first instance becomes the static instance. Coin and booster counts are read from
 * PlayerPrefs on every get, and every save sets and flushes at once, so none of them is cached.
 * The one cached state is lockedLevelInfo: Awake loads it from a single stored string, and
 * SaveUnLockedLevelInfo writes it back whole.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameData : MonoBehaviour {
	public static GameData instance;

	/// <summary>
	/// The enum names form the PlayerPrefs keys, as in "collectedItem_RED".
	/// </summary>
	public enum COLLECTED_ITEM { RED, BLUE, YELLOW, ORANGE, GREEN, PURPLE }

	private const string LOCKED_LEVEL_INFO = "lockedLevelInfo";

	public int wheelRewardType;

	//level number as string -> "true" (locked) or "false"
	public Hashtable lockedLevelInfo = new Hashtable ();

	public int openedLevel { get { return PlayerPrefs.GetInt ("openedLevel", 1); } }

	/// <summary>
	/// These properties wrap the Get/Save pairs, so assigning playerCoin writes to disk at once. An
	/// unset key reads as 0.
	/// </summary>
	public int playerCoin { get { return GetPlayerCoin (); } set { SavePlayerCoin (value); } }
	public int beginFiveMoves { get { return GetBeginFiveMoves (); } set { SaveBeginFiveMoves (value); } }
	public int beginRainbow { get { return GetBeginRainbow (); } set { SaveBeginRainbow (value); } }
	public int beginBombBreaker { get { return GetBeginBombBreaker (); } set { SaveBeginBombBreaker (value); } }
	public int rerangeProp { get { return GetRerangeProp (); } set { SaveRerangeProp (value); } }

	void Awake () {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy (gameObject);
		}
		DontDestroyOnLoad (gameObject);

		//stored as "1=false;16=true;"
		foreach (string pair in PlayerPrefs.GetString (LOCKED_LEVEL_INFO).Split (new char[] {';'}, StringSplitOptions.RemoveEmptyEntries)) {
			// Each pair is split at "=": "16=true" gives key "16" and value "true". A later pair
			// for the same level overwrites an earlier one, and an empty stored string yields no
			// pairs.
			string[] kv = pair.Split ('=');
			lockedLevelInfo [kv [0]] = kv [1];
		}
	}

	public void SaveUnLockedLevelInfo (int level) {
		// The whole table is rewritten, including entries UILevel added but never saved. {1:false,
		// 16:false} is stored as "1=false;16=false;", in the Hashtable's own order.
		lockedLevelInfo [level.ToString ()] = "false";
		string s = "";
		foreach (DictionaryEntry e in lockedLevelInfo) {
			s += e.Key + "=" + e.Value + ";";
		}
		Save (LOCKED_LEVEL_INFO, s);
	}

	/// <summary>
	/// Both Save overloads flush right after setting, so each value reaches disk on its own.
	/// </summary>
	private void Save (string key, int value) {
		PlayerPrefs.SetInt (key, value);
		PlayerPrefs.Save ();
	}

	private void Save (string key, string value) {
		PlayerPrefs.SetString (key, value);
		PlayerPrefs.Save ();
	}

	public int GetPlayerCoin () { return PlayerPrefs.GetInt ("playerCoin"); }
	public void SavePlayerCoin (int coin) { Save ("playerCoin", coin); }

	public int GetSingleBreaker () { return PlayerPrefs.GetInt ("singleBreaker"); }
	public void SaveSingleBreaker (int count) { Save ("singleBreaker", count); }

	public int GetColumnBreaker () { return PlayerPrefs.GetInt ("columnBreaker"); }
	public void SaveColumnBreaker (int count) { Save ("columnBreaker", count); }

	public int GetRowBreaker () { return PlayerPrefs.GetInt ("rowBreaker"); }
	public void SaveRowBreaker (int count) { Save ("rowBreaker", count); }

	public int GetRainbowBreaker () { return PlayerPrefs.GetInt ("rainbowBreaker"); }
	public void SaveRainbowBreaker (int count) { Save ("rainbowBreaker", count); }

	public int GetOvenBreaker () { return PlayerPrefs.GetInt ("ovenBreaker"); }
	public void SaveOvenBreaker (int count) { Save ("ovenBreaker", count); }

	public int GetBeginFiveMoves () { return PlayerPrefs.GetInt ("beginFiveMoves"); }
	public void SaveBeginFiveMoves (int count) { Save ("beginFiveMoves", count); }

	public int GetBeginRainbow () { return PlayerPrefs.GetInt ("beginRainbow"); }
	public void SaveBeginRainbow (int count) { Save ("beginRainbow", count); }

	public int GetBeginBombBreaker () { return PlayerPrefs.GetInt ("beginBombBreaker"); }
	public void SaveBeginBombBreaker (int count) { Save ("beginBombBreaker", count); }

	public int GetRerangeProp () { return PlayerPrefs.GetInt ("rerangeProp"); }
	public void SaveRerangeProp (int count) { Save ("rerangeProp", count); }

	public int GetCollectedItem (COLLECTED_ITEM item) {
		return PlayerPrefs.GetInt ("collectedItem_" + item);
	}

	/// <summary>
	/// All six counts are set to 0, then saved once.
	/// </summary>
	public void ClearSaveCollectedItem () {
		foreach (COLLECTED_ITEM item in Enum.GetValues (typeof (COLLECTED_ITEM))) {
			PlayerPrefs.SetInt ("collectedItem_" + item, 0);
		}
		PlayerPrefs.Save ();
	}
}
