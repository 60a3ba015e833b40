/*
 * Chooses ad placement ids by game edition, drives a native Android ad class through JNI static
 * calls, and turns its callbacks into in-game rewards. A single persistent instance is set up in
 * Awake, and init then preloads every placement. ShowIntersitialAd and ShowVideoAd both go through
 * ShowView, which shows at once or loads first. ShowVideoAd stores a reward type; when the native
 * side logs an impression, OnLoggingImpression pays the reward chosen by that stored type, clears
 * the shared AdsManager click flags and preloads the next video. Load outcomes reach only the one
 * handler kept in OnADLoadEvent, which each LoadAd call replaces.
 */
using UnityEngine;
using System;

public class AdController : MonoBehaviour
{

    /// <summary>
    /// Placement ids for each edition; the four getters below pick between the two sets.
    /// </summary>
    public static string CANDYBOMB_INTERSITIAL_ID = "YOUR_CANDYBOMB_INTERSTITIAL_PLACEMENT_ID";
    public static string CANDYBOMB_INTERSITIAL_SETTING_MENU_ID = "YOUR_CANDYBOMB_INTERSTITIAL_SETTING_MENU_PLACEMENT_ID";
    public static string CANDYBOMB_INTERSITIAL_GAME_FINISH_ID = "YOUR_CANDYBOMB_INTERSTITIAL_GAME_FINISH_PLACEMENT_ID";
    public static string CANDYBOMB_VIDEO_ID = "YOUR_CANDYBOMB_VIDEO_PLACEMENT_ID";

    public static string CARBONCRUSH_INTERSITIAL_ID = "YOUR_CARBONCRUSH_INTERSTITIAL_PLACEMENT_ID";
    public static string CARBONCRUSH_INTERSITIAL_SETTING_MENU_ID = "YOUR_CARBONCRUSH_INTERSTITIAL_PLACEMENT_ID";
    public static string CARBONCRUSH_INTERSITIAL_GAME_FINISH_ID = "YOUR_CARBONCRUSH_INTERSTITIAL_GAME_FINISH_PLACEMENT_ID";
    public static string CARBONCRUSH_VIDEO_ID = "YOUR_CARBONCRUSH_VIDEO_PLACEMENT_ID";

    /// <summary>
    /// Returns the carbon-crush id only when Configure.instance.isCarbonCrush is true.
    /// isSugarSmash, or neither flag, keeps the candy-bomb id, and isCarbonCrush wins if both flags
    /// are set. The three getters below follow the same rule.
    /// </summary>
    public static string GetIntersitialId()
    {
        string res = CANDYBOMB_INTERSITIAL_ID;

        if (Configure.instance.isCarbonCrush)
        {
            res = CARBONCRUSH_INTERSITIAL_ID;
        }
        else if (Configure.instance.isSugarSmash)
        {
            res = CANDYBOMB_INTERSITIAL_ID;
        }
        return res;
    }

    public static string GetIntersitialSettingMenuId()
    {
        string res = CANDYBOMB_INTERSITIAL_SETTING_MENU_ID;

        if (Configure.instance.isCarbonCrush)
        {
            res = CARBONCRUSH_INTERSITIAL_SETTING_MENU_ID;
        }
        else if (Configure.instance.isSugarSmash)
        {
            res = CANDYBOMB_INTERSITIAL_SETTING_MENU_ID;
        }
        return res;
    }

    public static string GetIntersitialGameFinishId()
    {
        string res = CANDYBOMB_INTERSITIAL_GAME_FINISH_ID;

        if (Configure.instance.isCarbonCrush)
        {
            res = CARBONCRUSH_INTERSITIAL_GAME_FINISH_ID;
        }
        else if (Configure.instance.isSugarSmash)
        {
            res = CANDYBOMB_INTERSITIAL_GAME_FINISH_ID;
        }
        return res;
    }

    public static string GetVideoId()
    {
        string res = CANDYBOMB_VIDEO_ID;

        if (Configure.instance.isCarbonCrush)
        {
            res = CARBONCRUSH_VIDEO_ID;
        }
        else if (Configure.instance.isSugarSmash)
        {
            res = CANDYBOMB_VIDEO_ID;
        }
        return res;
    }

    /// <summary>
    /// Holds the first instance that ran Awake; it is null before any AdController has awoken.
    /// </summary>
    public static AdController Instance { get { return instance; } }

    /// <summary>
    /// Ad kinds passed as the type argument of the native showAd call.
    /// </summary>
    public const int INTERSITITAL = 1;
    public const int NATIVE = 2;
    public const int BANNER = 3;
    public const int VIDEO = 4;

    #region video ads type

    /// <summary>
    /// Reward kinds for ShowVideoAd; the value stored in VideoAdsType picks the branch of
    /// RewardVideoCallback that pays out.
    /// </summary>
    private const int VIDEO_ADS_TYPE_IN_STORE = 0;
    private const int VIDEO_ADS_TYPE_IN_POPUP = 1;
    private const int VIDEO_ADS_TYPE_IN_GETTING_HEART = 2;
    private const int VIDEO_ADS_TYPE_WATCH_VIDEO_IN_GAME = 3;
    private const int VIDEO_ADS_TYPE_WATCH_VIDEO_FOR_FREE_WHEEL = 4;
    private const int VIDEO_ADS_TYPE_WATCH_VIDEO_FOR_5_MOVES = 5;
    private const int VIDEO_ADS_TYPE_WATCH_VIDEO_IN_FESTIVAL_TASK = 6;
    private const int VIDEO_ADS_TYPE_WATCH_VIDEO_IN_LEVEL_POP_UP = 7;
    private const int VIDEO_ADS_TYPE_WATCH_VIDEO_IN_LEVEL_FINISH = 8;
    private const int VIDEO_ADS_TYPE_WATCH_VIDEO_IN_CHALLENGE_FAILED = 9;
    private const int VIDEO_ADS_TYPE_WATCH_VIDEO_IN_LOSE_POPUP = 10;
    #endregion

    #region watch video

    /// <summary>
    /// Set by ShowVideoAd and read when the impression arrives. It starts at -1, no reward, and is
    /// set back to -1 once the reward is paid.
    /// </summary>
    private int VideoAdsType = -1;

    #endregion

    private static AdController instance;
    /// <summary>
    /// Both stay null off Android, and every native call checks them first. So on other platforms
    /// loads, shows and hides do nothing, and IsAdPlayable returns false.
    /// </summary>
    private AndroidJavaObject batActivity;
    private AndroidJavaClass adController;

    public delegate void ADEventDelegate(bool state);
    /// <summary>
    /// Holds one handler only: LoadAd assigns rather than adds. OnAdLoaded and OnError therefore
    /// report to whichever caller loaded last, whatever placement the native side names.
    /// </summary>
    public event ADEventDelegate OnADLoadEvent;
    /// <summary>
    /// Set when an impression is logged and cleared when a rewarded video closes.
    /// </summary>
    bool needReward;

    void Awake()
    {
        // Keeps the first instance and marks its object to survive scene loads, so the rewards
        // below can run whatever scene is open.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
        // Gives the object a fixed runtime name, which lookups of a GameObject by name depend on.
        name = "AppUtils";
        if (Application.platform.Equals(RuntimePlatform.Android))
        {
            // UnityPlayer.currentActivity is the running Android activity. ShowToast calls methods
            // on it, while ad calls go to static methods of the native AdController class.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            batActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            adController = new AndroidJavaClass("com.melvelin.AdController");
        }
    }

    /// <summary>
    /// Preloads the three interstitial placements and the video placement for the current edition.
    /// Each LoadAd replaces the stored handler, so load results arriving after all four calls reach
    /// only the video handler.
    /// </summary>
    public void init()
    {
        LoadAd(GetIntersitialId(), (bool state) =>
        {
            if (state)
            {
                print("batmobi INTERSITIAL loaded");
            }
            else
            {
                print("batmobi INTERSITIAL load error");
            }
        });

        LoadAd(GetIntersitialSettingMenuId(), (bool state) =>
        {
            if (state)
            {
                print("batmobi INTERSITIAL loaded");
            }
            else
            {
                print("batmobi INTERSITIAL load error");
            }
        });

        LoadAd(GetIntersitialGameFinishId(), (bool state) =>
        {
            if (state)
            {
                print("batmobi INTERSITIAL loaded");
            }
            else
            {
                print("batmobi INTERSITIAL load error");
            }
        });

        LoadAd(GetVideoId(), (bool state) =>
        {
            if (state)
            {
                print("batmobi VIDEO loaded");
            }
            else
            {
                print("batmobi VIDEO load error");
            }
        });
    }

    /// <summary>
    /// Asks the native side whether the placement has an ad ready; returns false when there is no
    /// native class.
    /// </summary>
    public bool IsAdPlayable(string placementId)
    {
        bool res = false;
        if (adController != null)
        {
            res = adController.CallStatic<bool>("isAdPlayable", placementId);
        }
        return res;
    }

    /// <summary>
    /// Points OnADLoadEvent at adEvent before starting the native load. The handler is stored even
    /// when no native class exists, and in that case it never fires.
    /// </summary>
    public void LoadAd(string placementId, ADEventDelegate adEvent)
    {
        OnADLoadEvent = adEvent;
        if (adController != null)
        {
            adController.CallStatic("loadAd", placementId);
        }
    }

    /// <summary>
    /// Native load-failure callback; it ignores the placement id and gives the current handler
    /// false.
    /// </summary>
    public void OnError(string placementId)
    {
        if (OnADLoadEvent != null)
        {
            OnADLoadEvent(false);
        }
    }

    //========CANDYBOMB DEFAULT METHOD========

    /// <summary> 
    /// 开始记录广告
    /// </summary>
    public void OnLoggingImpression(string placementId)
    {
        // The reward is paid here, when the impression is logged, not when the video closes, and
        // VideoAdsType decides what is paid. The click flags are then reset and the next video is
        // preloaded, so a later ShowVideoAd can play at once.
        needReward = true;
        log("CandyBomb#OnLoggingImpression#id#" + placementId);
        RewardVideoCallback();


        resetClick();

        LoadAd(GetVideoId(), (bool state) =>
        {
            if (state)
            {
                print("batmobi VIDEO loaded");
            }
            else
            {
                print("batmobi VIDEO load error");
            }
        });
    }


    /// <summary>
    /// 视频广告关闭
    /// </summary>
    /// <param name="placementId"></param>
    public void OnRewardedVideoClosed(string placementId)
    {
        // Closing grants nothing; if the impression fired, the reward was already paid there. This
        // clears needReward, preloads the next video and makes the video buttons respond again.
        log("OnRewardedVideoClosed#id#" + placementId);

        if (needReward)
        {
            needReward = false;
        }

        LoadAd(GetVideoId(), (bool state) =>
        {
            if (state)
            {
                print("batmobi VIDEO loaded");
            }
            else
            {
                print("batmobi VIDEO load error");
            }
        });

        resetClick();
    }


    /// <summary>
    /// Clears every AdsManager click flag, whichever button started the video, so all
    /// rewarded-video buttons respond again. Called after both the impression and the close.
    /// </summary>
    public static void resetClick()
    {
        AdsManager.IsAdsOnChallengeFailedClick = false;
        AdsManager.IsAdsOnFestivalTaskClick = false;
        AdsManager.IsAdsOnGettingHeartClick = false;
        AdsManager.IsAdsOnLevelPopupClick = false;
        AdsManager.IsAdsOnLosePopupClick = false;
        AdsManager.IsAdsOnWatchVideoFor5MovesClick = false;
        AdsManager.IsAdsOnWatchVideoForFreeWheelClick = false;
        AdsManager.IsAdsOnWatchVideoInGameClick = false;
        AdsManager.IsAdsOnWatchVideoInPopupClick = false;
        AdsManager.IsAdsOnWatchVideoInStoreClick = false;
        AdsManager.IsAdsOnWinPopupVideoClick = false;
    }

    /// <summary>
    /// Prefixes every message with a fixed tag, so these lines can be filtered in the device log.
    /// </summary>
    private void log(string msg)
    {
        print("CandyBomb#" + msg);
    }

    //========CANDYBOMB DEFAULT METHOD========

    //========CANDYBOMB METHOD========

    public void RewardVideoCallback()
    {
        // Pays out according to the stored VideoAdsType; each case first clears its own click
        // flag. A value that matches no case still logs and sends the watching_video event, but
        // grants nothing.
        log("RewardVideoCallback#id#" + VideoAdsType);

        Umeng.Analytics.Event("watching_video");
        int coinAdd;

        switch (VideoAdsType)
        {
            // Adds 2 coins (a saved 100 becomes 102), then refreshes the map's coin label.
            case VIDEO_ADS_TYPE_IN_POPUP:

                AdsManager.IsAdsOnWatchVideoInPopupClick = false;

                coinAdd = 2;
                Debug.Log(coinAdd + "      " + VideoAdsType);
                GameData.instance.SavePlayerCoin(GameData.instance.GetPlayerCoin() + coinAdd);

                if (GameObject.Find("MapScene") == null)
                {
                    log("RewardVideoCallback#MapScene is null#");
                }
                else
                {
                    GameObject.Find("MapScene").GetComponent<MapScene>().UpdateCoinAmountLabel();
                }

                break;

            // Adds 5 coins and hides the store's Free Coin entry, found as a child of the
            // InappGameStore object.
            case VIDEO_ADS_TYPE_IN_STORE:
                AdsManager.IsAdsOnWatchVideoInStoreClick = false;
                coinAdd = 5;
                Debug.Log(coinAdd + "      " + VideoAdsType);
                GameData.instance.SavePlayerCoin(GameData.instance.GetPlayerCoin() + coinAdd);

                if (GameObject.Find("MapScene") == null)
                {
                    log("RewardVideoCallback#MapScene is null#");
                }
                else
                {
                    GameObject.Find("MapScene").GetComponent<MapScene>().UpdateCoinAmountLabel();
                }

                GameObject store = GameObject.Find("InappGameStore");
                if (store != null)
                {
                    store.transform.Find("Free Coin").gameObject.SetActive(false);
                }

                break;

            // Plays the coin sound and adds one life through the LifeBar's Life component.
            case VIDEO_ADS_TYPE_IN_GETTING_HEART:
                AdsManager.IsAdsOnGettingHeartClick = false;

                AudioManager.instance.CoinPayAudio();
                if (GameObject.Find("LifeBar") == null)
                {
                    log("RewardVideoCallback#MapScene is LifeBar#");
                }
                else
                {
                    GameObject.Find("LifeBar").GetComponent<Life>().AddLife(1);
                }
                break;

            // Hides the in-game watch-video button before adding steps through UIWatchVideo's
            // static methods.
            case VIDEO_ADS_TYPE_WATCH_VIDEO_IN_GAME:

                AdsManager.IsAdsOnWatchVideoInGameClick = false;

                UIWatchVideo.hideBtn();
                UIWatchVideo.addSteps();
                break;

            // Unity names instantiated prefabs with a (Clone) suffix, and this lookup, like the
            // popup lookups below, relies on that name.
            case VIDEO_ADS_TYPE_WATCH_VIDEO_FOR_FREE_WHEEL:
                AdsManager.IsAdsOnWatchVideoForFreeWheelClick = false;

                if(GameObject.Find ("WheelPopup(Clone)") == null) {
                	log("RewardVideoCallback#WheelPopup(Clone) is null#");
                } else {
                	GameObject.Find("WheelPopup(Clone)").GetComponent<UIWheelPopup>().freeAgainBecauseOfVideo();
                }
                break;

            case VIDEO_ADS_TYPE_WATCH_VIDEO_FOR_5_MOVES:
                AdsManager.IsAdsOnWatchVideoFor5MovesClick = false;

                UIWatchVideoToPlus5.instance.reward5Moves();
                break;

            // Records one more daily video watch for festival tasks, then redraws the festival
            // popup only if it is open.
            case VIDEO_ADS_TYPE_WATCH_VIDEO_IN_FESTIVAL_TASK:
                AdsManager.IsAdsOnFestivalTaskClick = false;

                FestivalTaskHelper.instance.SaveDailyWatchVideoAdsTimes();

                GameObject fest = GameObject.Find("FestivalTaskPopup(Clone)");
                if (fest != null)
                {
                    fest.gameObject.GetComponent<UIFestivalTaskPopup>().SetUI();
                }
                break;

            case VIDEO_ADS_TYPE_WATCH_VIDEO_IN_LEVEL_POP_UP:
                AdsManager.IsAdsOnLevelPopupClick = false;

                if(GameObject.Find("LevelPopup(Clone)") == null) {
                	log("RewardVideoCallback#LevelPopup(Clone) is null#");
                }
                GameObject level = GameObject.Find("LevelPopup(Clone)");
                if (level != null)
                {
                    // The int overload of Random.Range excludes its upper bound, so randNum is 1,
                    // 2 or 3, each booster with equal odds.
                    int randNum = UnityEngine.Random.Range(1, 4);

                    switch (randNum)
                    {
                        // Each branch shows the booster count plus one on the popup's label, hides
                        // the matching add button and calls BeginBoosterClick with the same index.
                        // For example, 3 saved begin moves display as 4.
                        case 1:
                            int beginMoves = GameData.instance.GetBeginFiveMoves() + 1;
                            GameData.instance.SaveBeginFiveMoves(beginMoves);
                            level.gameObject.GetComponent<UILevelPopup>().number1.text = beginMoves.ToString();
                            level.gameObject.GetComponent<UILevelPopup>().add1.gameObject.SetActive(false);
                            level.gameObject.GetComponent<UILevelPopup>().BeginBoosterClick(1);
                            break;
                        case 2:
                            int beginRainbow = GameData.instance.GetBeginRainbow() + 1;
                            GameData.instance.SaveBeginRainbow(beginRainbow);
                            level.gameObject.GetComponent<UILevelPopup>().number2.text = beginRainbow.ToString();
                            level.gameObject.GetComponent<UILevelPopup>().add2.gameObject.SetActive(false);
                            level.gameObject.GetComponent<UILevelPopup>().BeginBoosterClick(2);
                            break;
                        case 3:
                            int beginBomb = GameData.instance.GetBeginBombBreaker() + 1;
                            GameData.instance.SaveBeginBombBreaker(beginBomb);
                            level.gameObject.GetComponent<UILevelPopup>().number3.text = beginBomb.ToString();
                            level.gameObject.GetComponent<UILevelPopup>().add3.gameObject.SetActive(false);
                            level.gameObject.GetComponent<UILevelPopup>().BeginBoosterClick(3);
                            break;
                    }
                    // Runs after whichever booster was granted and hides the popup's video button.
                    level.gameObject.GetComponent<UILevelPopup>().SetWatchVideoButtonInvisible();
                }
                break;

            case VIDEO_ADS_TYPE_WATCH_VIDEO_IN_LEVEL_FINISH:
                AdsManager.IsAdsOnWinPopupVideoClick = false;

                if(GameObject.Find ("WinPopup(Clone)") == null) {
                	log("RewardVideoCallback#WinPopup(Clone) is null#");
                }
                
                // The event is logged whenever this reward type fires, while WinBonus runs only if
                // the win popup is still open.
                Umeng.Analytics.Event("watch_video_in_win_popup");
                GameObject win = GameObject.Find("WinPopup(Clone)");

                if (win != null)
                {
                    win.gameObject.GetComponent<UIWinPopup>().WinBonus();
                }
                break;

            case VIDEO_ADS_TYPE_WATCH_VIDEO_IN_CHALLENGE_FAILED:
                AdsManager.IsAdsOnChallengeFailedClick = false;

                // Both lose paths grant extra moves through their popup's static instance, which
                // must exist when the impression arrives.
                Umeng.Analytics.Event("challenge_keep_play");
                UIChallengeLosePopup.instance.Add5Moves();
                break;

                case VIDEO_ADS_TYPE_WATCH_VIDEO_IN_LOSE_POPUP:
                    AdsManager.IsAdsOnLosePopupClick = false;
                    UILosePopup.instance.Add5Moves();
                    break;
        }
        VideoAdsType = -1;
    }

    /// <summary>
    /// Native load-success callback; like OnError, it ignores the id and gives the current handler
    /// true.
    /// </summary>
    public void OnAdLoaded(string placementId)
    {
        if (OnADLoadEvent != null)
        {
            OnADLoadEvent(true);
        }
    }

    /// <summary>
    /// Shows at once if the native side reports the placement ready; otherwise it loads first and
    /// shows from the load handler. That handler ignores the state and calls showAd. A later LoadAd
    /// elsewhere replaces the handler before it fires.
    /// </summary>
    public void ShowView(string placementId, int type)
    {
        if (adController == null)
            return;

        if (IsAdPlayable(placementId))
        {
            adController.CallStatic("showAd", placementId, type);
        }
        else
        {
            LoadAd(placementId, (bool state) =>
            {
                adController.CallStatic("showAd", placementId, type);
            });
        }
    }

    /// <summary>
    /// 显示插屏广告
    /// </summary>
    public void ShowIntersitialAd()
    {
        // Uses the current edition's general interstitial placement; pass a placement id to use
        // the setting-menu or game-finish slots.
        ShowIntersitialAd(GetIntersitialId());
    }

    public void ShowIntersitialAd(string placementId)
    {
        ShowView(placementId, INTERSITITAL);
    }

    /// <summary>
    /// 显示视频广告
    /// </summary>
    public void ShowVideoAd(int rewardType)
    {
        // rewardType takes one of the VIDEO_ADS_TYPE values.
        ShowVideoAd(GetVideoId(), rewardType);
    }

    public void ShowVideoAd(string placementId, int videoAdsType)
    {
        // Must be stored before the show, because the reward is chosen from it when the impression
        // arrives. For example, ShowVideoAd(5) leads to reward5Moves once the video is seen.
        VideoAdsType = videoAdsType;
        ShowView(placementId, VIDEO);
    }
    /// <summary>
    /// 隐藏广告
    /// </summary>
    public void HideView(string placementId)
    {
        // Asks the native side to hide the view for that placement; does nothing when there is no
        // native class.
        if (adController != null)
        {
            adController.CallStatic("hideView", placementId);
        }
    }

    public void ShowToast(string toast)
    {
        if (batActivity != null)
        {
            // Calls showToast on the current activity; off Android this does nothing, because
            // batActivity stays null.
            batActivity.Call("showToast", toast, 200);
        }
    }
}
