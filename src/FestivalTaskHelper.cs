/*
 * Holds one day's festival task progress and reward-claimed flags on a single shared component,
 * and saves them as a JSON string wrapped in a binary-formatted file under the persistent data
 * path. On Start, LoadGameData reads the file and restores each task group only if its stored date
 * equals today's yyyy-MM-dd string; otherwise it leaves that group's fields at their defaults. If
 * no file exists, Start stamps today's dates and writes a fresh file. Most Save methods change
 * fields, log an analytics event, then rebuild the whole JSON with PrepareData and rewrite the
 * file through SaveData, while the Get, Got and Is methods return the in-memory fields.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using MiniJSON;

/// <summary>
/// 用于记录节日任务的一些状态，以及完成节日任务的奖励是否有领取
/// </summary>
public class FestivalTaskHelper : MonoBehaviour 
{
	/// <summary>
	/// File name joined to Application.persistentDataPath by both LoadGameData and SaveData; the
	/// two paths must match or saved progress is never found.
	/// </summary>
	private const string TASK_DATA = "task.dat";
	/// <summary>
	/// JSON keys shared by PrepareData and LoadGameData; each counter has a matching date key that
	/// decides whether its stored value still applies today.
	/// </summary>
	public static string passed_levels = "passed_levels";
	public static string passed_levels_date = "passed_levels_date";
	private const string got_reward_passed_5_levels = "got_reward_passed_5_levels";
	private const string got_reward_passed_15_levels = "got_reward_passed_15_levels";

	public static string has_purchased = "has_purchased";
	public static string has_purchased_date = "has_purchased_date";
	private const string got_reward_purchased = "got_reward_purchased";

	public static string play_wheel_times = "play_wheel_times";
	public static string play_wheel_times_date = "play_wheel_times_date";
	private const string got_reward_play_wheel = "got_reward_play_wheel";

	public static string watched_video_times = "watched_video_times";
	public static string watched_video_times_date = "watched_video_times_date";
	private const string got_reward_watched_video = "got_reward_watched_video";

	/// <summary>
	/// The only task with no date key, so its claimed flag carries over from one day to the next.
	/// </summary>
	private const string got_reward_facebook_login = "got_reward_facebook_login";

   /// <summary>
    /// 任务类型
    /// </summary>
    public const int PASS_5_LEVELS = 0;
    public const int PASS_9_LEVELS = 1;
    public const int PASS_15_LEVELS = 2;
    public const int WATCH_3_VIDEO = 3;
    public const int SHOP_PURCHASED = 4;
    public const int FACEBOOK_LOGIN = 5;
    public const int PLAY_WHEEL_2_TIMES = 6;

    public int rewardType;

    [Header("Task System")]
    public int passedLevels;
    public string passedLevelsDate;
    public bool gotPass5LevelsReward;
    public bool gotPass15LevelsReward;

    public bool hasPurchased;
    public string hasPurchasedDate;
    public bool gotPurchasedReward;

    public int watchedVideoTimes;
    public string watchedVideoDate;
    public bool gotWatchVideoReward;

    public bool hasFacebookLogin;
    public bool gotFacebookLoginReward;

    public int playWheelTimes;
    public string playWheelTimesDate;
    public bool gotPlayWheelReward;

    /// <summary>
    /// 用于判断当天是否玩过coin主题的关卡，如果玩过，则不显示给coin主题增加金币的按钮
    /// </summary>
    public bool hasPlayedCoinLevel;
    public string hasPlayedCoinLevelDate;

    /// <summary>
    /// Set by the first Awake only; a later component keeps its own fields but does not replace
    /// this reference.
    /// </summary>
    public static FestivalTaskHelper instance;

    private void Awake()
    {
    	if(null == instance)
    	{
    		instance = this; 		
    	}
    }

    // Use this for initialization
    void Start ()
    {
    	// Loading also applies the daily reset to the fields; a non-null result means the file
    	// existed and was read.
    	var jsonString = LoadGameData();	

    	if(null == jsonString)
    	{
    		// With no saved file, every task date is stamped with today so the first file written
    		// holds valid dates.
    		passedLevelsDate = DateTime.Now.ToString("yyyy-MM-dd");
    		hasPurchasedDate = DateTime.Now.ToString("yyyy-MM-dd");
    		watchedVideoDate = DateTime.Now.ToString("yyyy-MM-dd");
    		playWheelTimesDate = DateTime.Now.ToString("yyyy-MM-dd");

    		SaveData(PrepareData());
    	}
    }

    // Update is called once per frame
    void Update ()
    {

    }

    private string LoadGameData()
    {
        if (File.Exists(Application.persistentDataPath + "/" + TASK_DATA))
        {
            BinaryFormatter bf = new BinaryFormatter();
            // The binder throws for any type the formatter asks it to resolve, so only the
            // primitive string written by SaveData can be read back; any other stored object ends
            // the load with a SerializationException.
            bf.Binder = new StringOnlyBinder();
            string jsonString;
            using (FileStream file = File.Open(Application.persistentDataPath + "/" + TASK_DATA, FileMode.Open))
            {
                jsonString = (string)bf.Deserialize(file);
            }

            // The text is MiniJSON, where numbers come back as boxed numeric objects, so values
            // are read through ToString and parsed rather than cast.
            var dict = Json.Deserialize(jsonString) as Dictionary<string, object>;
            string now_date = DateTime.Now.ToString("yyyy-MM-dd");

            object data;

            dict.TryGetValue(passed_levels_date, out data);
            var time = (string)data;
            // Same-day check: if the stored date equals today's string, the count and both claimed
            // flags are restored; a missing date or an earlier day leaves them at 0 and false,
            // which is the daily reset.
            if(null != time && now_date.Equals(time))
            {
                passedLevels = int.Parse(dict[passed_levels].ToString());

                gotPass5LevelsReward = bool.Parse(dict[got_reward_passed_5_levels].ToString());
                gotPass15LevelsReward = bool.Parse(dict[got_reward_passed_15_levels].ToString());
            }

            // Today is stamped either way, so the next save records the current day even when the
            // old values were discarded.
            passedLevelsDate = now_date;

            dict.TryGetValue(has_purchased_date, out data);
            time = (string)data;
            if(null != time && now_date.Equals(time))
            {
                hasPurchased = bool.Parse(dict[has_purchased].ToString());
                gotPurchasedReward = bool.Parse(dict[got_reward_purchased].ToString());
            }
            
            hasPurchasedDate = now_date;

            dict.TryGetValue(watched_video_times_date, out data);
            time = (string)data;
            if(null != time && now_date.Equals(time))
            {
                gotWatchVideoReward = bool.Parse(dict[got_reward_watched_video].ToString());
                watchedVideoTimes = int.Parse(dict[watched_video_times].ToString());
            }
            
            watchedVideoDate = now_date;

            dict.TryGetValue(play_wheel_times_date, out data);
            time = (string)data;

            if(null != time && now_date.Equals(time))
            {
                gotPlayWheelReward = bool.Parse(dict[got_reward_play_wheel].ToString());
                playWheelTimes = int.Parse(dict[play_wheel_times].ToString());
            }
            
            playWheelTimesDate = now_date;

            dict.TryGetValue(got_reward_facebook_login, out data);
            // Not date-gated: once this reward is claimed, it stays claimed on every later day.
            var got_reward_facebook = bool.Parse(data.ToString());

            if (!got_reward_facebook)//如果去过领取过奖励，则不再需要收集facebook信息了
            {
                // Until the reward is claimed, login status comes from the Facebook helper: if it
                // no longer needs to collect info, the user counts as logged in.
                hasFacebookLogin = !FaceBookSdk.facebooksdk.needCollectInfo();
                gotFacebookLoginReward = false;
            }
            else
            {
                gotFacebookLoginReward = true;
                hasFacebookLogin = true;
            }


            return jsonString;
        }

        return null;
    }

    #region 得到接口数据
    
    /// <summary>
    /// Flattens every saved field into one JSON object; hasFacebookLogin is not stored, and
    /// LoadGameData rederives it from the Facebook helper instead.
    /// </summary>
    private string PrepareData()
    {
        Dictionary<string, object> results = new Dictionary<string, object>();

        /*levels*/
        results.Add(passed_levels, passedLevels);
        results.Add(passed_levels_date, passedLevelsDate);
        results.Add(got_reward_passed_5_levels, gotPass5LevelsReward);
        results.Add(got_reward_passed_15_levels, gotPass15LevelsReward);

        /*coin_purchase*/
        results.Add(has_purchased, hasPurchased);
        results.Add(has_purchased_date, hasPurchasedDate);
        results.Add(got_reward_purchased, gotPurchasedReward);

        /*watch_video*/
        results.Add(watched_video_times, watchedVideoTimes);
        results.Add(watched_video_times_date, watchedVideoDate);
        results.Add(got_reward_watched_video, gotWatchVideoReward);

        /*wheel*/
        results.Add(play_wheel_times, playWheelTimes);
        results.Add(play_wheel_times_date, playWheelTimesDate);
        results.Add(got_reward_play_wheel, gotPlayWheelReward);

        /*faceboook login*/
        results.Add(got_reward_facebook_login, gotFacebookLoginReward);

        return Json.Serialize(results);
    }

    #endregion

    #region 每日登陆的关卡次数
    public void SaveDailyPassedLevels()
    {
        // Counts one more passed level and refreshes the date so the count survives a reload on
        // the same day; for example, three calls on a fresh day give passedLevels 3, saved with
        // today's date.
        passedLevels += 1;
        passedLevelsDate = DateTime.Now.ToString("yyyy-MM-dd");

        Umeng.Analytics.Event(Configure.umengFestivalPassedLevels);

        SaveData(PrepareData());
    }
    #endregion

    #region 领取通过的关卡奖励次数
    public int GetDailyPassedLevels()
    {
        return passedLevels;
    }
    #endregion

    #region 领取通过5关卡奖励
    public void SaveGotRewardPass5Levels()
    {
        Umeng.Analytics.Event(Configure.umengFestivalPassed5LevelReward);

        // Only the flag is set; passedLevels is not checked here, so the caller decides whether
        // the threshold was reached.
        gotPass5LevelsReward = true;

        SaveData(PrepareData());
    }
    #endregion
    
    #region 是否领取通过了5关的奖励
    public bool GotRewardPass5Levels()
    {
        return gotPass5LevelsReward;
    }
    #endregion

    #region 领取通过15关卡奖励
    public void SaveGotRewardPass15Levels()
    {
        Umeng.Analytics.Event(Configure.umengFestivalPassed9LevelReward);

        gotPass15LevelsReward = true;

        SaveData(PrepareData());
    }
    #endregion
    
    #region 是否领取通过了15关的奖励
    public bool GotRewardPass15Levels()
    {
        return gotPass15LevelsReward;
    }
    #endregion

    #region 领取内购次数
    public void SaveDailyPurchased()
    {
        // A flag, not a count: any number of purchases on the same day leaves it true.
        hasPurchased = true;
        hasPurchasedDate = DateTime.Now.ToString("yyyy-MM-dd");

        SaveData(PrepareData());
    }

    public bool IsDailyPurchased()
    {
        return hasPurchased;
    }
    #endregion

    #region 领取内购奖励
    public void SaveGotRewardPurchased()
    {
        Umeng.Analytics.Event(Configure.umengFestivalPurchasePackageReward);

        gotPurchasedReward = true;

        SaveData(PrepareData());
    }
    
    public bool GotRewardPurchased()
    {
        return gotPurchasedReward;
    }
    #endregion

    #region 每日玩轮盘次数
    public void SaveDailyPlayWheelTimes()
    {
        // For example, two calls today give playWheelTimes 2; if the next load finds an earlier
        // saved date, it restarts at 0.
        playWheelTimes += 1;
        playWheelTimesDate = DateTime.Now.ToString("yyyy-MM-dd");

        SaveData(PrepareData());
    }

    public int GetDailyPlayWheelTimes()
    {
        return playWheelTimes;
    }
    #endregion

    #region 领取轮盘奖励
    public void SaveGotRewardPlayWheel()
    {
        Umeng.Analytics.Event(Configure.umengFestivalWheelReward);

        gotPlayWheelReward = true;

        SaveData(PrepareData());
    }
    
    public bool GotRewardPlayWheel()
    {
        return gotPlayWheelReward;
    }
    #endregion

    #region 每日视频广告次数
    public void SaveDailyWatchVideoAdsTimes()
    {
        Umeng.Analytics.Event(Configure.umengFestivalWatchingVideo);

        // Counts one more watched video and saves it with today's date, like the other counters.
        watchedVideoTimes += 1;
        watchedVideoDate = DateTime.Now.ToString("yyyy-MM-dd");

        SaveData(PrepareData());
    }

    public int GetWatchVideoAdsTimes()
    {
        return watchedVideoTimes;
    }
    #endregion

    #region 领取观看视频广告奖励
    public void SaveGotRewardWatchVideoAds()
    {
        Umeng.Analytics.Event(Configure.umengFestivalWatchingVideoReward);

        gotWatchVideoReward = true;

        SaveData(PrepareData());
    }
    
    public bool GotRewardWatchVideoAds()
    {
        return gotWatchVideoReward;
    }
    #endregion

    #region 登陆facebook
    public void SaveHasFacebookLogin()
    {
        // Held in memory only, because this field is not part of the saved JSON.
        hasFacebookLogin = true;
    }

    public bool IsFacebookLogin()
    {
        return hasFacebookLogin;
    }
    #endregion

    #region 领取登陆facebook奖励
    public void SaveGotRewardFacebookLogin()
    {
        Umeng.Analytics.Event(Configure.umengFestivalFacebookLoginReward);
        
        gotFacebookLoginReward = true;

        SaveData(PrepareData());
    }
    
    public bool GotRewardFacebookLogin()
    {
        return gotFacebookLoginReward;
    }
    #endregion

    #region save data method
    private void SaveData(string jsonString)
    {
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create truncates any existing file, so each save replaces the whole stored state
        // with the latest PrepareData output.
        FileStream file = File.Create(Application.persistentDataPath + "/" + TASK_DATA);
        bf.Serialize(file, jsonString);
        file.Close();
    }
    #endregion

    /// <summary>
    /// Used only when reading; the formatter in SaveData is given no binder.
    /// </summary>
    private sealed class StringOnlyBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            throw new SerializationException("Unexpected type in task data: " + typeName);
        }
    }
}
