/*
 * UI-level xUnit tests for the festival task popup and the Easter collection popup. Festival tests
 * advance FestivalTaskHelper counters through "call" commands or real clicks. AssertRows then
 * reopens the popup and checks, for each row, which single status child is shown and its "n / m"
 * progress text. Easter tests seed per-colour collected counts in PlayerPrefs before starting the
 * map, then check the counts, completion marks, the reward and the Play button.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TaskTests : GameTest
{
    const string P = "Canvas/FestivalTaskPopup(Clone)/", E = "Canvas/EasterTaskPopup(Clone)/";
    /// <summary>
    /// Order matters: AssertRows and the claim loop index these names by position.
    /// </summary>
    static readonly string[] Rows = { "Pass5Level", "Pass15Level", "WatchingAds", "ShopPurchased", "FacebookLogin", "PlayWheel" };

    // The icon hides itself (expired), so the popup is opened through its opener.
    static void OpenFestival()
    {
        // Any open festival popup is closed first, so the reopened one is built from the current
        // counters.
        if (Shown(P + "Close")) Do("click " + P + "Close");
        Find("Canvas").transform.Find("FestivalTask/FestivalTaskIcon").GetComponent<PopupOpener>().OpenPopup();
        // One frame is advanced after opening, before the caller reads the popup.
        Player.Frame();
    }

    static void Call(string method, int times = 1)
    {
        for (int i = 0; i < times; i++) Do("call FestivalTaskHelper.instance." + method);
    }

    // Each row shows one of Progress (with its "n / m" text), RewardBtn or HasReward; "-": the row is hidden; null: not checked.
    static void AssertRows(params string[] states)
    {
        OpenFestival();
        for (int i = 0; i < states.Length; i++)
        {
            // Single fails when none or more than one of Progress, RewardBtn and HasReward is
            // shown, so each row must show exactly one. A state containing "/" is a progress text.
            string row = P + "Content/" + Rows[i], s = row + "/Status/";
            if (states[i] == null) continue;
            Assert.Equal(states[i] != "-", Shown(row));
            if (states[i] == "-") continue;
            bool progress = states[i].Contains("/");
            Assert.Equal(progress ? "Progress" : states[i], new[] { "Progress", "RewardBtn", "HasReward" }.Single(c => Shown(s + c)));
            if (progress) Assert.Equal(states[i], TextAt(s + "Progress/Text"));
        }
    }

    [Fact]
    public void FestivalRowsShowProgressOrRewardButtonFromTheHelpersCounters()
    {
        Host.Start("MapScene");
        // Targets read from the texts: 5 and 9 passed levels, 3 videos, 1 purchase, 1 login. The
        // sixth row is left unchecked.
        AssertRows("0 / 5", "0 / 9", "0 / 3", "0 / 1", "0 / 1");
        Call("SaveDailyPassedLevels", 4);
        Call("SaveDailyWatchVideoAdsTimes", 2);
        // Both level rows count the same passes: 4 passes read 4 / 5 and 4 / 9.
        AssertRows("4 / 5", "4 / 9", "2 / 3");
        Call("SaveDailyPassedLevels");
        Call("SaveDailyWatchVideoAdsTimes");
        Call("SaveDailyPurchased");
        Call("SaveHasFacebookLogin");
        // A fifth pass completes the first row, while the second reads 5 / 9.
        AssertRows("RewardBtn", "5 / 9", "RewardBtn", "RewardBtn", "RewardBtn");
        Call("SaveDailyPassedLevels", 4);
        Call("SaveGotRewardFacebookLogin");
        Call("SaveDailyPlayWheelTimes");
        // Once the Facebook reward is taken, that row is hidden and the wheel row appears, here at
        // 1 / 2.
        AssertRows("RewardBtn", "RewardBtn", "RewardBtn", "RewardBtn", "-", "1 / 2");
        Call("SaveDailyPlayWheelTimes");
        AssertRows("RewardBtn", "RewardBtn", "RewardBtn", "RewardBtn", "-", "RewardBtn");
    }

    [Fact]
    public void ClaimingEachFestivalRewardPays20CoinsAndMarksItsRow()
    {
        Host.Start("MapScene");
        // Every counter is brought to its target, so all six rows offer RewardBtn.
        Call("SaveDailyPassedLevels", 9);
        Call("SaveDailyWatchVideoAdsTimes", 3);
        Call("SaveDailyPurchased");
        Call("SaveHasFacebookLogin");
        Call("SaveDailyPlayWheelTimes", 2);
        OpenFestival();
        for (int i = 0; i < Rows.Length; i++)
        {
            Do("click " + P + "Content/" + Rows[i] + "/Status/RewardBtn");
            // Each claim pays 20 coins, so the running balance is 20 × (i + 1): 20, 40, … 120.
            Assert.Equal(20 * (i + 1), Coins);
            Assert.Equal((20 * (i + 1)).ToString(), TextAt("Canvas/MapScene/Coin"));
            Assert.Equal("+20", TextAt("Canvas/FestivalTaskRewardPopup(Clone)/Reward"));
            Do("click Canvas/FestivalTaskRewardPopup(Clone)/Close");
        }
        AssertRows("HasReward", "HasReward", "HasReward", "HasReward", "-", "HasReward");
    }

    [Fact]
    public void FestivalVideoCountsAWatchedVideoAndKeepsItAcrossARestart()
    {
        Host.Start("MapScene");
        OpenFestival();
        Do("click " + P + "Content/WatchingAds/Status/WatchAdsBtn");
        Assert.Equal("1 / 3", TextAt(P + "Content/WatchingAds/Status/Progress/Text"));
        // Watching from the row counts one video and leaves the festival ad flag cleared; the
        // count is still 1 / 3 after a restart.
        Assert.False(AdsManager.IsAdsOnFestivalTaskClick);

        Restart();
        Host.Start("MapScene");
        AssertRows(null, null, "1 / 3");
    }

    [Fact]
    public void FestivalPlayWheelOpensTheWheelForTheFestivalAndItsSpinCounts()
    {
        Host.Start("MapScene");
        // The Facebook reward is taken first so that the PlayWheel row is shown.
        Call("SaveGotRewardFacebookLogin");
        OpenFestival();
        Do("click " + P + "Content/PlayWheel/Status/Play");
        // Play sets the wheel source to the festival, and a spin then logs the festival_wheel
        // event and counts 1 / 2.
        Assert.Equal(WHEEL_SOURCE.FESTIVAL_PACKAGE, UIWheelIcon.wheelSource);
        Do("click Canvas/WheelPopup(Clone)/SpinButton", "wait 2");
        Assert.Contains("[Umeng] event festival_wheel", Log);
        Assert.Equal("1 / 2", TextAt(P + "Content/PlayWheel/Status/Progress/Text"));
    }

    [Fact]
    public void FestivalFacebookLoginPaysAndShowsItsRewardButtonWithoutARestart()
    {
        Host.Start("MapScene");
        OpenFestival();
        Do("click " + P + "Content/FacebookLogin/Status/Login", "click Canvas/FacebookLoginPopup(Clone)/LoginUI/Login");
        Assert.Equal(10, Coins);
        Assert.True(Shown(P + "Content/FacebookLogin/Status/RewardBtn"));
        Do("click Canvas/FacebookLoginPopup(Clone)/Close");
        // The wheel row takes the Facebook row's place only once that reward is claimed.
        AssertRows(null, null, null, null, "RewardBtn", "-");
    }

    [Fact]
    public void FestivalBuyOpensOneOfThreePackagesByTheRandomDraw()
    {
        Host.Start("MapScene");
        OpenFestival();
        // Worked boundaries: a draw of 20 opens the map package, 21 and 60 open the special offer,
        // and 61 opens the bonus card. Each popup is destroyed so the next draw is judged alone.
        foreach (var (draw, popup) in new[] { (20, "MapPackagePopup"), (21, "PresentPopup2(Clone)"), (60, "PresentPopup2(Clone)"), (61, "BonusCardPopup(Clone)") })
        {
            RandomGives(draw);
            Do("click " + P + "Content/ShopPurchased/Status/Buy");
            Assert.True(Shown("Canvas/" + popup), draw + " " + popup);
            Object.Destroy(Find("Canvas/" + popup));
        }

        // A weekly bonus card bought from here counts as the day's purchase.
        BillingPays();
        Do("click " + P + "Content/ShopPurchased/Status/Buy", "click Canvas/BonusCardPopup(Clone)/Buy");
        Assert.True(Shown(P + "Content/ShopPurchased/Status/RewardBtn"));
    }

    static void SetCollected(int red, int blue, int yellow, int orange, int green, int purple)
    {
        int[] counts = { red, blue, yellow, orange, green, purple };
        // Keys use the COLLECTED_ITEM enum names for values 0–5, in the order red to purple (RED …
        // PURPLE, as read back in the reward test).
        for (int i = 0; i < 6; i++) PlayerPrefs.SetInt("collectedItem_" + (GameData.COLLECTED_ITEM)i, counts[i]);
    }

    [Fact]
    public void EasterProgressShowsEachColourCappedAtItsTarget()
    {
        // Red 0/300, blue 399/400 and purple 1/200 show counts. Yellow at 200, orange at 301 and
        // green at 5000 have reached their targets and show StatusOK with the image instead. With
        // colours still open, Play is shown and Get is not.
        SetCollected(0, 399, 200, 301, 5000, 1);
        Host.Start("MapScene");
        Do("click Canvas/EasterTaskIcon");
        foreach (var (colour, text) in new[] { ("Red", "0/300"), ("Blue", "399/400"), ("Yellow", null), ("Orange", null), ("Green", null), ("Purple", "1/200") })
        {
            Assert.Equal(text == null, Shown(E + "Content/" + colour + "/StatusOK"));
            Assert.Equal(text == null, Shown(E + "Content/" + colour + "/EasterImg"));
            if (text != null) Assert.Equal(text, TextAt(E + "Content/" + colour + "/Count"));
        }
        Assert.True(Shown(E + "Play"));
        Assert.False(Shown(E + "Get"));
    }

    [Fact]
    public void EasterRewardAddsOneOfEachItemClearsTheCollectionAndRefreshes()
    {
        // Every colour meets its target, so Get is shown.
        SetCollected(300, 400, 200, 300, 400, 999);
        PlayerPrefs.SetInt("rainbowBreaker", 7);
        Host.Start("MapScene");
        Do("click Canvas/EasterTaskIcon", "click " + E + "Get", "click Canvas/EasterTaskRewardPopup(Clone)/Get");
        GameData data = GameData.instance;
        // The reward adds one each of begin-rainbow, row, column and rerange, and leaves the
        // seeded 7 rainbow breakers unchanged.
        Assert.Equal(new[] { 1, 1, 1, 1, 7 }, new[] { data.GetBeginRainbow(), data.GetRowBreaker(), data.GetColumnBreaker(), data.GetRerangeProp(), data.GetRainbowBreaker() });
        Assert.All(new[] { "RED", "BLUE", "YELLOW", "ORANGE", "GREEN", "PURPLE" }, c => Assert.Equal(0, PlayerPrefs.GetInt("collectedItem_" + c)));
        Assert.False(Shown("Canvas/EasterTaskRewardPopup(Clone)"));
        // After the reward, the popup refreshes: red reads 0/300 again and Play replaces Get.
        Assert.Equal("0/300", TextAt(E + "Content/Red/Count"));
        Assert.False(Shown(E + "Get"));
        Assert.True(Shown(E + "Play"));
    }

    [Fact]
    public void EasterPlayOpensTheCurrentLevelsPopup()
    {
        PlayerPrefs.SetInt("openedLevel", 3);
        Host.Start("MapScene");
        Do("click Canvas/EasterTaskIcon", "click " + E + "Play");
        // The opened level 3 is loaded with 25 moves, and its popup is titled "Level 3".
        Assert.Equal(3, LevelLoader.instance.level);
        Assert.Equal(25, LevelLoader.instance.moves);
        Assert.Equal("Level 3", TextAt("Canvas/LevelPopup(Clone)/Level"));
    }
}
