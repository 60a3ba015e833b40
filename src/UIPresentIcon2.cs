using UnityEngine;

public class UIPresentIcon2 : MonoBehaviour
{
    public PopupOpener presentPopup;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void showPresentPopup() {
        presentPopup.OpenPopup();
    }
}
