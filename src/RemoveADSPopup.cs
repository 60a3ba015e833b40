/*
 * Sells the remove-ads item: buy shows a waiting popup and starts an Android purchase of "noads",
 * passing this object's name and the names of its two callbacks. On success ads are turned off and
 * the popups close; on failure only the waiting popup closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class RemoveADSPopup : MonoBehaviour
{
    public static string ANDROID_REMOVE_ADS = "noads";
    public PopupOpener waitingPopup;

    // Use this for initialization
    void Start()
    {

    }

    public void buy()
    {
        waitingPopup.OpenPopup();
        Umeng.Analytics.Event("no_ads_purchase_click");
        PaymentManager.AndroidPurchase(this.name, ANDROID_REMOVE_ADS, "0.99", "AndroidPaySuccess", "AndroidPayFailure");
    }

    public void AndroidPaySuccess(string sku)
    {
        // The waiting popup is found by its clone name, so it must still be open when this
        // callback runs.
        GameObject.Find("PurchaseWaitingPopup(Clone)").GetComponent<Popup>().Close();
        Umeng.Analytics.Event("no_ads_purchase_success");
        // Ads are turned off in two places: in PlayerPrefs so the choice lasts across launches,
        // and on the live Configure instance for the current session.
        PlayerPrefs.SetString(Configure.stringIsShowAds, "false");
        Configure.instance.isShowAds = false;
        GameObject.Find("RemoveAdsIcon").SetActive(false);
        this.gameObject.GetComponent<Popup>().Close();

    }

    public void AndroidPayFailure(string msg)
    {
        GameObject.Find("PurchaseWaitingPopup(Clone)").GetComponent<Popup>().Close();
        Debug.Log("package fail" + msg);
    }

}
