/*
 * Runs the daily lucky wheel: the first spin of each calendar day is free and later spins cost 20
 * coins. SpinWheel picks the prize up front from a random angle, stores it in
 * GameData.wheelRewardType and starts the spin. Update turns the Content transform each frame at a
 * decaying speed until GetSpeed reports a stop and calls Reward, which opens the popup that grants
 * the prize. The WheelDate key is shared with UIWheelIcon, and a daily video offer can clear it to
 * give back a free spin.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIWheelPopup : MonoBehaviour
{
    public PopupOpener rewardPopup;
    public PopupOpener shopPopup;
    public PopupOpener freeAgainPopup;

    /// <summary>
    /// Holds the date of the last free-again offer, so the offer is made at most once per day.
    /// </summary>
    public static string KEY_WTACH_VIDEO_FOR_FREE_WHEEL = "key-watch-video-for-gree-wheel";

    /// <summary>
    /// Half of each value is added to the start speed for its sector. ANGEL_COIN has no
    /// initializer, so it stays 0.
    /// </summary>
    private int ANGEL_COIN;
    private int ANGEL_HEART = 36;
    private int ANGEL_SINGLE_BREAKER = 270;
    private int ANGEL_MAGIC_BOMB = 144;
    private int ANGEL_COIN2 = 180;
    private int ANGEL_RAINBOW_BREAKER = 216;
    private int ANGEL_ROW_BREAKER = 90;
    private int ANGEL_COLUMN_BREAKER = 324;
    private bool isFree;
    private Transform pointerTransform;
    /// <summary>
    /// True while the wheel is still. SpinWheel does nothing until the previous spin has stopped.
    /// </summary>
    private bool isPause = true;
    private float speed;
    private float tempSpeed;
    private int deltaAngel;
    private string todayString;
    private const string KEY_DATE = "WheelDate";

    void Start()
    {
        todayString = DateTime.Now.ToString("yyyy-MM-dd");
        string lastDateString = PlayerPrefs.GetString(KEY_DATE, string.Empty);
        if (todayString.Equals(lastDateString))
        {
            isFree = false;
            gameObject.transform.Find("SpinButton").Find("Cost").gameObject.SetActive(true);
        }
        else
        {
            isFree = true;
            gameObject.transform.Find("SpinButton").Find("Free").gameObject.SetActive(true);
        }
        pointerTransform = this.transform.Find("Content");
    }

    void Update()
    {
        if (!isPause)
        {
            // Rotates clockwise, around negative z, by tempSpeed degrees each frame. The step is
            // not scaled by frame time, so a spin lasts a fixed number of frames.
            pointerTransform.Rotate(new Vector3(0, 0, -1) * GetSpeed());
        }
    }

    public void SpinWheel()
    {
        if (isPause)
        {
            if (isFree)
            {
                isFree = false;
                // Saving today's date here ends the free spin for the day, both in this popup and
                // on the map icon.
                PlayerPrefs.SetString(KEY_DATE, todayString);
                gameObject.transform.Find("SpinButton").Find("Free").gameObject.SetActive(false);
                gameObject.transform.Find("SpinButton").Find("Cost").gameObject.SetActive(true);

                // Hides the map icon's badge if it is active; GameObject.Find does not return
                // inactive objects.
                GameObject go = GameObject.Find("FreeImage");
                if (go != null)
                {
                    go.gameObject.SetActive(false);
                }
            }
            else
            {
                // For a paid spin, the shop opens and no spin starts when the player has fewer
                // than 20 coins.
                int price = 20;
                int playerCoin = GameData.instance.GetPlayerCoin();
                if (playerCoin < price)
                {
                    shopPopup.OpenPopup();
                    return;
                }
                else
                {
                    GameData.instance.SavePlayerCoin( GameData.instance.GetPlayerCoin() - price);
                    GameObject.Find("MapScene").GetComponent<MapScene>().UpdateCoinAmountLabel();
                }
            }
            // Random.Range with ints excludes 360, so angel is 0..359. The eight sectors cover
            // this range exactly: 18 degrees each for the two 100-coin sectors and 54 for the
            // other six, so 100 coins come up 36 times in 360. Example: 200 falls in 189..242,
            // which gives the rainbow reward and a deltaAngel of 108.
            int angel = UnityEngine.Random.Range(0, 360);
            deltaAngel = ANGEL_COIN;
            if (angel >= 351 || angel < 9)
            {
                deltaAngel = 0;
                GameData.instance.wheelRewardType = Configure.WHEEL_REWARD_100_COINS;
                Debug.Log("is coin");
            }
            if (angel >= 9 && angel < 63)
            {
                deltaAngel = ANGEL_HEART/2;
                GameData.instance.wheelRewardType = Configure.WHEEL_REWARD_HEART;
            }

            if (angel >= 63 && angel < 117)
            {
                deltaAngel = ANGEL_SINGLE_BREAKER/2;
                GameData.instance.wheelRewardType = Configure.WHEEL_REWARD_SINGLE_BREAKER;
            }

            if (angel >= 117 && angel < 171)
            {
                deltaAngel = ANGEL_MAGIC_BOMB/2;
                GameData.instance.wheelRewardType = Configure.WHEEL_REWARD_MAGIC_BOMB;
            }

            if (angel >= 171 && angel < 189)
            {
                deltaAngel = ANGEL_COIN2/2;
                GameData.instance.wheelRewardType = Configure.WHEEL_REWARD_100_COINS;
            }

            if (angel >= 189 && angel < 243)
            {
                deltaAngel = ANGEL_RAINBOW_BREAKER/2;
                GameData.instance.wheelRewardType = Configure.WHEEL_REWARD_RAINBOW;
            }

            if (angel >= 243 && angel < 297)
            {
                deltaAngel = ANGEL_ROW_BREAKER/2;
                GameData.instance.wheelRewardType = Configure.WHEEL_REWARD_ROW_BREAKER;
            }

            if (angel >= 297 && angel < 351)
            {
                deltaAngel = ANGEL_COLUMN_BREAKER/2;
                GameData.instance.wheelRewardType = Configure.WHEEL_REWARD_COLUMN_BREAKER;
            }
            // Resets the wheel and sets the start speed to 360 + deltaAngel degrees per frame, so
            // the chosen sector changes how far the wheel turns.
            pointerTransform.rotation = Quaternion.identity;
            speed = 360 + deltaAngel;
            tempSpeed = speed;
            isPause = false;
        }
    }

    /// <summary>
    /// Each call lowers tempSpeed by one 45th of speed, so it reaches about 0 after 45 frames. The
    /// next call finds it not positive, clamps it to 0, pauses and calls Reward once. Example: a
    /// speed of 468 drops by 10.4 per frame.
    /// </summary>
    float GetSpeed()
    {
        if (tempSpeed > 0)
        {
            tempSpeed = tempSpeed - speed/45;
        }
        else
        {
            tempSpeed = 0;
            isPause = true;
            Reward();
        }
        return tempSpeed;
    }

    /// <summary>
    /// Offers the free-again popup only when a rewarded video is loaded and the offer has not been
    /// made today. The date is saved before the popup opens, so declining still uses up today's
    /// offer.
    /// </summary>
    public void popupWatchVideoForFreeWheel(){
        if (AdsManager.instance.hasRewadVideoLoaded(Configure.instance.GetMoPubRewardedVideoAd())){
            string dayString = DateTime.Now.ToString("yyyy-MM-dd");
            string lastDayString = PlayerPrefs.GetString(KEY_WTACH_VIDEO_FOR_FREE_WHEEL, string.Empty);
            if (!dayString.Equals(lastDayString)){
                PlayerPrefs.SetString(KEY_WTACH_VIDEO_FOR_FREE_WHEEL, dayString);
                freeAgainPopup.OpenPopup();
            }
        }
    }

    /// <summary>
    /// Clearing WheelDate makes the stored date differ from today, so both this popup and
    /// UIWheelIcon treat the next spin as free.
    /// </summary>
    public void freeAgainBecauseOfVideo(){
        PlayerPrefs.SetString(KEY_DATE, string.Empty);
        isFree = true;
        gameObject.transform.Find("SpinButton").Find("Cost").gameObject.SetActive(false);
        gameObject.transform.Find("SpinButton").Find("Free").gameObject.SetActive(true);
    }

    /// <summary>
    /// Logs where the spin came from, resets wheelSource, counts the spin toward festival tasks and
    /// refreshes the festival popup if it is open. The prize itself is applied by the reward popup
    /// from wheelRewardType.
    /// </summary>
    void Reward()
    {
        if(UIWheelIcon.wheelSource == WHEEL_SOURCE.FESTIVAL_PACKAGE){
            Umeng.Analytics.Event(Configure.umengFestivalWheel);
        }else if (UIWheelIcon.wheelSource == WHEEL_SOURCE.MAP){
            Umeng.Analytics.Event("map_wheel");
        }
        UIWheelIcon.wheelSource = WHEEL_SOURCE.NONE;
        FestivalTaskHelper.instance.SaveDailyPlayWheelTimes();
        GameObject go = GameObject.Find("FestivalTaskPopup(Clone)");
        if (go != null){
            go.gameObject.GetComponent<UIFestivalTaskPopup>().SetUI();
        }

        AudioManager.instance.CoinAddAudio();
        rewardPopup.OpenPopup();
    }
}
