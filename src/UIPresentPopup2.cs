/*
 * Sells a second fixed offer the same way as the first present offer: buy opens a waiting popup
 * and calls PaymentManager with this object's name and the callback method names. Success closes
 * the waiting popup, grants reward, plays the coin sound, refreshes the map coin label and closes
 * this popup; failure only closes the waiting popup and logs. Unlike the first offer it does not
 * rename its object and does not touch the present icon flag.
 */
using UnityEngine;

public class UIPresentPopup2 : MonoBehaviour
{
    public PopupOpener waitingPopup;
    public static string ANDROID_MAP_PACKAGE = "offer50off";

    string GetProductIdIOS() {
        return ANDROID_MAP_PACKAGE;
    }

    // Use this for initialization
    void Start()
    {
    }

    public void buy() {
        waitingPopup.OpenPopup();

        string productId = ANDROID_MAP_PACKAGE;
        string price = "2.99";
        // gameObject.name is whatever the object is called at that moment, since Start does not
        // set it; the store reply is addressed to that name.
        PaymentManager.AndroidPurchase(gameObject.name, productId, price, "AndroidPackagePaySuccess", "AndroidPackagePayFailure");
    }

    public void iOSPackagePaySuccess(string sku) {
        // The waiting popup must be active under its clone name, or Find returns nothing to close.
        GameObject.Find("PurchaseWaitingPopup(Clone)").GetComponent<Popup>().Close();
        Debug.Log("ios 50% package success");
        reward();

        //coin fly animation audio
        AudioManager.instance.CoinAddAudio();

        GameObject.Find("MapScene").GetComponent<MapScene>().UpdateCoinAmountLabel();

        gameObject.GetComponent<Popup>().Close();
    }

    public void iOSPackagePayFailure(string msg) {
        GameObject.Find("PurchaseWaitingPopup(Clone)").GetComponent<Popup>().Close();
        Debug.Log("ios 50% package fail" + msg);
    }

    public void AndroidPackagePaySuccess() {
        GameObject.Find("PurchaseWaitingPopup(Clone)").GetComponent<Popup>().Close();
        reward();

        //coin fly animation audio
        AudioManager.instance.CoinAddAudio();

        GameObject.Find("MapScene").GetComponent<MapScene>().UpdateCoinAmountLabel();

        // Closing comes last, after coins are saved and the label refreshed.
        gameObject.GetComponent<Popup>().Close();
    }

    public void AndroidPackagePayFailure(string msg) {
        GameObject.Find("PurchaseWaitingPopup(Clone)").GetComponent<Popup>().Close();
        Debug.Log("AndroidPackagePayFailure " + msg);
    }

    private void reward() {
        // Adds 60 coins and 2 each of row, oven and rainbow breakers, e.g. 40 coins become 100.
        int coin = GameData.instance.GetPlayerCoin() + 60;
        GameData.instance.SavePlayerCoin(coin);

        int rowBreaker = GameData.instance.GetRowBreaker() + 2;
        GameData.instance.SaveRowBreaker(rowBreaker);
        int ovenBreaker = GameData.instance.GetOvenBreaker() + 2;
        GameData.instance.SaveOvenBreaker(ovenBreaker);
        int rainbowBreaker = GameData.instance.GetRainbowBreaker() + 2;
        GameData.instance.SaveRainbowBreaker(rainbowBreaker);

        FestivalTaskHelper.instance.SaveDailyPurchased();

        // Only an open festival task popup is refreshed to show the daily purchase.
        GameObject festivalTaskPopUp = GameObject.Find("FestivalTaskPopup(Clone)");
        if (festivalTaskPopUp != null) {
            festivalTaskPopUp.GetComponent<UIFestivalTaskPopup>().SetUI();
        }

        // Only the festival and map 50-off sources log an event.
        if (UIBottomBar.source == SHOP_PACKAGE_SOURCE.FESTIVAL_50_OFF) {
            Umeng.Analytics.Event(Configure.umengFestivalPurchasePackage50Off);
        } else if (UIBottomBar.source == SHOP_PACKAGE_SOURCE.MAP_50_OFF) {
            Umeng.Analytics.Event("map_purchase_package_50_off");
        }

        // Cleared so the next purchase is attributed afresh.
        UIBottomBar.source = SHOP_PACKAGE_SOURCE.NONE;
    }
}
