/*
 * Fills the package popup's item counters once when it starts: for each item it walks Content,
 * then the item's child, then Count, takes that Text and writes "x " plus the count read from
 * GameData, e.g. a stored count of 3 shows "x 3". Because this runs only in Start, counts changed
 * while the popup stays open are not shown until it is created again. A missing child on any path
 * makes the chained Find fail and stops the remaining labels from being set.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPackagePopup : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		Text txt = gameObject.transform.Find("Content").Find("SingleBreaker").Find("Count").GetComponent<Text>();
        txt.text = "x " + GameData.instance.GetSingleBreaker();
        txt = gameObject.transform.Find("Content").Find("ColumnBreaker").Find("Count").GetComponent<Text>();
        txt.text = "x " + GameData.instance.GetColumnBreaker();
        txt = gameObject.transform.Find("Content").Find("RowBreaker").Find("Count").GetComponent<Text>();
        txt.text = "x " + GameData.instance.GetRowBreaker();
        txt = gameObject.transform.Find("Content").Find("RainbowBreaker").Find("Count").GetComponent<Text>();
        txt.text = "x " + GameData.instance.GetRainbowBreaker();
        txt = gameObject.transform.Find("Content").Find("OvenBreaker").Find("Count").GetComponent<Text>();
        txt.text = "x " + GameData.instance.GetOvenBreaker();
        // The Plus5Moves, MagicCookie and MagicBomb labels show the begin-of-level counts from
        // GetBeginFiveMoves, GetBeginRainbow and GetBeginBombBreaker rather than breaker counts.
        txt = gameObject.transform.Find("Content").Find("Plus5Moves").Find("Count").GetComponent<Text>();
		txt.text = "x " + GameData.instance.GetBeginFiveMoves();
        txt = gameObject.transform.Find("Content").Find("MagicCookie").Find("Count").GetComponent<Text>();
		txt.text = "x " + GameData.instance.GetBeginRainbow();
        txt = gameObject.transform.Find("Content").Find("MagicBomb").Find("Count").GetComponent<Text>();
		txt.text = "x " + GameData.instance.GetBeginBombBreaker();
        txt = gameObject.transform.Find("Content").Find("RerangeProp").Find("Count").GetComponent<Text>();
		txt.text = "x " + GameData.instance.GetRerangeProp();
	}
}
