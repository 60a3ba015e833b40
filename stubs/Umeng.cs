// Stands in for the Umeng analytics SDK: a small replacement written for this project that
// logs each event instead of sending it.
using UnityEngine;

namespace Umeng
{
	public static class Analytics
	{
		public static void Event(string eventId)
		{
			Debug.Log("[Umeng] event " + eventId);
		}
	}
}
