/*
 * Asks the current Android activity to show its promoted games by calling its showGamesList Java
 * method through the Unity player.
 */
using UnityEngine;


public class HuTuiIcon : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
        gameObject.SetActive(true);
    }

    public void showGames()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("showGamesList");
    }
}
