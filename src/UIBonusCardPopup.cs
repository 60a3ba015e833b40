/*
 * Sells and runs a weekly bonus card. PurchaseSuccess stores a purchase date and a deadline six
 * days later in PlayerPrefs as yyyy-MM-dd strings. GetBonus adds 50 coins and stores a "GetBonus"
 * key ending in today's date. SetUI reads these keys back to choose which buttons show and how
 * many days remain. It runs on Start, at the end of PurchaseSuccess and when the bonus card reward
 * popup is closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBonusCardPopup : MonoBehaviour
{
    /// <summary>
    /// 購買日 => PlayerPrefs key
    /// </summary>
    private const string PURCHASE_DATE = "bonus_card_purchase_date";
    /// <summary>
    /// 結束日期 => PlayerPrefs key
    /// </summary>
    private const string DEADLINE_DATE = "bonus_card_dealine_date";

    /// <summary>
    /// 週累積禮包的商品ID
    /// </summary>
    private const string BONUS_CARD_ID = "weekly_bonus_card";

    public string GetSkuWeeklyBonusCardId()
    {
        return BONUS_CARD_ID;
    }


	public Text remainBonusCountText;
	public Button buyBtn;
	public Button getRewardBtn;
	public GameObject hasRewardedGameObject;
	public Text coinText;
	public PopupOpener rewardPopup;
	public PopupOpener waitingPopup;


	// Use this for initialization
	void Awake () {
	}

	// Use this for initialization
	void Start () {
		this.SetUI ();
	}
	
	// Update is called once per frame
	void Update () {
	}


	public void SetUI(){
		hasRewardedGameObject.SetActive (false);
		getRewardBtn.gameObject.SetActive (false);

		//目前日期
		System.DateTime nowDateTime = System.DateTime.Today;
		string today = nowDateTime.ToString("yyyy-MM-dd");
		Debug.Log ("now " + today);

		//取得購買日與結束日
		string purchaseDate, deadlineDate;
		purchaseDate = PlayerPrefs.GetString(PURCHASE_DATE, string.Empty);
		deadlineDate = PlayerPrefs.GetString (DEADLINE_DATE, string.Empty);

        // Zero-padded yyyy-MM-dd strings compare in date order. Both ends are inclusive, so the
        // buy button stays hidden on the deadline day itself.
        if (!(purchaseDate.Equals (string.Empty) || deadlineDate.Equals(string.Empty)) && today.CompareTo (purchaseDate) >= 0 && today.CompareTo (deadlineDate) <= 0) {
			//hide buy btn
			buyBtn.gameObject.SetActive (false);
		}


		//Check is getReward
		if(PlayerPrefs.HasKey("GetBonus" + today)){
			hasRewardedGameObject.SetActive (true);
		} else {
			getRewardBtn.gameObject.SetActive (true);
		}
		
		//Set CoinText
		this.UpdateCoinText();

		//Set Count down days
		int remainDays;
		// Remaining days are zero before any purchase, or while the stored purchase date is still
		// in the future.
		if (deadlineDate.Equals(string.Empty) || purchaseDate.Equals(string.Empty) || System.DateTime.Today.Subtract(System.DateTime.Parse(purchaseDate)).Days < 0) {
			//尚未購買或購買時間尚未開始
			remainDays = 0;
		} else {
			try{
				//---計算剩餘天數 = 結束時間 - 現在時間---
				System.TimeSpan interval = System.DateTime.Parse (deadlineDate).Subtract (System.DateTime.Today);
				if (!PlayerPrefs.HasKey ("GetBonus" + today)) {
					// Today's unclaimed reward still counts as remaining. With the deadline six
					// days ahead, an unclaimed day shows 6 + 1 = 7 and a claimed day shows 6. On
					// the deadline day the count is 1 before claiming and 0 after.
					remainDays = interval.Days + 1;
				} else {
					remainDays = interval.Days ;
				}
				//---計算剩餘天數---
			}catch (System.Exception){
				// A deadline that fails to parse shows zero days.
				remainDays = 0;
			}
			
		}
		// After the deadline interval.Days turns negative. For example, the day after the deadline
		// gives -1 once claimed, and Max shows 0 instead.
		remainBonusCountText.text = System.Math.Max (remainDays, 0).ToString ();
	}

	public void UpdateCoinText(){
		coinText.text = GameData.instance.GetPlayerCoin ().ToString();
	}


    /// <summary>
    /// Android購買
    /// </summary>
	public void Purchase(){
		waitingPopup.OpenPopup ();

        PaymentManager.AndroidPurchase(this.name, this.GetSkuWeeklyBonusCardId(), "3.99", "PurchaseSuccess", "PurchaseFail");
	}

    /// <summary>
    /// 購買成功Callback
    /// </summary>
	public void PurchaseSuccess(){

		GameObject.Find ("PurchaseWaitingPopup(Clone)").GetComponent<Popup> ().Close ();
		//-----計算購買日與結束日-----
		System.DateTime nowDateTime = System.DateTime.Today;
		//今日
		string today = nowDateTime.ToString ("yyyy-MM-dd");
		//結束日
		string deadLine = nowDateTime.AddDays (6).ToString ("yyyy-MM-dd");
		Debug.Log ("taody" + today + " deadline" + deadLine);
		PlayerPrefs.SetString (PURCHASE_DATE, today);
		PlayerPrefs.SetString (DEADLINE_DATE, deadLine);

		//-----計算購買日與結束日-----
		PlayerPrefs.Save();

		FestivalTaskHelper.instance.SaveDailyPurchased ();
		// Find returns null when the festival task popup is not open, so it is refreshed only if
		// it exists.
		GameObject festivalTaskPopUp = GameObject.Find ("FestivalTaskPopup(Clone)");
		if (festivalTaskPopUp != null) {
			festivalTaskPopUp.GetComponent<UIFestivalTaskPopup> ().SetUI ();
		}

		//UI更新
		this.SetUI ();

        Umeng.Analytics.Event("weekly_card_purchase");
	}

    /// <summary>
    /// 購買失敗Callback
    /// </summary>
	public void PurchaseFail(){
		GameObject.Find ("PurchaseWaitingPopup(Clone)").GetComponent<Popup> ().Close ();
	}

    /// <summary>
    /// 領取獎勵
    /// </summary>
	public void GetBonus(){
		rewardPopup.OpenPopup ();

		//獲取今日
		string today = System.DateTime.Today.ToString ("yyyy-MM-dd");
		//給coin
		GameData.instance.SavePlayerCoin(GameData.instance.GetPlayerCoin () + 50);
		// Refreshes both the map scene's coin label and this popup's coin text to the new total.
		GameObject.Find ("MapScene").GetComponent<MapScene> ().UpdateCoinAmountLabel ();
		this.UpdateCoinText ();

		//記錄已領取獎勵
		PlayerPrefs.SetString ("GetBonus" + today, "true");
		PlayerPrefs.Save ();
        Umeng.Analytics.Event("weekly_card_get");
	}

	public void Close(){
		AudioManager.instance.ButtonClickAudio ();
	}
}
