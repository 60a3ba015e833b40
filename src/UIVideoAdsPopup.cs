/*
 * Popup offering a video. Its handlers open the store unless one named InappGameStore is active,
 * reveal that store's Free Coin entry after logging an analytics event, or ask AdsManager to play
 * the video.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIVideoAdsPopup : MonoBehaviour
{
    public PopupOpener shopPopup;
    void Start()
    {
        gameObject.name = "VideoAdsPopup";
    }
    public void showStore(){
        if (!GameObject.Find("InappGameStore")){
            shopPopup.OpenPopup();
        }
    }
    public void showStoreVideoAds(){
        Umeng.Analytics.Event("shop_watch_video_ads_popup_close");
        if (GameObject.Find("InappGameStore")){
            GameObject.Find("InappGameStore").transform.Find("Free Coin").gameObject.SetActive(true);
        }
    }
    void onUserWantToWatchAdsVideo(){
        AdsManager.AdsOnWatchVideoInPopup();
    }
}
