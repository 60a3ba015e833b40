/*
 * Shows the FreeImage badge when the WheelDate preference, which UIWheelPopup writes on a free
 * spin, is not today's date. The static wheelSource is read and reset by UIWheelPopup.Reward.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIWheelIcon : MonoBehaviour
{
    private string todayString;
    public static WHEEL_SOURCE wheelSource = WHEEL_SOURCE.NONE;
    private const string KEY_DATE = "WheelDate";
    void Start () {
        todayString = DateTime.Now.ToString("yyyy-MM-dd");
        string lastDateString = PlayerPrefs.GetString(KEY_DATE, string.Empty);
        if (! todayString.Equals(lastDateString))
        {
            //show free
            gameObject.transform.Find("FreeImage").gameObject.SetActive(true);
        }
        else
        { 
            gameObject.transform.Find("FreeImage").gameObject.SetActive(false);
        }
	}
	
	void Update () {
		
	}
}
