/*
 * Asks the Android activity to buy sku at price. The answer comes back as a message to the named
 * object's success or fail method.
 */
using UnityEngine;

public class PaymentManager {
	public static void AndroidPurchase (string objectName, string sku, string price, string successMethod, string failMethod) {
		AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");

		jo.Call ("purchase", new[] {sku, price, objectName, successMethod, failMethod});
	}
}
