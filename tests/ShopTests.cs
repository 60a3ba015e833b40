/*
 * UI-level xUnit tests for the shop, bonus card, packages, remove-ads and Facebook login. Each
 * test drives the game with string commands ("click", "wait", "call", "key") sent to scene paths,
 * then checks the coin balance, GameData item counts, PlayerPrefs and which popups are shown.
 * Tests start "MapScene" or reach the shop through OpenShop. A purchase goes through only after
 * BillingPays is called; before that only the "[Android] purchase" log line appears. Restart
 * followed by a new Host.Start checks what survives a relaunch.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>
    /// S prefixes nodes inside the shop popup's store and Card prefixes nodes of the bonus card
    /// popup; child paths are appended as they stand, so they must match the scene exactly.
    /// </summary>
    const string S = "Canvas/ShopPopup(Clone)/InappGameStore/", Card = "Canvas/BonusCardPopup(Clone)/";

    // The wheel, spun today already, opens the shop when coins are short.
    static void OpenShop(int coins)
    {
        // Storing today's date under "WheelDate" marks the wheel as already spun, which is what
        // makes the spin button lead to the shop.
        PlayerPrefs.SetString("WheelDate", Today);
        // The scene is started only when no Canvas is shown, so OpenShop also works after a test
        // has already started the map.
        if (!Shown("Canvas")) Host.Start("MapScene");
        Do("click Canvas/BottomBar/Wheel", "click Canvas/WheelPopup(Clone)/SpinButton");
        // The balance is set after the shop is up, so each test fixes its own coin count from
        // there.
        Coins = coins;
    }

    /// <summary>
    /// A tab's Button is non-interactable while that tab is selected, so Tappable false on a tab
    /// means it is the current one.
    /// </summary>
    static bool Tappable(string path) { return Find(path).GetComponent<Button>().interactable; }
    /// <summary>
    /// Counts direct children of Canvas with exactly this name; the tests use it to prove that a
    /// second click does not stack a duplicate popup.
    /// </summary>
    static int Opened(string name) { return Enumerable.Range(0, Find("Canvas").transform.childCount).Count(i => Find("Canvas").transform.GetChild(i).name == name); }
    static GameData Data { get { return GameData.instance; } }

    [Fact]
    public void ShopTabsSwitchContentAndCoinsBuyPacksAndItemsOrMoveToGold()
    {
        OpenShop(300);
        // The Packs tab opens selected, with only its content shown.
        Assert.False(Tappable(S + "Tabs/Packs"));
        Assert.True(Shown(S + "PakcsContent") && !Shown(S + "ItemAContent"));

        Do("click " + S + "PakcsContent/Pack1");
        // Pack1 costs 100 (300 → 200) and gives 10 each of the single, row and column breakers,
        // and the map's coin label follows at once.
        Assert.Equal(200, Coins);
        Assert.Equal(new[] { 10, 10, 10 }, new[] { Data.GetSingleBreaker(), Data.GetRowBreaker(), Data.GetColumnBreaker() });
        Assert.Equal("200", TextAt("Canvas/MapScene/Coin"));
        // After OK, the dialog is still up 0.4 s later and gone by 0.5 s, so it closes with a
        // delay that falls between those two checks.
        Do("click " + S + "OtherDialogs/SuccessDialog/OK", "wait 0.4");
        Assert.True(Shown(S + "OtherDialogs/SuccessDialog"));
        Do("wait 0.1");
        Assert.False(Shown(S + "OtherDialogs/SuccessDialog"));

        // Item3 costs 30 (200 → 170) and adds 3 column breakers to the 10 from Pack1, making 13.
        // Switching tabs makes the old tab tappable again.
        Do("click " + S + "Tabs/ItemA", "click " + S + "ItemAContent/Item3");
        Assert.True(Tappable(S + "Tabs/Packs") && !Tappable(S + "Tabs/ItemA"));
        Assert.True(!Shown(S + "PakcsContent") && Shown(S + "ItemAContent"));
        Assert.Equal(170, Coins);
        Assert.Equal(13, Data.GetColumnBreaker());
        Assert.True(Shown(S + "OtherDialogs/SuccessDialog"));

        // Item7 costs 30 (170 → 140) and gives 3 rerange props.
        Do("click " + S + "Tabs/ItemB", "click " + S + "ItemBContent/Item7");
        Assert.Equal(140, Coins);
        Assert.Equal(3, Data.GetRerangeProp());

        // With 10 coins, Item2 is not bought: the balance and item count stay unchanged, and the
        // shop moves to the selected Gold tab.
        Coins = 10;
        Do("click " + S + "ItemBContent/Item2");
        Assert.Equal(10, Coins);
        Assert.Equal(0, Data.GetBeginFiveMoves());
        Assert.True(Shown(S + "Gold") && !Shown(S + "ItemBContent") && !Tappable(S + "Tabs/Gold"));
    }

    [Fact]
    public void ShopBuysWithExactlyThePriceAndMovesOneCoinShortToGold()
    {
        OpenShop(0);
        // For each item, a balance one coin short leaves the coins untouched and moves the shop to
        // Gold. A balance of exactly the price buys the item and leaves 0.
        foreach (var (tab, item, price) in new[] { ("Packs", "PakcsContent/Pack2", 150), ("ItemA", "ItemAContent/Item8", 120), ("ItemB", "ItemBContent/Item4", 120) })
        {
            Coins = price - 1;
            // The tab is clicked again each time because the failed attempt has switched the shop
            // to Gold.
            Do("click " + S + "Tabs/" + tab, "click " + S + item);
            Assert.Equal(price - 1, Coins);
            Assert.True(Shown(S + "Gold"), tab);
            Coins = price;
            Do("click " + S + "Tabs/" + tab, "click " + S + item);
            Assert.Equal(0, Coins);
            Assert.False(Shown(S + "Gold"), tab);
        }
        // Totals left by the three successful purchases together.
        Assert.Equal(new[] { 10, 20, 10 }, new[] { Data.GetOvenBreaker(), Data.GetRainbowBreaker(), Data.GetBeginRainbow() });
    }

    [Fact]
    public void MapShopShowsTheEditionsNamesAndFreeCoinOnlyWithAVideoThatPaysFive()
    {
        Host.Start("MapScene");
        // the device plays the loaded video elsewhere: none is loaded when the shop opens
        AdsManager.showAndroidRewardVideoAd(Configure.instance.GetMoPubRewardedVideoAd(), "AdsManager", "showInterstitial");
        // OpenShop runs after the scene is already started, so it skips its own Host.Start.
        OpenShop(0);
        Assert.False(Shown(S + "Free Coin"));

        // Closing the shop, loading a rewarded video and spinning the still-spent wheel again
        // reopens the shop, now with a video ready, so Free Coin appears.
        Do("click Canvas/ShopPopup(Clone)/Close", "call AdsManager.loadAndroidRewardVideoAd rewarded_video_id", "click Canvas/WheelPopup(Clone)/SpinButton");
        Assert.True(Shown(S + "Free Coin"));
        Do("click " + S + "Tabs/ItemA");
        // Label texts are read in the order given and joined with spaces, so both the order and
        // each name are checked.
        Assert.Equal("Lollipop Pastry Bag Rolling Pin Magic Star", string.Join(" ", new[] { "SingleBreaker", "ColumnBreaker", "RowBreaker", "RainbowBreaker" }.Select(n => TextAt(S + "ItemAContent/" + n + "Text"))));
        Do("click " + S + "Tabs/ItemB");
        Assert.Equal("Plus 5 Moves Magic Cookie MagicBomb Glove", string.Join(" ", new[] { "Plus5", "MagicBomb", "BombBreaker", "Swither" }.Select(n => TextAt(S + "ItemBContent/" + n + "Text"))));

        // A video watched from the store pays 5 coins, updates the map label and hides Free Coin
        // again.
        Do("call AdsManager.AdsOnWatchVideoInStore");
        Assert.Equal(5, Coins);
        Assert.Equal("5", TextAt("Canvas/MapScene/Coin"));
        Assert.False(Shown(S + "Free Coin"));
    }

    [Fact]
    public void VideoAdsPopupShowsFreeCoinOnClosePaysTwoForAVideoAndOpensTheStoreWhenNoneIsOpen()
    {
        OpenShop(0);
        // Once the store video is used, Free Coin is hidden; opening the VideoAds popup and
        // closing it brings Free Coin back.
        Do("call AdsManager.AdsOnWatchVideoInStore", "click " + S + "VideoAds", "click Canvas/VideoAdsPopup/Close");
        Assert.True(Shown(S + "Free Coin"));
        Assert.False(Shown("Canvas/VideoAdsPopup"));

        // Watch in the popup pays 2 on top of the earlier 5 (5 → 7) and closes the popup.
        Do("click " + S + "VideoAds", "click Canvas/VideoAdsPopup/Watch");
        Assert.Equal(7, Coins);
        Assert.False(Shown("Canvas/VideoAdsPopup"));

        // Store does not add a second shop while one is open; after the shop is closed, Store
        // opens exactly one again with its tabs.
        Do("click " + S + "VideoAds", "click Canvas/VideoAdsPopup/Store");
        Assert.Equal(1, Opened("ShopPopup(Clone)"));
        Do("click " + S + "VideoAds", "click Canvas/ShopPopup(Clone)/Close", "click Canvas/VideoAdsPopup/Store");
        Assert.Equal(1, Opened("ShopPopup(Clone)"));
        Assert.True(Shown(S + "Tabs"));
    }

    [Fact]
    public void BonusCardBuysOnlyWhenPaidThenPaysFiftyADayAndRefreshesAfterTheRewardPopup()
    {
        Host.Start("MapScene");
        // Without BillingPays, Buy logs the purchase at 3.99 but records no purchase date, gives
        // no coins and leaves 0 days.
        Do("click Canvas/BottomBar/BonusCard", "click " + Card + "GetReward", "click " + Card + "Buy");
        Assert.Contains("[Android] purchase weekly_bonus_card at 3.99", Log);
        Assert.False(Shown("Canvas/PurchaseWaitingPopup(Clone)"));
        Assert.False(PlayerPrefs.HasKey("bonus_card_purchase_date"));
        Assert.Equal(0, Coins);
        Assert.Equal("0", TextAt(Card + "RemainCount"));

        BillingPays();
        Do("click " + Card + "Buy");
        Assert.Equal(Today, PlayerPrefs.GetString("bonus_card_purchase_date"));
        // The deadline is six days after the purchase day, and the counter includes both ends: 7
        // days.
        Assert.Equal(DaysAgo(-6), PlayerPrefs.GetString("bonus_card_dealine_date"));
        Assert.False(Shown(Card + "Buy") || Shown("Canvas/PurchaseWaitingPopup(Clone)"));
        Assert.Equal("7", TextAt(Card + "RemainCount"));

        // Each day's reward is 50 coins. The remaining count drops from 7 to 6 once the reward
        // popup is closed, and the button gives way to HasRewarded.
        Do("click " + Card + "GetReward");
        Assert.Equal(50, Coins);
        Assert.Equal("50", TextAt(Card + "Coin"));
        Assert.Equal("50", TextAt("Canvas/MapScene/Coin"));
        Do("click Canvas/BonusCardRewardPopup(Clone)/Close");
        Assert.False(Shown("Canvas/BonusCardRewardPopup(Clone)") || Shown(Card + "GetReward"));
        Assert.True(Shown(Card + "HasRewarded"));
        Assert.Equal("6", TextAt(Card + "RemainCount"));
    }

    [Fact]
    public void BonusCardCountsDaysLeftFromThePurchaseAndDeadlineDates()
    {
        Host.Start("MapScene");
        // Writes the two date keys, optionally marks today's bonus as taken, opens the card and
        // returns its remaining-days text, with " buy" added when Buy is shown, then closes the
        // card so the next call reopens it fresh.
        Func<string, string, bool, string> daysLeft = (from, to, rewarded) =>
        {
            PlayerPrefs.SetString("bonus_card_purchase_date", from);
            PlayerPrefs.SetString("bonus_card_dealine_date", to);
            if (rewarded) PlayerPrefs.SetString("GetBonus" + Today, "true");
            Do("click Canvas/BottomBar/BonusCard");
            string left = TextAt(Card + "RemainCount") + (Shown(Card + "Buy") ? " buy" : "");
            Do("click " + Card + "Close");
            return left;
        };
        // Worked cases. No dates gives "0 buy". Today to +6 gives 7. Six days ago to today gives
        // 1. A card that ended yesterday gives "0 buy". Taking today's reward subtracts one (7 →
        // 6, 1 → 0). An old expired card also gives "0 buy".
        Assert.Equal("0 buy", daysLeft("", "", false));
        Assert.Equal("7", daysLeft(Today, DaysAgo(-6), false));
        Assert.Equal("1", daysLeft(DaysAgo(6), Today, false));
        Assert.Equal("0 buy", daysLeft(DaysAgo(7), DaysAgo(1), false));
        Assert.Equal("6", daysLeft(Today, DaysAgo(-6), true));
        Assert.Equal("0", daysLeft(DaysAgo(6), Today, true));
        Assert.Equal("0 buy", daysLeft(DaysAgo(17), DaysAgo(11), false));
    }

    [Fact]
    public void PackagePopupShowsTheNineItemCountsOnceAtATime()
    {
        string[] keys = { "singleBreaker", "columnBreaker", "rowBreaker", "rainbowBreaker", "ovenBreaker", "beginFiveMoves", "beginRainbow", "beginBombBreaker", "rerangeProp" };
        string[] rows = { "SingleBreaker", "ColumnBreaker", "RowBreaker", "RainbowBreaker", "OvenBreaker", "Plus5Moves", "MagicCookie", "MagicBomb", "RerangeProp" };
        // Each of the nine PlayerPrefs keys gets a distinct count from 1 to 9, so a row reading
        // the wrong key would show the wrong number.
        for (int i = 0; i < 9; i++) PlayerPrefs.SetInt(keys[i], i + 1);
        Host.Start("MapScene");
        // Package is clicked twice; Opened then proves the second click did not add another popup.
        Do("click Canvas/BottomBar/Package", "click Canvas/BottomBar/Package");
        for (int i = 0; i < 9; i++) Assert.Equal("x " + (i + 1), TextAt("Canvas/PackagePopup(Clone)/Content/" + rows[i] + "/Count"));
        Assert.Equal(1, Opened("PackagePopup(Clone)"));
    }

    [Fact]
    public void PackagesRewardOnlyWhenPaidAndTheSpecialOfferIconGoesForGood()
    {
        Host.Start("MapScene");
        // Neither unpaid Buy completes: the offer purchase is logged at 2.99, both popups stay
        // open, no coins are given and the daily purchase is not marked.
        Do("click Canvas/PresentIcon", "click Canvas/MapPackagePopup/Buy", "click Canvas/PresentIcon2", "click Canvas/PresentPopup2(Clone)/Buy");
        Assert.Contains("[Android] purchase offer50off at 2.99", Log);
        Assert.False(Shown("Canvas/PurchaseWaitingPopup(Clone)"));
        Assert.True(Shown("Canvas/MapPackagePopup") && Shown("Canvas/PresentPopup2(Clone)"));
        Assert.Equal(0, Coins);
        Assert.False(FestivalTaskHelper.instance.IsDailyPurchased());

        BillingPays();
        Do("click Canvas/PresentPopup2(Clone)/Buy");
        // The special offer pays 60 coins and 2 each of the row, oven and rainbow breakers, marks
        // the day's purchase and closes its popup.
        Assert.Equal(60, Coins);
        Assert.Equal(new[] { 2, 2, 2 }, new[] { Data.GetRowBreaker(), Data.GetOvenBreaker(), Data.GetRainbowBreaker() });
        Assert.True(FestivalTaskHelper.instance.IsDailyPurchased());
        Assert.False(Shown("Canvas/PresentPopup2(Clone)"));

        Do("click Canvas/MapPackagePopup/Buy");
        // The map package adds 50 coins (60 → 110) and 2 row breakers (2 → 4), and removes both
        // its popup and PresentIcon.
        Assert.Equal(110, Coins);
        Assert.Equal("110", TextAt("Canvas/MapScene/Coin"));
        Assert.Equal(new[] { 4, 2, 2 }, new[] { Data.GetRowBreaker(), Data.GetSingleBreaker(), Data.GetColumnBreaker() });
        Assert.False(Shown("Canvas/MapPackagePopup") || Shown("Canvas/PresentIcon"));

        Do("key Escape");
        Restart();
        Host.Start("MapScene");
        // PresentIcon stays hidden after a restart, so the bought state is kept across launches.
        Assert.False(Shown("Canvas/PresentIcon"));
        Assert.DoesNotContain("Exception", Log);
    }

    [Fact]
    public void RemoveAdsBuysOnlyWhenPaidAndKeepsAdsOffAfterARestart()
    {
        Host.Start("MapScene");
        Do("click Canvas/BottomBar/RemoveAds", "click Canvas/RemoveAdsPopup(Clone)/Buy");
        Assert.Contains("[Android] purchase noads at 0.99", Log);
        Assert.False(Shown("Canvas/PurchaseWaitingPopup(Clone)"));
        Assert.DoesNotContain("Exception", Log);
        Assert.True(Configure.instance.isShowAds && Shown("Canvas/RemoveAdsPopup(Clone)"));

        BillingPays();
        Do("click Canvas/RemoveAdsPopup(Clone)/Buy");
        Assert.False(Configure.instance.isShowAds);
        Assert.False(Shown("Canvas/RemoveAdsIcon") || Shown("Canvas/RemoveAdsPopup(Clone)") || Shown("Canvas/PurchaseWaitingPopup(Clone)"));

        Do("key Escape");
        Restart();
        // The log length is marked before the relaunch, so only lines written after it are
        // searched for a shown interstitial.
        int mark = Log.Length;
        Host.Start("MapScene");
        Assert.False(Configure.instance.isShowAds);
        Assert.DoesNotContain("interstitial shown", Log.Substring(mark));
        Assert.DoesNotContain("Exception", Log);
    }

    [Fact]
    public void FacebookLoginPaysTenShowsTheRewardAndHidesTheIcon()
    {
        const string P = "Canvas/FacebookLoginPopup(Clone)/";
        Host.Start("MapScene");
        // Logging in pays 10 coins, swaps LoginUI for LoginReward and marks the festival's
        // Facebook task.
        Do("click Canvas/FacebookLoginIcon", "click " + P + "LoginUI/Login");
        Assert.Equal(10, Coins);
        Assert.Equal("10", TextAt("Canvas/MapScene/Coin"));
        Assert.True(Shown(P + "LoginReward") && !Shown(P + "LoginUI"));
        Assert.True(FestivalTaskHelper.instance.IsFacebookLogin());

        Do("click " + P + "LoginReward/OK");
        Assert.False(Shown("Canvas/FacebookLoginIcon") || Shown("Canvas/FacebookLoginPopup(Clone)"));

        // After OK the icon is gone, and it stays gone after a restart.
        Restart();
        Host.Start("MapScene");
        Assert.False(Shown("Canvas/FacebookLoginIcon"));
    }
}
