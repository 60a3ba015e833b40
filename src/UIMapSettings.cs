using UnityEngine;

/// <summary>
/// Toggles the map settings popup on a button click: it plays the click sound, then opens the popup
/// if its status is CLOSED and closes it if OPEN.
/// </summary>
public class UIMapSettings : MonoBehaviour
{
    public GameObject SettingsObj;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SettingsClick()
    {
        AudioManager.instance.ButtonClickAudio();

        // With no SettingsObj assigned the click only plays the sound; a SettingsObj without
        // UIMapSettingPopup would fail when status is read.
        if (SettingsObj != null)
        {
            UIMapSettingPopup popup = SettingsObj.GetComponent<UIMapSettingPopup>();
            UIMapSettingPopup.STATUS status = popup.status;

            switch (status)
            {
                case UIMapSettingPopup.STATUS.OPEN:
                    popup.CloseSettings();
                    break;

                case UIMapSettingPopup.STATUS.CLOSED:
                    popup.OpenSettings();
                    break;


            }
        }
    }
}
