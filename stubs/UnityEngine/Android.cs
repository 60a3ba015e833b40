// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject) and for what stands behind it here:
// the activity "com.unity3d.player.UnityPlayer".currentActivity and the class "com.melvelin.AdController", that
// is a device, its ad networks and a billing service. A plain stand-in written for this project: it logs what the
// device would show or send, keeps which ad ids are loaded, and answers, as the native side does, by a message to
// a named object, delivered at the next frame. Billing always answers unpaid.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal readonly string className;

        /// <summary>
        /// The constructor arguments are ignored and no Java object is made, unlike Unity, which
        /// constructs the Java object with them.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        /// <summary>
        /// GetStatic gives a new object named after the field, whatever T is, unlike Unity, which
        /// reads the Java static field.
        /// </summary>
        public T GetStatic<T>(string fieldName) { return (T)(object)new AndroidJavaObject(className + "." + fieldName); }
        public void Call(string methodName, params object[] args) { Android.Call(className, methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return (T)Android.Call(className, methodName, args); }
        public void CallStatic(string methodName, params object[] args) { Android.Call(className, methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return (T)Android.Call(className, methodName, args); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public static class Android
    {
        const string Activity = "com.unity3d.player.UnityPlayer.currentActivity";
        const string AdClass = "com.melvelin.AdController";

        static readonly HashSet<string> loaded = new HashSet<string>();
        static readonly List<string[]> messages = new List<string[]>();

        // The billing service's answer to purchase(sku, price, object, successMethod, failMethod): unpaid.
        public static Action<string[]> billing = Unpaid;

        // UnitySendMessage: the message reaches the object at the next frame.
        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            messages.Add(new[] { objectName, methodName, message });
        }

        static void Unpaid(string[] purchase)
        {
            UnitySendMessage(purchase[2], purchase[4], "unpaid");
        }

        internal static void Reset()
        {
            loaded.Clear();
            messages.Clear();
            billing = Unpaid;
        }

        internal static void DeliverMessages()
        {
            foreach (string[] m in messages.ToArray())
            {
                messages.Remove(m);
                GameObject target = GameObject.Find(m[0]);
                if (target == null) Debug.LogError("UnitySendMessage: object " + m[0] + " not found");
                else target.SendMessage(m[1], m[2]);
            }
        }

        static void Log(string text) { Debug.Log("[Android] " + text); }

        internal static object Call(string className, string method, object[] args)
        {
            string id = args.Length > 0 ? "" + args[args.Length - 1] : "";
            switch (className + "." + method)
            {
                case Activity + ".loadInterstitialAd":
                case Activity + ".laodRewardVideo":
                    loaded.Add(id);
                    Log(method + " " + id);
                    return null;
                case Activity + ".isIntersittialAdLoaded":
                case Activity + ".isRewardVideoLoaded":
                    return loaded.Contains(id);
                case Activity + ".showInterstitialAd":
                    Log(loaded.Contains(id) ? "interstitial shown: " + id : "no interstitial loaded: " + id);
                    return null;
                case Activity + ".showRewardVideo":
                    if (!loaded.Remove(id))
                    {
                        Log("no reward video loaded: " + id);
                        return null;
                    }
                    Log("reward video shown: " + id);
                    UnitySendMessage((string)args[0], (string)args[1], id);
                    return null;
                case Activity + ".showOguryAd":
                    Log("ogury ad shown for " + args[0]);
                    return null;
                case Activity + ".showToast":
                    Log("toast: " + args[0]);
                    return null;
                case Activity + ".showGamesList":
                    Log("games list shown");
                    return null;
                case Activity + ".openFeedback":
                    Log("feedback mail from " + args[0] + " to " + args[2]);
                    return null;
                case Activity + ".purchase":
                    Log("purchase " + args[0] + " at " + args[1]);
                    billing(Array.ConvertAll(args, a => (string)a));
                    return null;
                case AdClass + ".loadAd":
                    loaded.Add((string)args[0]);
                    Log("loadAd " + args[0]);
                    UnitySendMessage("AppUtils", "OnAdLoaded", (string)args[0]);
                    return null;
                case AdClass + ".isAdPlayable":
                    return loaded.Contains((string)args[0]);
                case AdClass + ".showAd":
                    if (!loaded.Contains((string)args[0]))
                    {
                        Log("no ad loaded: " + args[0]);
                        return null;
                    }
                    Log("ad shown: " + args[0] + " type " + args[1]);
                    if ((int)args[1] == 4)
                    {
                        UnitySendMessage("AppUtils", "OnLoggingImpression", (string)args[0]);
                        UnitySendMessage("AppUtils", "OnRewardedVideoClosed", (string)args[0]);
                    }
                    return null;
                case AdClass + ".hideView":
                    Log("hideView " + args[0]);
                    return null;
            }
            // A class and method pair not listed throws InvalidOperationException in this stub,
            // where Unity raises AndroidJavaException from the Java side.
            throw new InvalidOperationException("The Android stand-in has no " + className + "." + method);
        }
    }
}
