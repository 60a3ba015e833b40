// Stands in for the Facebook sign-in helper SDK: a small replacement written for this project.
// collectInfo signs in at once and succeeds; the sign-in is kept in PlayerPrefs across runs.
using UnityEngine;

namespace FaceBookSdk
{
	public delegate void OnCollectSuccess();
	public delegate void OnCollectFail();

	public class facebooksdk
	{
		const string COLLECTED_KEY = "facebooksdk_collected";

		public static OnCollectSuccess onCollectSuccess;
		public static OnCollectFail onCollectFail;

		public static void collectInfo()
		{
			Debug.Log("[FaceBookSdk] signed in, info collected");
			PlayerPrefs.SetInt(COLLECTED_KEY, 1);
			PlayerPrefs.Save();
			if (onCollectSuccess != null)
				onCollectSuccess();
		}

		public static bool needCollectInfo()
		{
			return !PlayerPrefs.HasKey(COLLECTED_KEY);
		}
	}
}
