/*
 * Drives a shop popup on the map. On Start it relabels the booster texts to match the active game
 * package, moves the top bar to the top edge and shows the Free Coin entry only when a rewarded
 * video is loaded. A private helper keeps a per-day counter in PlayerPrefs that returns true for
 * the first three calls of each calendar day. The click handler just forwards to AudioManager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIShopPopupMap : MonoBehaviour
{
    public Image topBar;
    public PopupOpener videoAdsPopup;
    GameObject ItemA1;
    GameObject ItemA2;

    public Text singleBreakerText;
    public Text columnBreakerText;
    public Text rowBreakerText;
    public Text rainbowBreakerText;
    public Text switherText;
    public Text plus5Text;
    public Text magicBombText;

    public Text bomnBreaker;

    void Start()
    {
        SetContent();
        // The value is the height-to-width ratio scaled by 720. For a 1080x1920 portrait screen
        // that is 1.777 × 720 ≈ 1280, so the bar sits at y = 640, half that height above the
        // parent's origin.
        float dy = ((float)Screen.height / Screen.width) * 720;
        topBar.GetComponent<RectTransform>().localPosition = new Vector3(0, dy / 2, 0);
        // This script checks only once here. If a video finishes loading while the popup is open,
        // the Free Coin entry is not updated by this script.
        if (AdsManager.instance.hasRewadVideoLoaded(Configure.instance.GetMoPubRewardedVideoAd())){
            gameObject.transform.Find("Free Coin").gameObject.SetActive(true);
        }else{
            gameObject.transform.Find("Free Coin").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Counts calls per calendar day under the keys "day" and "count". The first call of a new day
    /// stores the date, resets the count to 1 and returns true. Later calls the same day increment
    /// the count: counts 2 and 3 return true, and the fourth call on returns false. Local dates are
    /// compared, so the count restarts at local midnight.
    /// </summary>
    private bool shouldPopupVideoReward(){
        string dayKey = "day";
        string countKey = "count";
        string dayString = DateTime.Now.ToString("yyyy-MM-dd");
        string lastDayString = PlayerPrefs.GetString(dayKey, string.Empty);
        int count = PlayerPrefs.GetInt(countKey, 0);
        if (dayString.Equals(lastDayString)){
            count ++;
            PlayerPrefs.SetInt(countKey, count);
            if (count > 3){
                return false;
            }else{
                return true;
            }
        }else{
            PlayerPrefs.SetString(dayKey, dayString);
            PlayerPrefs.SetInt(countKey, 1);
            return true;
        }
    }
    public void ButtonClickAudio(){
        AudioManager.instance.ButtonClickAudio();
    }

    /// <summary>
    /// Package flavors are checked in order and the first match wins. If none matches, the texts
    /// keep the values set on the components in the scene. "Plus 5 Moves" is the same in every
    /// flavor.
    /// </summary>
    private void SetContent(){
        if (Configure.instance.isCookieLikePackage()) {
            singleBreakerText.text = "Lollipop";
            columnBreakerText.text = "Pastry Bag";
            rowBreakerText.text = "Rolling Pin";
            rainbowBreakerText.text = "Magic Star";
            switherText.text = "Glove";
            plus5Text.text = "Plus 5 Moves";
            magicBombText.text = "Magic Cookie";
            bomnBreaker.text = "MagicBomb";
        }
        else if (Configure.instance.isKitchenLikePackage())
        {
            singleBreakerText.text = "Newspaper";
            columnBreakerText.text = "Pepper Can";
            rowBreakerText.text = "Brush";
            rainbowBreakerText.text = "Magic Bell";
            switherText.text = "Shovel";
            plus5Text.text = "Plus 5 Moves";
            magicBombText.text = "Super Grape";
            bomnBreaker.text = "MagicBomb";
        }
        else if (Configure.instance.isSushiLikePakcage()){
            singleBreakerText.text = "Hammer";
            columnBreakerText.text = "Wasabi";
            rowBreakerText.text = "Sushi Roll";
            rainbowBreakerText.text = "Gunkan-maki";
            switherText.text = "Finger";
            plus5Text.text = "Plus 5 Moves";
            magicBombText.text = "Takoyaki";
            bomnBreaker.text = "Rice ball";
        }
        else if(Configure.instance.isHappyBombLickPackage()){
            singleBreakerText.text = "Hammer";
            columnBreakerText.text = "Rocket";
            rowBreakerText.text = "Wand";
            rainbowBreakerText.text = "Potion";
            switherText.text = "Reshuffle";
            plus5Text.text = "Plus 5 Moves";
            magicBombText.text = "Magic Lion";
            bomnBreaker.text = "Duckling";
        }
        else if(Configure.instance.isToyLickPackage()){
            singleBreakerText.text = "Hammer";
            columnBreakerText.text = "Rocket";
            rowBreakerText.text = "Trucks";
            rainbowBreakerText.text = "Magic Cube";
            switherText.text = "Claw";
            plus5Text.text = "Plus 5 Moves";
            magicBombText.text = "Magic Block";
            bomnBreaker.text = "MagicBomb";
        }
    }
}
