/*
 * Runs a 25-day sign-in calendar kept in PlayerPrefs as a count of days claimed and the date of
 * the last claim. init reads that state and works out how many days are due. Start shows a check
 * mark for each claimed day and picks the SignIn or Close button. onSignIn either claims one day
 * at once or asks for coins to cover missed days first. signIn marks the new days, grants each
 * day's reward from a fixed table and saves the new count and today's date.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UISignInPopup : MonoBehaviour
{
    /// <summary>
    /// These keys are shared by the instance methods and the static needShowSignInPopup. KEY_DATE
    /// holds a yyyy-MM-dd string.
    /// </summary>
    private const string KEY_COUNT = "SIGN-IN-COUNT";
    private const string KEY_DATE = "SIGN-IN-DATE";
    private const int PER_SIGN_IN_PRICE = 20;
    /// <summary>
    /// Total days in the calendar. It is also the number of Ok1..Ok25 check-mark children and of
    /// reward cases.
    /// </summary>
    private const int SIGN_IN_MAX = 25;
    private string todayString;
    private DateTime today;
    private int haveSignIncount;
    /// <summary>
    /// Days to claim on the next sign-in, today included. It is computed in init and set to 1 by
    /// resetSignIn.
    /// </summary>
    private int theCountNeedSignIn;

    private GameObject btnSignIn;
    private GameObject btnClose;

    private GameObject payDialog;
    private GameObject payDialogText;

    public PopupOpener shopPopup;
    /// <summary>
    /// Set to true just before the shop is opened for lack of coins; it is a public static flag.
    /// </summary>
    public static bool needShowAddCoinsUI = false;

    /// <summary>
    /// True when more days have passed than remain in the calendar. onSignIn then quotes every due
    /// day instead of all but today.
    /// </summary>
    bool isMoreThanLastDay = true;
    void Start()
    {
        init();

        if (IsNeedSignIn())
        {
            btnSignIn.SetActive(true);
            btnClose.SetActive(false);
        }
        else
        {
            btnSignIn.SetActive(false);
            btnClose.SetActive(true);
        }
        // Shows check marks for days already claimed. With a count of 0 the loop does not run.
        performSignIn(1, haveSignIncount);
    }

    /// <summary>
    /// The stored date parses to midnight while today includes the time, so whole days elapsed are
    /// counted: a claim dated yesterday gives days = 1 at any hour today. Example: 3 days claimed
    /// and the last claim 4 days ago give longest = 22, theCountNeedSignIn = 4 and
    /// isMoreThanLastDay false. On the day of the last claim, days is 0, so nothing is due.
    /// </summary>
    void init()
    {
        haveSignIncount = PlayerPrefs.GetInt(KEY_COUNT, 0);
        todayString = DateTime.Now.ToString("yyyy-MM-dd");
        today = DateTime.Now;
        
        if (haveSignIncount == 0)
        {
            theCountNeedSignIn = 1;
        }
        else
        {
            string lastDateString = PlayerPrefs.GetString(KEY_DATE, string.Empty);
            DateTime lastDate = Convert.ToDateTime(lastDateString);
            int days = (today-lastDate).Days;
            int longestSignInDayCount = SIGN_IN_MAX - haveSignIncount;
            theCountNeedSignIn = Math.Min(days, longestSignInDayCount);
            if (days > longestSignInDayCount){
                isMoreThanLastDay = true;
            }else{
                isMoreThanLastDay = false;
            }
        }
        // Children are looked up by fixed names, so the prefab must keep the Buttons/SignIn,
        // Buttons/Close and Dialogs/AskForPay/InfoText hierarchy.
        btnSignIn = gameObject.transform.Find("Buttons").Find("SignIn").gameObject;
        btnClose = gameObject.transform.Find("Buttons").Find("Close").gameObject;
        payDialog = gameObject.transform.Find("Dialogs").Find("AskForPay").gameObject;
        payDialogText = payDialog.transform.Find("InfoText").gameObject;
    }

    /// <summary>
    /// With one day due it claims at once; with more it fills the pay dialog and waits for
    /// payForSignIn. Example: 4 days due with isMoreThanLastDay false quotes 3 days and 60 coins. 5
    /// days due with it true quotes 5 days and 100 coins.
    /// </summary>
    public void onSignIn()
    {
        if (theCountNeedSignIn > 1)
        {
            string pay = "";
            int dayCount;
            if (isMoreThanLastDay)
            {
                dayCount = theCountNeedSignIn;
            }
            else
            {
                dayCount = theCountNeedSignIn - 1;
            }
            int needCoins = dayCount * PER_SIGN_IN_PRICE;
            pay = "Re-sign " + dayCount + " days using " + needCoins + " coins?";
            payDialogText.GetComponent<Text>().text = pay;
            showPayDialog();
        }
        else
        {
            signIn();
        }
    }

    /// <summary>
    /// Starts the calendar over: clears all 25 marks, then claims day 1 with its reward, which
    /// saves a count of 1.
    /// </summary>
    public void resetSignIn()
    {
        resetSignInUI();
        haveSignIncount = 0;
        theCountNeedSignIn = 1;
        signIn();
    }

    /// <summary>
    /// Charges 20 coins for each due day other than today, so 4 days due cost 60. With enough coins
    /// it refreshes the map's coin label and claims all due days; otherwise it sends the player to
    /// the shop.
    /// </summary>
    public void payForSignIn()
    {
        int needCoins = (theCountNeedSignIn-1) * PER_SIGN_IN_PRICE;
        int haveCoins = GameData.instance.GetPlayerCoin();
        if (haveCoins >= needCoins)
        {
            GameData.instance.SavePlayerCoin(haveCoins - needCoins);
            GameObject.Find("MapScene").GetComponent<MapScene>().UpdateCoinAmountLabel();
            AudioManager.instance.CoinPayAudio();
            signIn();
        }else{
            showAddCoinsInItemStore();
        }
    }

    /// <summary>
    /// The shop opens only when no object named InappGameStore is active, so a second store is not
    /// stacked on an open one.
    /// </summary>
    void showAddCoinsInItemStore(){
        if (!GameObject.Find("InappGameStore")){
            needShowAddCoinsUI = true;
            shopPopup.OpenPopup();
        }
    }
    /// <summary>
    /// Claims days haveSignIncount+1 through haveSignIncount+theCountNeedSignIn. Example: 3 claimed
    /// and 4 due marks Ok4..Ok7, grants rewards 4 to 7 and saves a count of 7 with today's date.
    /// needShowSignInPopup then returns false for the rest of the day.
    /// </summary>
    void signIn()
    {
        int newCount = haveSignIncount + theCountNeedSignIn;
        performSignIn(haveSignIncount+1, newCount);
        // Each reward call re-reads the saved amounts, so the rewards of consecutive days add up.
        for (int i = haveSignIncount+1 ; i <= newCount ; i ++){
            reward(i);
        }
        AudioManager.instance.CoinAddAudio();
        GameObject.Find("MapScene").GetComponent<MapScene>().UpdateCoinAmountLabel();
        PlayerPrefs.SetInt(KEY_COUNT, newCount);
        PlayerPrefs.SetString(KEY_DATE, todayString);
        btnSignIn.SetActive(false);
        btnClose.SetActive(true);
    }

    /// <summary>
    /// Turns on check marks Ok{begin}..Ok{end} under OKList. An end below begin shows none.
    /// </summary>
    void performSignIn(int begin, int end)
    {
        Transform okList = gameObject.transform.Find("OKList");
        for (int i = begin; i <= end; i++)
        {
            okList.Find("Ok" + i).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Grants the reward for calendar day id. All amounts are read before the switch, and each Save
    /// writes the value read plus the bonus. Coins range from 1 on day 1 to 160 on day 21, and
    /// boosters are added from day 7 on. An id outside 1..25 grants nothing.
    /// </summary>
    void reward(int id){
        int coin = GameData.instance.GetPlayerCoin();
        int singleBreaker = GameData.instance.GetSingleBreaker();
        int columnBreaker = GameData.instance.GetColumnBreaker();
        int rowBreaker = GameData.instance.GetRowBreaker();
        int rainbowBreaker = GameData.instance.GetRainbowBreaker();
        int ovenBreaker = GameData.instance.GetOvenBreaker();
        int beginFiveMove = GameData.instance.GetBeginFiveMoves();
        int beginBombBreaker = GameData.instance.GetBeginBombBreaker();
        int beginRainbow = GameData.instance.GetBeginRainbow();
        switch (id){
        case 1:
            GameData.instance.SavePlayerCoin(coin + 1);
            break;
        case 2:
            GameData.instance.SavePlayerCoin(coin + 6);
            break;
        case 3:
            GameData.instance.SavePlayerCoin(coin + 6);
            break;
        case 4:
            GameData.instance.SavePlayerCoin(coin + 6);
            break;
        case 5:
            GameData.instance.SavePlayerCoin(coin + 8);
            break;
        case 6:
            GameData.instance.SavePlayerCoin(coin + 8);
            break;
        case 7:
            GameData.instance.SavePlayerCoin(coin + 20);
            GameData.instance.SaveSingleBreaker(singleBreaker + 6);
            break;
        case 8:
            GameData.instance.SavePlayerCoin(coin + 8);
            GameData.instance.SaveColumnBreaker(columnBreaker + 1);
            break;
        case 9:
            GameData.instance.SavePlayerCoin(coin + 8);
            GameData.instance.SaveRowBreaker(rowBreaker + 1);
            break;
        case 10:
            GameData.instance.SavePlayerCoin(coin + 8);
            break;
        case 11:
            GameData.instance.SavePlayerCoin(coin + 10);
            GameData.instance.SaveOvenBreaker(ovenBreaker + 1);
            break;
        case 12:
            GameData.instance.SavePlayerCoin(coin + 20);
            GameData.instance.SaveRainbowBreaker(rainbowBreaker + 1);
            break;
        case 13:
            GameData.instance.SavePlayerCoin(coin + 30);
            GameData.instance.SaveBeginFiveMoves(beginFiveMove + 1);
            break;
        case 14:
            GameData.instance.SavePlayerCoin(coin + 100);
            GameData.instance.SaveBeginRainbow(beginRainbow + 4);
            GameData.instance.SaveBeginBombBreaker(beginBombBreaker + 4);
            break;
        case 15:
            GameData.instance.SavePlayerCoin(coin + 40);
            GameData.instance.SaveSingleBreaker(singleBreaker + 2);
            break;
        case 16:
            GameData.instance.SavePlayerCoin(coin + 40);
            GameData.instance.SaveColumnBreaker(columnBreaker + 3);
            break;
        case 17:
            GameData.instance.SavePlayerCoin(coin + 40);
            GameData.instance.SaveRowBreaker(rowBreaker + 3);
            break;
        case 18:
            GameData.instance.SavePlayerCoin(coin + 50);
            GameData.instance.SaveBeginFiveMoves(beginFiveMove + 1);
            break;
        case 19:
            GameData.instance.SavePlayerCoin(coin + 55);
            GameData.instance.SaveSingleBreaker(singleBreaker + 1);
            GameData.instance.SaveOvenBreaker(ovenBreaker + 1);
            break;
        case 20:
            GameData.instance.SavePlayerCoin(coin + 60);
            GameData.instance.SaveSingleBreaker(singleBreaker + 2);
            GameData.instance.SaveRainbowBreaker(rainbowBreaker + 2);
            break;
        case 21:
            GameData.instance.SavePlayerCoin(coin + 160);
            GameData.instance.SaveBeginRainbow(beginRainbow + 1);
            GameData.instance.SaveRainbowBreaker(rainbowBreaker + 1);
            GameData.instance.SaveBeginBombBreaker(beginBombBreaker + 1);
            break;
        case 22:
            GameData.instance.SavePlayerCoin(coin + 70);
            GameData.instance.SaveBeginRainbow(beginRainbow + 2);
            GameData.instance.SaveRainbowBreaker(rainbowBreaker + 2);
            GameData.instance.SaveBeginBombBreaker(beginBombBreaker + 2);
            break;
        case 23:
            GameData.instance.SavePlayerCoin(coin + 80);
            GameData.instance.SaveBeginFiveMoves(beginFiveMove + 3);
            GameData.instance.SaveBeginBombBreaker(beginBombBreaker + 3);
            break;
        case 24:
            GameData.instance.SavePlayerCoin(coin + 90);
            GameData.instance.SaveSingleBreaker(singleBreaker + 4);
            GameData.instance.SaveRowBreaker(rowBreaker + 4);
            GameData.instance.SaveColumnBreaker(columnBreaker + 4);
            break;
        case 25:
            GameData.instance.SavePlayerCoin(coin + 100);
            GameData.instance.SaveBeginRainbow(beginRainbow + 5);
            GameData.instance.SaveRainbowBreaker(rainbowBreaker + 5);
            GameData.instance.SaveBeginBombBreaker(beginBombBreaker + 5);
            break;
        }
    }

    /// <summary>
    /// Hides all 25 check marks before the calendar restarts.
    /// </summary>
    void resetSignInUI() {
        Transform okList = gameObject.transform.Find("OKList");
        for (int i = 1; i <= SIGN_IN_MAX; i++)
        {
            okList.Find("Ok" + i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sign-in is offered when nothing was claimed yet, or when the calendar is unfinished and at
    /// least one day is due. On the day of the last claim, theCountNeedSignIn is 0, so the Close
    /// button shows.
    /// </summary>
    private bool IsNeedSignIn()
    {
        // 0 means never signed
        if (haveSignIncount == 0)
        {
            return true;
        }

        // reach last date
        if (haveSignIncount >= SIGN_IN_MAX)
        {
            return false;
        }

        if (theCountNeedSignIn > 0)
        {
            return true;
        }

        return false;
    }

    public void showPayDialog()
    {
        payDialog.SetActive(true);
    }

    public void hidePayDialog()
    {
        payDialog.SetActive(false);
    }

    /// <summary>
    /// Checks PlayerPrefs only. It returns false once all 25 days are claimed or when the last
    /// claim is dated today, and true otherwise, including when nothing was ever claimed.
    /// </summary>
    public static bool needShowSignInPopup()
    {
        int count = PlayerPrefs.GetInt(KEY_COUNT, 0);

        if (count >= SIGN_IN_MAX)
        {
            return false;
        }

        string todayString = DateTime.Now.ToString("yyyy-MM-dd");
        string dateString = PlayerPrefs.GetString(KEY_DATE, string.Empty);
        if (todayString.Equals(dateString))
        {
            return false;
        }

        return true;
    }
}
