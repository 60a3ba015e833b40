/*
 * Slides a settings panel between an open and a closed local y position with iTween, and records
 * the intended state in status so a toggle such as UIMapSettings can decide which way to move it.
 * status changes as soon as a move starts, not when it finishes, so a second click during a move
 * reverses direction. Finishing the open move triggers an ad call through onOpenCompleted; the
 * close move has no completion callback.
 */
using System.Collections;
using UnityEngine;

public class UIMapSettingPopup : MonoBehaviour
{
    public enum STATUS {
        OPEN,
        CLOSED,
    }


    public GameObject SettingButton;
    /// <summary>
    /// Starts CLOSED, so the first toggle opens the panel.
    /// </summary>
    public UIMapSettingPopup.STATUS status = UIMapSettingPopup.STATUS.CLOSED;



    // Use this for initialization
    void Start()
    {
        // Places the panel 250 units below the settings button in local space, e.g. a button at y
        // 100 puts the panel at y -150; the open and close moves later go to fixed y values
        // instead.
        gameObject.transform.localPosition = SettingButton.transform.localPosition + new Vector3(0, -250f, 0);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OpenSettings()
    {
        // Set before the tween starts, so a toggle reads the target state even while the panel is
        // still moving.
        status = UIMapSettingPopup.STATUS.OPEN;

        Hashtable moveSettings = new Hashtable();
        moveSettings.Add("y", -320f);
        moveSettings.Add("time", 0.7f);
        moveSettings.Add("isLocal", true);
        moveSettings.Add("easetype", iTween.EaseType.easeOutQuart);
        moveSettings.Add("onstarttarget", gameObject);
        moveSettings.Add("onupdatetarget", gameObject);
        moveSettings.Add("oncompletetarget", gameObject);
        // iTween calls this method by name on oncompletetarget, so renaming onOpenCompleted means
        // it is no longer called.
        moveSettings.Add("oncomplete", "onOpenCompleted");

        iTween.MoveTo(gameObject, moveSettings);
    }

    public void onOpenCompleted() {
        AdsManager.AdsOnSettingsMap();
    }

    public void CloseSettings()
    {
        status = UIMapSettingPopup.STATUS.CLOSED;

        Hashtable moveSettings = new Hashtable();
        // Same duration and easing as the open move, but with no completion callback.
        moveSettings.Add("y", -950f);
        moveSettings.Add("time", 0.7f);
        moveSettings.Add("isLocal", true);
        moveSettings.Add("easetype", iTween.EaseType.easeOutQuart);
        moveSettings.Add("onstarttarget", gameObject);
        moveSettings.Add("onupdatetarget", gameObject);
        iTween.MoveTo(gameObject, moveSettings);
        print("close");
    }

    public void ShowFeedback() {
		AudioManager.instance.ButtonClickAudio();

		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

		// Calls openFeedback on the current Android activity with three string arguments; this
		// only works on an Android player whose activity has that method.
		jo.Call("openFeedback", new[] {"feedback-sender@mail.example", "<FEEDBACK_MAIL_PASSWORD>", "support@mail.example"});
	}
}
