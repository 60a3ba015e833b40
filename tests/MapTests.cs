/*
 * Starts MapScene with prefs set as a returning player would have them, and drives it through
 * clicks, waits and key commands. It checks the objects shown, the texts, the coin count and the
 * prefs that result. The constants are paths of popups cloned under Canvas. The sign-in, wheel,
 * gate and coin-level tests rest on pref keys the game reads: SIGN-IN-COUNT, SIGN-IN-DATE,
 * WheelDate, stars_N and the coin level ids 10001 to 10005. These are written before Host.Start or
 * between clicks.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapTests : GameTest
{
    const string SignIn = "Canvas/SignInPopup(Clone)/";
    const string Wheel = "Canvas/WheelPopup(Clone)/";
    const string Gate = "Canvas/Viewport/Content/Level (16)/Button";
    const string Unlock = "Canvas/UnlockLevelPopup(Clone)/";
    const string CoinLevel = "Canvas/CoinLevelPopup(Clone)/";

    /// <summary>
    /// Counts only the default back end's interstitial_id lines, so other placements in the log are
    /// not counted.
    /// </summary>
    static int MoPubInterstitialsShown(string log) { return Regex.Matches(log, @"\[Android\] interstitial shown: interstitial_id").Count; }

    [Fact]
    public void FreshStartSetsUpTheMapOpensSignInAndShowsTheEnterMapInterstitialOnce()
    {
        Host.Start("MapScene");
        Assert.All(new object[] { Configure.instance, GameData.instance, AudioManager.instance, AdsManager.instance,
            AdController.Instance, LevelLoader.instance, FestivalTaskHelper.instance }, Assert.NotNull);
        Assert.True(Shown("Canvas/WheelIcon/FreeImage"));
        // The content height is 28 blocks of 872 less 200, that is 24416 - 200 = 24216, at the
        // viewport's width of 720.
        Assert.Equal(new Vector2(720, 28 * 872 - 200), Find("Canvas/Viewport/Content").GetComponent<RectTransform>().sizeDelta);
        Assert.Equal(new Vector2(720, 1280), Find("Canvas/Viewport").GetComponent<RectTransform>().sizeDelta);
        Assert.True(Shown("Canvas/PresentIcon"));
        Assert.True(Shown("Canvas/SignInPopup(Clone)"));
        Assert.False(Shown("Canvas/FestivalTask"));
        // Both ad kinds are loaded on start, and the interstitial is then shown.
        Assert.Contains("[Android] loadInterstitialAd interstitial_id", Log);
        Assert.Contains("[Android] laodRewardVideo rewarded_video_id", Log);
        Assert.Contains("[Android] interstitial shown: interstitial_id", Log);
        Host.Start("GameScene");
        // Going to GameScene and back starts the map again, yet the count stays 1: the enter-map
        // interstitial shows once per run.
        Host.Start("MapScene");
        Assert.Equal(1, MoPubInterstitialsShown(Log));
    }

    [Fact]
    public void StartAfterSpinSignInPurchaseAndAdsOffHidesFreeWheelPresentSignInAndInterstitial()
    {
        // With these prefs the free-wheel mark, present icon, sign-in popup and remove-ads icon
        // stay hidden, and isShowAds "false" stops the settings interstitial while the reward
        // video still loads.
        PlayerPrefs.SetString("WheelDate", Today);
        PlayerPrefs.SetInt("isNeedShowPresentIcon", 1);
        PlayerPrefs.SetInt("SIGN-IN-COUNT", 1);
        PlayerPrefs.SetString("SIGN-IN-DATE", Today);
        PlayerPrefs.SetString("isShowAds", "false");
        Host.Start("MapScene");
        Assert.False(Shown("Canvas/WheelIcon/FreeImage"));
        Assert.False(Shown("Canvas/PresentIcon"));
        Assert.False(Shown("Canvas/SignInPopup(Clone)"));
        Assert.False(Shown("Canvas/RemoveAdsIcon"));
        Assert.Contains("[Android] laodRewardVideo rewarded_video_id", Log);
        Do("click Canvas/Settings", "wait 1");
        Assert.Equal(0, MoPubInterstitialsShown(Log));
    }

    [Fact]
    public void SignInRewardsTheFirstDayOnceAndMissedDaysWithTooFewCoinsOpenTheGoldShop()
    {
        Host.Start("MapScene");
        Do("click Canvas/BottomBar/SignIn");
        // The fresh start has already opened the sign-in popup, and the button must not add a
        // second clone.
        Assert.Single(Player.AllObjects(true), go => Player.PathOf(go) == "Canvas/SignInPopup(Clone)");
        Do("click " + SignIn + "Buttons/SignIn");
        Assert.Equal(1, Coins);
        Assert.Equal(1, PlayerPrefs.GetInt("SIGN-IN-COUNT"));
        Assert.True(Shown(SignIn + "OKList/Ok1"));
        Do("click " + SignIn + "Buttons/Close", "click Canvas/BottomBar/SignIn");
        Assert.True(Shown(SignIn + "Buttons/Close") && !Shown(SignIn + "Buttons/SignIn") && Shown(SignIn + "OKList/Ok1"));

        Do("click " + SignIn + "Buttons/Close");
        // A last sign-in two days ago leaves one missed day to re-sign for 20 coins; 19 is too
        // few, so Pay opens the gold shop and neither the coins nor the count change.
        PlayerPrefs.SetString("SIGN-IN-DATE", DaysAgo(2));
        Coins = 19;
        Do("click Canvas/BottomBar/SignIn", "click " + SignIn + "Buttons/SignIn");
        Assert.Equal("Re-sign 1 days using 20 coins?", TextAt(SignIn + "Dialogs/AskForPay/InfoText"));
        Do("click " + SignIn + "Dialogs/AskForPay/Pay");
        Assert.True(Shown("Canvas/ShopPopup(Clone)/InappGameStore/Gold"));
        Assert.Equal(19, Coins);
        Assert.Equal(1, PlayerPrefs.GetInt("SIGN-IN-COUNT"));

        // Cancel starts the run over: day 1 signed today.
        Do("click " + SignIn + "Buttons/SignIn", "click " + SignIn + "Dialogs/AskForPay/Cancel");
        // 20 is the 19 plus day 1's reward of 1 coin, as in the first sign-in above.
        Assert.Equal(20, Coins);
        Assert.Equal(Today, PlayerPrefs.GetString("SIGN-IN-DATE"));
        Assert.True(Shown(SignIn + "Buttons/Close") && !Shown(SignIn + "OKList/Ok2"));
    }

    // Opens the sign-in popup with COUNT days signed, the last DAYS ago, taps SignIn, and pays if asked.
    void SignInAfter(int count, int days, string asked)
    {
        PlayerPrefs.SetInt("SIGN-IN-COUNT", count);
        PlayerPrefs.SetString("SIGN-IN-DATE", DaysAgo(days));
        Do("click Canvas/BottomBar/SignIn", "click " + SignIn + "Buttons/SignIn");
        // asked is null where no re-sign dialog should open.
        if (asked != null)
        {
            Assert.Equal(asked, TextAt(SignIn + "Dialogs/AskForPay/InfoText"));
            Do("click " + SignIn + "Dialogs/AskForPay/Pay");
        }
        Assert.True(Shown(SignIn + "Buttons/Close") && !Shown(SignIn + "Buttons/SignIn"));
        Do("click " + SignIn + "Buttons/Close");
    }

    [Fact]
    public void SignInDayCountsDecideTheDaysAskedChargedAndRewarded()
    {
        PlayerPrefs.SetInt("SIGN-IN-COUNT", 25);
        PlayerPrefs.SetString("SIGN-IN-DATE", DaysAgo(3));
        Coins = 100;
        Host.Start("MapScene");
        // At 25 days signed the popup does not open by itself, and signing pays nothing even
        // though three days have passed.
        Assert.False(Shown("Canvas/SignInPopup(Clone)"));
        SignInAfter(25, 3, null);
        Assert.Equal(100, Coins);

        // Signed yesterday at day 3: day 4 is signed free and pays 6 coins, taking 100 to 106; the
        // count becomes 4.
        SignInAfter(3, 1, null);
        Assert.Equal(106, Coins);
        Assert.Equal(4, PlayerPrefs.GetInt("SIGN-IN-COUNT"));

        // Two days ago at day 1: the one missed day costs 20, then days 2 and 3 pay 6 each, so 106
        // - 20 + 12 = 98 and the count is 3.
        SignInAfter(1, 2, "Re-sign 1 days using 20 coins?");
        Assert.Equal(106 - 20 + 6 + 6, Coins);
        Assert.Equal(3, PlayerPrefs.GetInt("SIGN-IN-COUNT"));

        // two days left, five passed: asks for two days (40 coins) but charges one (gaps.md D)
        SignInAfter(23, 5, "Re-sign 2 days using 40 coins?");
        // From 98, 20 is charged and the two days reached pay 90 and 100 coins, 268 in all, taking
        // the count from 23 to 25.
        Assert.Equal(98 - 20 + 90 + 100, Coins);
        Assert.Equal(25, PlayerPrefs.GetInt("SIGN-IN-COUNT"));
        Assert.Equal(5, GameData.instance.GetBeginRainbow());
        Assert.Equal(4, GameData.instance.GetRowBreaker());
    }

    [Fact]
    public void WheelSpinsFreeOnceADayThenFor20CoinsAndAVideoMakesItFreeAgainOnce()
    {
        // Every draw gives 0, an angle in a coin slice, so each spin pays 100 coins.
        RandomGives(0);
        Host.Start("MapScene");
        Do("click Canvas/WheelIcon", "click " + Wheel + "SpinButton");
        Assert.Equal(Today, PlayerPrefs.GetString("WheelDate"));
        Assert.False(Shown("Canvas/WheelIcon/FreeImage"));
        // The reward popup appears and pays only after the spin's wait.
        Do("wait 2");
        Assert.True(Shown("Canvas/WheelRewardPopup(Clone)/Content/100coin"));
        Assert.Equal(100, Coins);

        // Closing the reward popup brings up the free-wheel video offer, and watching it makes the
        // next spin free once.
        Do("click Canvas/WheelRewardPopup(Clone)/Close", "click Canvas/FreeWheelVideoPopup(Clone)/Watch");
        Assert.True(Shown(Wheel + "SpinButton/Free") && !Shown(Wheel + "SpinButton/Cost"));
        Do("click " + Wheel + "SpinButton", "wait 2", "click Canvas/WheelRewardPopup(Clone)/Close");
        Assert.Equal(200, Coins);
        Assert.False(Shown("Canvas/FreeWheelVideoPopup(Clone)"));

        // The third spin of the day is paid: 20 coins leave at once on the click, 200 to 180.
        Do("click " + Wheel + "SpinButton");
        Assert.Equal(180, Coins);
        Do("wait 2", "click Canvas/WheelRewardPopup(Clone)/Close");
        // All three spins, free or paid, count toward the festival's daily wheel count.
        Assert.Equal(3, FestivalTaskHelper.instance.GetDailyPlayWheelTimes());
        Coins = 19;
        // With 19 coins, below the 20 a spin costs, the shop opens and nothing is charged.
        Do("click " + Wheel + "SpinButton");
        Assert.True(Shown("Canvas/ShopPopup(Clone)"));
        Assert.Equal(19, Coins);
    }

    [Fact]
    public void EachWheelAngleRangeGivesItsRewardTypeAndPaysIt()
    {
        // 1000 coins pay for every spin in the loop.
        Coins = 1000;
        PlayerPrefs.SetInt("life", 2);
        PlayerPrefs.SetString(UIWheelPopup.KEY_WTACH_VIDEO_FOR_FREE_WHEEL, Today);
        Host.Start("MapScene");
        Do("click Canvas/BottomBar/Wheel");
        // Each angle falls in a different slice; 351 and 171 both land on coins. A reward adds its
        // amount to the pref of its key, so 9 gives type 2 and adds 1 to life.
        var ranges = new (int angle, int type, string key, int paid)[] {
            (351, 1, "playerCoin", 100), (9, 2, "life", 1), (63, 3, "singleBreaker", 1), (117, 4, "beginBombBreaker", 1),
            (171, 1, "playerCoin", 100), (189, 5, "rainbowBreaker", 1), (243, 6, "rowBreaker", 1), (297, 7, "columnBreaker", 1) };
        foreach (var r in ranges)
        {
            RandomGives(r.angle);
            Do("click " + Wheel + "SpinButton");
            // before is read after the spin click, so the 20-coin cost is already taken and the
            // coin cases compare only the 100 paid out.
            int before = PlayerPrefs.GetInt(r.key);
            Do("wait 2");
            Assert.Equal(r.type, GameData.instance.wheelRewardType);
            Assert.Equal(before + r.paid, PlayerPrefs.GetInt(r.key));
            Do("click Canvas/WheelRewardPopup(Clone)/Close");
        }
    }

    [Fact]
    public void OpenLevelOpensItsPopupAndTheGateIsUnlockedForGoodBy20Of30Coins()
    {
        Coins = 29;
        Host.Start("MapScene");
        Do("click Canvas/Viewport/Content/Level (1)/Button");
        Assert.True(Shown("Canvas/LevelPopup(Clone)"));
        // The level 16 button is still locked on a fresh start.
        Assert.True(Shown(Gate + "/Lock"));
        Do("click " + Gate);
        Assert.Equal("Pass stage 15 to unlock", TextAt(Unlock + "Content/Requirement1/Text"));
        Assert.Equal("Requires 30 stars to unlock", TextAt(Unlock + "Content/Requirement2/Text"));
        Assert.True(Shown(Unlock + "Content/Requirement1/Check") && !Shown(Unlock + "Button/Play"));
        Do("click " + Unlock + "Button/PayToPlay");
        Assert.True(Shown("Canvas/ShopPopup(Clone)"));
        Assert.Equal(29, Coins);

        // PayToPlay needs 30 coins but takes 20, leaving 10, and unlocks the gate.
        Coins = 30;
        Do("click " + Unlock + "Button/PayToPlay");
        Assert.Equal(10, Coins);
        Assert.False(Shown(Gate + "/Lock"));
        Assert.True(Shown(Unlock + "Button/Play") && !Shown(Unlock + "Button/PayToPlay"));
        // The unlock survives Restart, so it is saved, and the gate then opens the level popup
        // directly.
        Restart();
        Host.Start("MapScene");
        Assert.False(Shown(Gate + "/Lock"));
        Do("click " + Gate);
        Assert.True(Shown("Canvas/LevelPopup(Clone)"));
    }

    [Fact]
    public void GateStarsCheckCountsTheLevelsBelowItAgainstTwiceThePreviousLevel()
    {
        // Requirement 2 sums the stars of levels below 16 against twice the previous level, 30: 15
        // + 14 = 29 falls short, and 15 + 15 = 30 meets it; stars_16 is not counted.
        PlayerPrefs.SetInt("stars_1", 15);
        PlayerPrefs.SetInt("stars_15", 14);
        PlayerPrefs.SetInt("stars_16", 3);
        Host.Start("MapScene");
        Do("click " + Gate);
        Assert.False(Shown(Unlock + "Content/Requirement2/Check"));
        Do("click " + Unlock + "Close");
        PlayerPrefs.SetInt("stars_15", 15);
        Do("click " + Gate);
        Assert.True(Shown(Unlock + "Content/Requirement2/Check"));
    }

    [Fact]
    public void CoinLevelShowsTheFirstNotPlayedTodayAndPlayPays50AndLoadsTheGame()
    {
        // Coin level ids are pref keys holding the date each level was last played: 10001, played
        // today, is skipped, and 10002, played yesterday, is the first open one, shown as Coin
        // Level 2.
        Coins = 49;
        PlayerPrefs.SetString("10001", Today);
        PlayerPrefs.SetString("10002", DaysAgo(1));
        Host.Start("MapScene");
        Do("click Canvas/Viewport/Content/CoinLevel");
        Assert.Equal("Coin Level 2", TextAt(CoinLevel + "Level"));
        Assert.Equal("Cakes/cake_2_4", Find(CoinLevel + "Cake").GetComponent<Image>().sprite.name);
        Do("click " + CoinLevel + "Play");
        Assert.True(Shown("Canvas/ShopPopup(Clone)"));
        Assert.Equal(49, Coins);

        Coins = 50;
        Do("click " + CoinLevel + "Play");
        // The full 50 coins are taken, and 10002 is marked as played today before GameScene loads.
        Assert.Equal(0, Coins);
        Assert.Equal(Today, PlayerPrefs.GetString("10002"));
        Assert.Equal("GameScene", Player.sceneName);
    }

    [Fact]
    public void CoinLevelAllPlayedTodayIsOnlyOnceADayWithoutPlay()
    {
        // All five ids marked today leave no level to play, so the popup shows the once-a-day text
        // and no Play button.
        for (int level = 10001; level <= 10005; level++) PlayerPrefs.SetString(level.ToString(), Today);
        Host.Start("MapScene");
        Do("click Canvas/Viewport/Content/CoinLevel");
        Assert.Equal("You can play this level\n only once a day.", TextAt(CoinLevel + "Target"));
        Assert.False(Shown(CoinLevel + "Play"));
    }

    [Fact]
    public void SettingsSlideOpenAndShutShowTheSettingsInterstitialAndSendFeedback()
    {
        Host.Start("MapScene");
        // Opening slides the panel to y -320 during the wait and shows the settings interstitial,
        // the second after the enter-map one.
        Do("click Canvas/Settings", "wait 1");
        Assert.Equal(-320f, Find("Canvas/SettingsPanel").transform.localPosition.y);
        Assert.Equal(2, MoPubInterstitialsShown(Log));
        Do("click Canvas/SettingsPanel/Feedback");
        Assert.Contains("[Android] feedback mail from", Log);
        Do("click Canvas/Settings", "wait 1");
        // Closing slides the panel back to -950 and shows no interstitial; reopening shows one
        // again, three in all.
        Assert.Equal(-950f, Find("Canvas/SettingsPanel").transform.localPosition.y);
        Do("click Canvas/Settings", "wait 1");
        Assert.Equal(3, MoPubInterstitialsShown(Log));
    }

    [Fact]
    public void ExitPopupAndEscapeKeyQuit()
    {
        Host.Start("MapScene");
        Do("click Canvas/SettingsPanel/Exit", "click Canvas/ExitPopup(Clone)/Exit");
        Assert.True(Player.hasQuit);
        // Restart gives a fresh run, so the Escape key is checked on its own.
        Restart();
        Host.Start("MapScene");
        Do("key Escape");
        Assert.True(Player.hasQuit);
    }

    [Fact]
    public void ChallengeMapButtonLoadsItsScene()
    {
        Host.Start("MapScene");
        Do("click Canvas/BottomBar/ChallengeMap");
        Assert.Equal("ChallengeMap", Player.sceneName);
    }

    [Fact]
    public void PromotedGamesIconAsksTheDeviceForItsGamesList()
    {
        Host.Start("MapScene");
        Do("click Canvas/PromotedGamesIcon");
        Assert.Contains("[Android] games list shown", Log);
    }
}
