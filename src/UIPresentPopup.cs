/*
 * Sells a fixed offer through PaymentManager and grants its contents when the store calls back.
 * buy opens a waiting popup and starts the purchase, naming this object and the Android callback
 * methods as the receiver. The success callbacks close that waiting popup, call reward, play the
 * coin sound, mark the present as bought, hide the PresentIcon, refresh the map coin label and
 * close this popup; the failure callbacks only close the waiting popup and log.
 */
using UnityEngine;

public class UIPresentPopup : MonoBehaviour
{
    public PopupOpener waitingPopup;
    /// <summary>
    /// Product id sent to the store; static, so it is shared by every instance.
    /// </summary>
    public static string ANDROID_MAP_PACKAGE = "specialoffer";

    string GetProductIdIOS() {
        return ANDROID_MAP_PACKAGE;
    }

    // Use this for initialization
    void Start()
    {
        // The store reply is addressed by gameObject.name, so the name is fixed here before buy
        // passes it; the callback methods must stay public under the names given in buy.
        gameObject.name = "MapPackagePopup";
    }


    public void buy() {
        waitingPopup.OpenPopup();

        string productId = ANDROID_MAP_PACKAGE;
        // The price travels to PaymentManager as a string, not a number.
        string price = "1.99";

        PaymentManager.AndroidPurchase(gameObject.name, productId, price, "AndroidPackagePaySuccess", "AndroidPackagePayFailure");
    }

    public void iOSPackagePaySuccess(string sku) {
        // The waiting popup is found by its instantiated clone name, so it must still be active in
        // the scene when the callback arrives.
        GameObject.Find("PurchaseWaitingPopup(Clone)").GetComponent<Popup>().Close();
        Debug.Log("ios 1st package success");
        reward();

        //coin fly animation audio
        AudioManager.instance.CoinAddAudio();

        // Stores the flag that keeps the present icon hidden on later scene loads; the next line
        // hides the icon already on screen.
        UIPresentIcon.setHasBuyPresent();
        GameObject.Find("PresentIcon").SetActive(false);

        // Coins were just saved by reward, so the map label is refreshed after it.
        GameObject.Find("MapScene").GetComponent<MapScene>().UpdateCoinAmountLabel();

        gameObject.GetComponent<Popup>().Close();
    }

    public void iOSPackagePayFailure(string msg) {
        GameObject.Find("PurchaseWaitingPopup(Clone)").GetComponent<Popup>().Close();
        Debug.Log("ios 1st package fail" + msg);
    }

    public void AndroidPackagePaySuccess(string sku) {
        GameObject.Find("PurchaseWaitingPopup(Clone)").GetComponent<Popup>().Close();
        Debug.Log("AndroidPackagePaySuccess");
        reward();

        //coin fly animation audio
        AudioManager.instance.CoinAddAudio();

        UIPresentIcon.setHasBuyPresent();
        GameObject.Find("PresentIcon").SetActive(false);

        GameObject.Find("MapScene").GetComponent<MapScene>().UpdateCoinAmountLabel();

        gameObject.GetComponent<Popup>().Close();
    }

    public void AndroidPackagePayFailure(string msg) {
        // Failure grants nothing and leaves this popup open so the player can try again.
        GameObject.Find("PurchaseWaitingPopup(Clone)").GetComponent<Popup>().Close();
        Debug.Log("AndroidPackagePayFailure" + msg);
    }

    private void reward() {
        // Adds 50 coins and 2 each of row, single and column breakers, each by reading the stored
        // value and saving the sum, e.g. 120 coins become 170.
        int coin = GameData.instance.GetPlayerCoin() + 50;
        GameData.instance.SavePlayerCoin(coin);

        int rowBreaker = GameData.instance.GetRowBreaker() + 2;
        GameData.instance.SaveRowBreaker(rowBreaker);
        int singleBreaker = GameData.instance.GetSingleBreaker() + 2;
        GameData.instance.SaveSingleBreaker(singleBreaker);
        int columnBreaker = GameData.instance.GetColumnBreaker() + 2;
        GameData.instance.SaveColumnBreaker(columnBreaker);

        FestivalTaskHelper.instance.SaveDailyPurchased();

        // Refreshes the festival task popup only when one is open, so it shows the daily purchase
        // that SaveDailyPurchased just stored.
        GameObject festivalTaskPopUp = GameObject.Find("FestivalTaskPopup(Clone)");
        if (festivalTaskPopUp != null) {
            festivalTaskPopUp.GetComponent<UIFestivalTaskPopup>().SetUI();
        }

        // The analytics event depends on which entry point opened the shop; any other source logs
        // no event.
        if (UIBottomBar.source == SHOP_PACKAGE_SOURCE.FESTIVAL_SPECIAL) {
            Umeng.Analytics.Event(Configure.umengFestivalPurchasePackage1st);
        } else if (UIBottomBar.source == SHOP_PACKAGE_SOURCE.MAP_SPECIAL) {
            Umeng.Analytics.Event("map_purchase_package_1st");
        }

        // Resets the source so a later purchase is not counted under this entry point.
        UIBottomBar.source = SHOP_PACKAGE_SOURCE.NONE;
    }

    void googleIabBilling(string sku, string price) {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

        jo.Call("purchase", new[] {sku, price, gameObject.name, "packagePaySuccess", "packagePayFailure"});
    }
}
