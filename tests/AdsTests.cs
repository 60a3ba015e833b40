/*
 * Drives the ad code through host commands and checks the log lines the Android bridge writes.
 * Most cases run twice: once with the default back end, and once with a Configure whose
 * usingBatmobiAd is set before the map starts. The interstitial theory checks which placement each
 * AdsManager entry point shows, and that level 9 shows none. The rewarded-video theories take a
 * kind from Kinds, open what it needs and call AdsManager.AdsOn plus the kind's first word. They
 * then check the reward, a single watching_video event and that every IsAdsOn flag is false again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class AdsTests : GameTest
{
    // batmobi: a Configure made before the start stands in for the edition built with usingBatmobiAd.
    static void StartMap(bool batmobi)
    {
        // The Configure is made before Host.Start, so the flag is already set when the map scene's
        // scripts first run; with false, no Configure is made here.
        if (batmobi) new GameObject("Configure").AddComponent<Configure>().usingBatmobiAd = true;
        Host.Start("MapScene");
    }

    // What the log gained while the commands ran.
    string During(params string[] commands)
    {
        // Log is all the console text captured so far, so the substring after its earlier length
        // is only what these commands wrote: a log of 120 characters that grows to 150 gives its
        // last 30.
        int start = Log.Length;
        Do(commands);
        return Log.Substring(start);
    }

    [Theory]
    [InlineData(false, "interstitial shown: interstitial_id", "interstitial shown: game_success_interstitial_id", "interstitial shown: game_failure_interstitial_id", "interstitial shown: quit_interstitial_id", "interstitial shown: interstitial_id")]
    [InlineData(true, "ad shown: YOUR_CANDYBOMB_INTERSTITIAL_PLACEMENT_ID type 1", "ad shown: YOUR_CANDYBOMB_INTERSTITIAL_GAME_FINISH_PLACEMENT_ID type 1", "ad shown: YOUR_CANDYBOMB_INTERSTITIAL_GAME_FINISH_PLACEMENT_ID type 1", "ad shown: YOUR_CANDYBOMB_INTERSTITIAL_PLACEMENT_ID type 1", "ad shown: YOUR_CANDYBOMB_INTERSTITIAL_SETTING_MENU_PLACEMENT_ID type 1")]
    public void InterstitialsShowOnEnterMapOnceGameEndFromLevel10QuitAndSettings(bool batmobi, string enter, string success, string fail, string quit, string settings)
    {
        StartMap(batmobi);
        // The enter-map interstitial shows as the map starts, before any command is run.
        Assert.Contains("[Android] " + enter, Log);
        // At level 9 none of these three entry points writes any [Android] line, while at level 10
        // the game-end ones do.
        LevelLoader.instance.level = 9;
        Assert.DoesNotContain("[Android]", During("call AdsManager.AdsOnEnterMap", "call AdsManager.AdsOnGameSuccess", "call AdsManager.AdsOnGameFail"));
        LevelLoader.instance.level = 10;
        // The activity loads the next interstitial once one is shown, so each placement shows again.
        for (int i = 0; i < 2; i++)
        {
            Assert.Contains("[Android] " + success, During("call AdsManager.AdsOnGameSuccess"));
            Assert.Contains("[Android] " + fail, During("call AdsManager.AdsOnGameFail"));
            Assert.Contains("[Android] " + quit, During("call AdsManager.AdsOnQuitGame"));
        }
        // Settings is checked once, after the loop; on the default back end its placement is
        // interstitial_id, the same one the map start showed.
        Assert.Contains("[Android] " + settings, During("call AdsManager.AdsOnSettingsMap"));
    }

    // Each rewarded-video kind (AdsManager.AdsOn<kind>): what it needs open, and its reward.
    static readonly Dictionary<string, (Action open, Action paid)> Kinds = new Dictionary<string, (Action, Action)>
    {
        // Each value is a pair: the first action opens the screen the reward lands on, and the
        // second asserts the reward against the prefs the test method sets. Keys with a space
        // share one AdsOn method, because the call uses only the first word.
        ["WatchVideoInStore"] = (() => Do("click Canvas/BottomBar/Wheel", "click Canvas/WheelPopup(Clone)/SpinButton"), () =>
        {
            Assert.Equal("5", TextAt("Canvas/MapScene/Coin"));
            Assert.False(Shown("Canvas/ShopPopup(Clone)/InappGameStore/Free Coin"));
        }),
        ["WatchVideoInPopup"] = (() => { }, () => Assert.Equal("2", TextAt("Canvas/MapScene/Coin"))),
        ["GettingHeart"] = (() => { }, () => Assert.Equal("3", TextAt("Canvas/LifeBar/Label"))),
        ["WatchVideoInGame"] = (() => Host.Start("GameScene"), () =>
        {
            Assert.Equal(5, LevelLoader.instance.moves);
            Assert.False(Shown("Canvas/WatchVideo"));
        }),
        ["WatchVideoForFreeWheel"] = (() => Do("click Canvas/BottomBar/Wheel"), () =>
        {
            Assert.True(Shown("Canvas/WheelPopup(Clone)/SpinButton/Free"));
            Assert.False(Shown("Canvas/WheelPopup(Clone)/SpinButton/Cost"));
        }),
        ["WatchVideoFor5Moves"] = (() => Do("click Canvas/Viewport/Content/Level (1)/Button"), () =>
        {
            Assert.Equal(25, LevelLoader.instance.moves);
            Assert.False(Shown("Canvas/LevelPopup(Clone)/WatchVideoToPlus5"));
        }),
        ["FestivalTask"] = (() =>
        {
            // Canvas/FestivalTask is not shown on a fresh map, so GameObject.Find cannot reach the
            // icon; Transform.Find walks the children by name instead, the opener is called
            // directly, and a frame lets the popup start.
            Find("Canvas").transform.Find("FestivalTask/FestivalTaskIcon").GetComponent<PopupOpener>().OpenPopup();
            Player.Frame();
        }, () => Assert.Equal("1 / 3", TextAt("Canvas/FestivalTaskPopup(Clone)/Content/WatchingAds/Status/Progress/Text"))),
        ["LevelPopup 1"] = Booster(1),
        ["LevelPopup 2"] = Booster(2),
        ["LevelPopup 3"] = Booster(3),
        ["WinPopup"] = (() => { Host.Start("GameScene"); Do("click Canvas/WinButton"); }, () => Assert.Equal(10, Coins)),
        ["ChallengeFailed"] = InGame("ChallengeLose"),
        ["LosePopup"] = InGame("Lose"),
    };

    // The level popup's video adds one to the begin booster that Random.Range draws (1 to 3).
    static (Action, Action) Booster(int n) => (() =>
    {
        // RandomGives comes after the click, so draws made while the popup opens use the ordinary
        // generator, and only later ones give n.
        Do("click Canvas/Viewport/Content/Level (1)/Button");
        RandomGives(n);
    }, () =>
    {
        // The expected counts start from the prefs set in the test method, beginRainbow 4 and the
        // others 0: a draw of 2 gives {0, 5, 0} and a draw of 1 gives {1, 4, 0}.
        GameData data = GameData.instance;
        Assert.Equal(new[] { n == 1 ? 1 : 0, n == 2 ? 5 : 4, n == 3 ? 1 : 0 }, new[] { data.GetBeginFiveMoves(), data.GetBeginRainbow(), data.GetBeginBombBreaker() });
        // Booster2's label shows the begin rainbow count, which is 5 only when the video added to
        // it.
        Assert.Equal(n == 2 ? "5" : "4", TextAt("Canvas/LevelPopup(Clone)/Booster2/Count"));
        Assert.True(Shown("Canvas/LevelPopup(Clone)/Booster" + n + "/Check"));
        Assert.False(Shown("Canvas/LevelPopup(Clone)/Booster" + n + "/Add"));
        Assert.False(Shown("Canvas/LevelPopup(Clone)/WatchVideo"));
    });

    /// <summary>
    /// Builds the pair for an in-game popup: a button named after the popup opens it, and the paid
    /// check wants 5 moves and the popup closed.
    /// </summary>
    static (Action, Action) InGame(string popup) => (() =>
    {
        Host.Start("GameScene");
        Do("click Canvas/" + popup + "Button");
    }, () =>
    {
        Assert.Equal(5, LevelLoader.instance.moves);
        Assert.False(Shown("Canvas/" + popup + "Popup(Clone)"));
    });

    public static IEnumerable<object[]> KindsOnBothBackEnds()
    {
        // Every kind is paired with both back ends, so each entry of Kinds gives two cases.
        foreach (bool batmobi in new[] { false, true })
            foreach (string kind in Kinds.Keys) yield return new object[] { kind, batmobi };
    }

    [Theory]
    [MemberData(nameof(KindsOnBothBackEnds))]
    public void EachRewardedVideoPaysItsRewardOnceAndFreesTheButtons(string kind, bool batmobi)
    {
        // These prefs are the baselines the paid checks compare against: life 2 for GettingHeart's
        // 3, the wheel already spun today, and beginRainbow 4 for the boosters.
        PlayerPrefs.SetInt("life", 2);
        PlayerPrefs.SetString("WheelDate", Today);
        PlayerPrefs.SetInt("beginRainbow", 4);
        PlayerPrefs.SetInt("rainbowBreaker", 7);
        StartMap(batmobi);
        Kinds[kind].open();
        // Only the part before a space names the method, so "LevelPopup 2" calls AdsOnLevelPopup.
        Do("call AdsManager.AdsOn" + kind.Split(' ')[0]);

        Kinds[kind].paid();
        // The two back ends log the video differently: a placement shown with type 4, or a
        // rewarded_video_id line.
        Assert.Contains(batmobi ? "ad shown: YOUR_CANDYBOMB_VIDEO_PLACEMENT_ID type 4" : "reward video shown: rewarded_video_id", Log);
        // Splitting on the event text gives one more piece than the text has occurrences, so
        // length minus one counts the events.
        Assert.Equal(1, Log.Split("[Umeng] event watching_video").Length - 1);
        // Every public field whose name starts with IsAdsOn must be false again, so no button is
        // left waiting for a video; the field's name is the failure message.
        Assert.All(typeof(AdsManager).GetFields().Where(f => f.Name.StartsWith("IsAdsOn")), f => Assert.False((bool)f.GetValue(null), f.Name));
        Assert.DoesNotContain("Exception", Log);
    }

    /// <summary>
    /// Only the four kinds whose reward lands on a map screen, each on both back ends.
    /// </summary>
    public static IEnumerable<object[]> MapKindsOnBothBackEnds() =>
        from batmobi in new[] { false, true }
        from kind in new[] { "WatchVideoInPopup", "WatchVideoInStore", "GettingHeart", "WatchVideoForFreeWheel" }
        select new object[] { kind, batmobi };

    // A map reward that arrives in GameScene, its screen gone, throws nothing and the next video plays.
    [Theory]
    [MemberData(nameof(MapKindsOnBothBackEnds))]
    public void MapRewardWithItsScreenGoneThrowsNothing(string kind, bool batmobi)
    {
        StartMap(batmobi);
        Host.Start("GameScene");
        // Two calls, each followed by a short wait: the first reward has no screen to land on, and
        // the second call must still log its own event.
        Do("call AdsManager.AdsOn" + kind, "wait 0.05", "call AdsManager.AdsOn" + kind, "wait 0.05");
        Assert.Equal(2, Log.Split("[Umeng] event watching_video").Length - 1);
        Assert.DoesNotContain("Exception", Log);
    }

    [Fact]
    public void HasRewardVideoLoadedAsksTheActiveBackEnd()
    {
        StartMap(false);
        // With the default back end only rewarded_video_id counts as loaded; any other id does
        // not.
        Assert.Contains("True", During("call AdsManager.instance.hasRewadVideoLoaded rewarded_video_id"));
        Assert.DoesNotContain("True", During("call AdsManager.instance.hasRewadVideoLoaded other_id"));

        // The native back end has loaded nothing yet: a video is loaded on demand, shown at "OnAdLoaded", then kept loaded.
        Configure.instance.usingBatmobiAd = true;
        Assert.DoesNotContain("True", During("call AdsManager.instance.hasRewadVideoLoaded rewarded_video_id"));
        Do("call AdsManager.AdsOnWatchVideoInPopup", "wait 0.05");
        // The popup video pays 2 coins even though it is shown only once loading finishes.
        Assert.Equal(2, Coins);
        // Once a video has loaded, this back end answers True whatever id is asked, so other_id
        // now passes.
        Assert.Contains("True", During("call AdsManager.instance.hasRewadVideoLoaded other_id"));
    }

    [Fact]
    public void OguryAdIsAskedForAndItsFailCallbackReachesTheListener()
    {
        StartMap(false);
        Assert.Contains("[Android] ogury ad shown for OguryAds", During("call OguryAds.instance.showAds"));
        // The first fail call runs with no listener set, and it must still be logged without an
        // exception; once onOguryFail is assigned, the same call reaches it.
        Assert.Contains("OnOguryAdFail", During("call OguryAds.instance.OnOguryAdFail"));
        bool failed = false;
        OguryAds.instance.onOguryFail = () => failed = true;
        Do("call OguryAds.instance.OnOguryAdFail");
        Assert.True(failed);
        Assert.DoesNotContain("Exception", Log);
    }

    [Fact]
    public void MainsAdButtonsLoadShowAndHideWithTheirToasts()
    {
        StartMap(false);
        // Each button of the main screen writes its own [Android] line; in the shown lines the
        // double space stands where other tests log a placement id.
        foreach (var (button, line) in new[] {
            ("LoadBanner", "loadAd "), ("ShowBanner", "ad shown:  type 3"), ("HideBanner", "hideView "),
            ("LoadInterstitial", "toast: interstitial 加载成功"), ("ShowInterstitial", "ad shown:  type 1"),
            ("LoadVideo", "toast: video 加载成功"), ("ShowVideo", "ad shown:  type 4"),
            ("LoadNative", "toast: native 加载成功"), ("ShowNative", "ad shown:  type 2"), ("HideNative", "hideView ") })
            Assert.Contains("[Android] " + line, During("click Canvas/" + button));
        // No ShowVideoAd chose a reward: the video pays nothing.
        Assert.Equal(0, Coins);
        Assert.DoesNotContain("Exception", Log);
    }
}
