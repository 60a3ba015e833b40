using UnityEngine;

public class UILevel : MonoBehaviour {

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
