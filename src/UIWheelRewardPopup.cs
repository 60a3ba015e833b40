/*
 * Grants and shows the prize picked by the last wheel spin. On Start it reads
 * GameData.wheelRewardType, which UIWheelPopup sets before this popup opens. It adds the matching
 * item, which is 100 coins, one life through the LifeBar, or one booster, and activates the
 * matching child under Content. An unknown type grants and shows nothing. Because the grant
 * happens in Start, it runs once for each instance of the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWheelRewardPopup : MonoBehaviour
{
	void Start () {
        switch (GameData.instance.wheelRewardType)
        {
            case Configure.WHEEL_REWARD_100_COINS:
                GameData.instance.SavePlayerCoin( GameData.instance.GetPlayerCoin() + 100);
                GameObject.Find("MapScene").GetComponent<MapScene>().UpdateCoinAmountLabel();
                gameObject.transform.Find("Content").Find("100coin").gameObject.SetActive(true);
                break;
            case Configure.WHEEL_REWARD_HEART:
                GameObject.Find("LifeBar").GetComponent<Life>().AddLife(1);
                gameObject.transform.Find("Content").Find("Heart").gameObject.SetActive(true);
                break;
            case Configure.WHEEL_REWARD_SINGLE_BREAKER:
                GameData.instance.SaveSingleBreaker(GameData.instance.GetSingleBreaker() + 1);
                gameObject.transform.Find("Content").Find("SingleBreaker").gameObject.SetActive(true);
                break;
            case Configure.WHEEL_REWARD_MAGIC_BOMB:
                // The magic bomb prize goes to the begin-bomb counter, read from the
                // beginBombBreaker field instead of through a getter.
                GameData.instance.SaveBeginBombBreaker(GameData.instance.beginBombBreaker + 1);
                gameObject.transform.Find("Content").Find("MagicBomb").gameObject.SetActive(true);
                break;
            case Configure.WHEEL_REWARD_RAINBOW:
                GameData.instance.SaveRainbowBreaker(GameData.instance.GetRainbowBreaker() + 1);
                gameObject.transform.Find("Content").Find("RainBow").gameObject.SetActive(true);
                break;
            case Configure.WHEEL_REWARD_ROW_BREAKER:
                GameData.instance.SaveRowBreaker(GameData.instance.GetRowBreaker() + 1);
                gameObject.transform.Find("Content").Find("RowBreaker").gameObject.SetActive(true);
                break;
            case Configure.WHEEL_REWARD_COLUMN_BREAKER:
                GameData.instance.SaveColumnBreaker(GameData.instance.GetColumnBreaker() + 1);
                gameObject.transform.Find("Content").Find("ColumnBreaker").gameObject.SetActive(true);
                break;
            default:
                break;
        }
	}

    /// <summary>
    /// Forwards to the wheel popup found by its clone name "WheelPopup(Clone)", so that popup must
    /// be active in the scene when this is called.
    /// </summary>
    public void popupWatchVideoForFreeWheel(){
        GameObject.Find("WheelPopup(Clone)").GetComponent<UIWheelPopup>().popupWatchVideoForFreeWheel();
	}
     
}
