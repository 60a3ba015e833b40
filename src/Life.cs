/*
 * Shows and adds lives stored under "life", which reads as 5 when unset. AddLife caps the total at
 * 5, so 4 + 3 gives 5, and then refreshes the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class Life : MonoBehaviour {
	public Text lifeLabel;

	public const int MAX_LIFE = 5;
	private const string LIFE_KEY = "life";

	void Start () {
		ShowLife ();
	}

	public void AddLife (int count) {
		int life = PlayerPrefs.GetInt (LIFE_KEY, MAX_LIFE) + count;
		if (life > MAX_LIFE) {
			life = MAX_LIFE;
		}
		PlayerPrefs.SetInt (LIFE_KEY, life);
		PlayerPrefs.Save ();
		ShowLife ();
	}

	void ShowLife () {
		lifeLabel.text = PlayerPrefs.GetInt (LIFE_KEY, MAX_LIFE).ToString ();
	}
}
