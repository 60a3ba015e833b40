/*
 * Button handler that asks AdsManager to start the video for a free wheel spin.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWatchVideoForWheelFree : MonoBehaviour
{
    public void watchVideo(){
        AdsManager.AdsOnWatchVideoForFreeWheel();
    }
}
