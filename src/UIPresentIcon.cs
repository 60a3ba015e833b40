/*
 * Shows or hides the present icon from a PlayerPrefs flag: the icon hides itself in Start once
 * setHasBuyPresent has stored 1, and tapping it opens presentPopup.
 */
using UnityEngine;

public class UIPresentIcon : MonoBehaviour
{
    public PopupOpener presentPopup;

    private const string IS_SHOW_ICON_KEY = "isNeedShowPresentIcon";

    // Use this for initialization
    void Start()
    {
        if (!isNeedShowPresentIcon()) {
            gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void showPresentPopup() {
        presentPopup.OpenPopup();
    }

    public static bool isNeedShowPresentIcon() {
        // A missing key reads as 0, so the icon shows until setHasBuyPresent runs; any nonzero
        // value hides it.
        int isNeedShowPresentIcon = PlayerPrefs.GetInt(IS_SHOW_ICON_KEY, 0);
        if (isNeedShowPresentIcon == 0) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Static so purchase code can call it without an icon instance; it only takes effect at the
    /// next Start, so an icon already on screen must be hidden separately.
    /// </summary>
    public static void setHasBuyPresent() {
        PlayerPrefs.SetInt(IS_SHOW_ICON_KEY, 1);
    }
}
