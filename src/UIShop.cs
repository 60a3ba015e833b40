/*
 * Runs the coin shop: Start finds the four content panels, their tabs and two dialogs by child
 * path, then opens the Gold tab if UISignInPopup asked for it and Packs otherwise. Showing a
 * section goes through selectContent and clickTab, which keep one panel active and one tab lowered
 * and disabled. The buy methods take a coin price from inspector fields by product id; if the
 * player can pay they deduct it, add items through GameData, show the success dialog, refresh the
 * coin label and play a sound, otherwise they switch to the Gold tab.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIShop : MonoBehaviour
{
    public Text coinText;

    #region 1.Packs
    /// <summary>
    /// Coin prices set in the inspector; buyPacks maps product ids 1 to 3 onto these in order.
    /// </summary>
    public int Packs1Price;
    public int Packs2Price;
    public int Packs3Price;
    #endregion

    #region 2.ItemA
    /// <summary>
    /// Prices for buyItemA ids 1 to 10, in order.
    /// </summary>
    public int ItemA1Price;
    public int ItemA2Price;
    public int ItemA3Price;
    public int ItemA4Price;
    public int ItemA5Price;
    public int ItemA6Price;
    public int ItemA7Price;
    public int ItemA8Price;
    public int ItemA9Price;
    public int ItemA10Price;
    #endregion

    #region  3.ItemB
    /// <summary>
    /// Prices for buyItemB ids 1 to 8, in order.
    /// </summary>
    public int ItemB1Price;
    public int ItemB2Price;
    public int ItemB3Price;
    public int ItemB4Price;
    public int ItemB5Price;
    public int ItemB6Price;
    public int ItemB7Price;
    public int ItemB8Price;
    #endregion

    #region 4.Gold
    public int Gold1Price;
    public int Gold2Price;
    public int Gold3Price;
    public int Gold4Price;
    public int Gold5Price;
    #endregion

    // 商铺有四种类型 Packs、ItemA、ItemB、Gold
    private GameObject PakcsContent;
    private GameObject ItemAContent;
    private GameObject ItemBContent;
    private GameObject Gold;

    /// <summary>
    /// The panel currently shown; null until Start selects one, so the first selectContent has
    /// nothing to hide.
    /// </summary>
    private GameObject selectedContent;

    private GameObject tabPacks;
    private GameObject tabItemA;
    private GameObject tabItemB;
    private GameObject tabGold;
    /// <summary>
    /// The lowered tab; clickTab raises it again before lowering the next one.
    /// </summary>
    private GameObject selectedTab;

    /// <summary>
    /// How far a selected tab drops below its resting position; selectTab and unselectTab use the
    /// same amount so a tab returns exactly to where it was.
    /// </summary>
    private const int TAB_DOWN_SPAN = 30;

    private GameObject DialogCoinIsNotEnough;
    private GameObject DialogSuccess;

    // Use this for initialization
    void Start()
    {
        // Every path must exist under this object, or Find returns null and the .gameObject access
        // fails, leaving the shop without panels.
        PakcsContent = gameObject.transform.Find("PakcsContent").gameObject;
        ItemAContent = gameObject.transform.Find("ItemAContent").gameObject;
        ItemBContent = gameObject.transform.Find("ItemBContent").gameObject;
        Gold = gameObject.transform.Find("Gold").gameObject;
        tabPacks = gameObject.transform.Find("Tabs").Find("Packs").gameObject;
        tabItemA = gameObject.transform.Find("Tabs").Find("ItemA").gameObject;
        tabItemB = gameObject.transform.Find("Tabs").Find("ItemB").gameObject;
        tabGold = gameObject.transform.Find("Tabs").Find("Gold").gameObject;
        DialogCoinIsNotEnough = gameObject.transform.Find("OtherDialogs").Find("CoinIsNotEnoughDialog").gameObject;
        DialogSuccess = gameObject.transform.Find("OtherDialogs").Find("SuccessDialog").gameObject;

        Debug.Log("Start");
        // The flag is consumed here, so only the first shop opening after it was set lands on
        // Gold.
        if (UISignInPopup.needShowAddCoinsUI) {
            selectGold();
            UISignInPopup.needShowAddCoinsUI = false;
        } else {
            selectPakcsContent();
        }
    }

    public void hideDialogCoinIsNotEnough() {
        Animator animator = DialogCoinIsNotEnough.GetComponent<Animator>();
        // Plays the Close animation first; the coroutine deactivates the dialog half a second
        // later so the animation can be seen.
        animator.Play("Close");

        StartCoroutine(removeDialogCoinIsNotEnough());
    }

    IEnumerator removeDialogCoinIsNotEnough() {
        yield return new WaitForSeconds(0.5f);
        DialogCoinIsNotEnough.SetActive(false);
    }

    public void hideDialogSuccess() {
        Animator animator = DialogSuccess.GetComponent<Animator>();
        // Same close-then-deactivate sequence as hideDialogCoinIsNotEnough.
        animator.Play("Close");

        StartCoroutine(removeDialogSuccess());
    }

    IEnumerator removeDialogSuccess() {
        yield return new WaitForSeconds(0.5f);
        DialogSuccess.SetActive(false);
    }

    void selectContent(GameObject content) {
        // Hides the previous panel before activating the new one; choosing the panel already shown
        // deactivates and reactivates it.
        if (selectedContent != null) {
            selectedContent.SetActive(false);
        }

        selectedContent = content;
        selectedContent.SetActive(true);
    }

    void selectTab(GameObject tabGameObject) {
        Vector3 pos = tabGameObject.transform.localPosition;
        // E.g. a tab at y 40 moves to 10; the disabled button keeps the lowered tab from being
        // clicked again.
        pos.y = pos.y - TAB_DOWN_SPAN;
        tabGameObject.transform.localPosition = pos;
        Button btn = tabGameObject.transform.GetComponent<Button>();
        btn.interactable = false;
    }

    void unselectTab(GameObject tabGameObject) {
        Vector3 pos = tabGameObject.transform.localPosition;
        pos.y = pos.y + TAB_DOWN_SPAN;
        tabGameObject.transform.localPosition = pos;
        Button btn = tabGameObject.transform.GetComponent<Button>();
        btn.interactable = true;
    }

    void clickTab(GameObject tabGameObject) {
        // Raising the old tab before lowering the new one keeps positions consistent; if the same
        // tab is chosen again, as when a failed purchase calls selectGold while Gold is open, it
        // goes up 30 and down 30 and ends where it was.
        if (selectedTab != null) {
            unselectTab(selectedTab);
        }

        selectedTab = tabGameObject;
        selectTab(selectedTab);
    }

    public void selectPakcsContent() {
        selectContent(PakcsContent);
        clickTab(tabPacks);
    }

    public void selectItemAContent() {
        selectContent(ItemAContent);
        clickTab(tabItemA);
    }

    public void selectItemBContent() {
        selectContent(ItemBContent);
        clickTab(tabItemB);
    }

    public void selectGold() {
        selectContent(Gold);
        clickTab(tabGold);

        Debug.Log("selectGold");
    }

    public void buyPacks(int productid) {
        // An id outside 1 to 3 leaves price at 0, so the coin check passes, nothing is charged or
        // granted, and the success dialog still shows.
        int price = 0;
        switch (productid) {
            case 1:
                price = Packs1Price;
                break;
            case 2:
                price = Packs2Price;
                break;
            case 3:
                price = Packs3Price;
                break;
        }

        int coins = GameData.instance.GetPlayerCoin();
        // Equal coins are enough: 100 coins buy a 100-coin pack and leave 0.
        if (coins >= price) {
            GameData.instance.SavePlayerCoin(coins - price);

            // Pack 1 adds 10 single, row and column breakers, pack 2 adds 10 rainbow, oven and row
            // breakers, pack 3 adds 10 of each begin-of-level item plus 10 rainbow breakers.
            switch (productid) {
                case 1:
                    GameData.instance.SaveSingleBreaker(GameData.instance.GetSingleBreaker() + 10);
                    GameData.instance.SaveRowBreaker(GameData.instance.GetRowBreaker() + 10);
                    GameData.instance.SaveColumnBreaker(GameData.instance.GetColumnBreaker() + 10);
                    break;
                case 2:
                    GameData.instance.SaveRainbowBreaker(GameData.instance.GetRainbowBreaker() + 10);
                    GameData.instance.SaveOvenBreaker(GameData.instance.GetOvenBreaker() + 10);
                    GameData.instance.SaveRowBreaker(GameData.instance.GetRowBreaker() + 10);
                    break;
                case 3:
                    // These begin-of-level counts are assigned as GameData fields directly, while
                    // breakers go through the Save methods.
                    GameData.instance.beginFiveMoves = GameData.instance.beginFiveMoves + 10;
                    GameData.instance.beginRainbow = GameData.instance.beginRainbow + 10;
                    GameData.instance.beginBombBreaker = GameData.instance.beginBombBreaker + 10;
                    GameData.instance.SaveRainbowBreaker(GameData.instance.GetRainbowBreaker() + 10);
                    break;
            }

            // Shown after the inventory is updated; hideDialogSuccess closes it.
            DialogSuccess.SetActive(true);
            UpdateCoinAmountLabel();

            AudioManager.instance.CoinAddAudio();
        } else {
            // Not enough coins sends the player to the Gold tab instead of showing
            // DialogCoinIsNotEnough.
            selectGold();
        }

    }

    public void buyItemA(int productid) {
        int price = 0;
        switch (productid) {
            case 1:
                price = ItemA1Price;
                break;
            case 2:
                price = ItemA2Price;
                break;
            case 3:
                price = ItemA3Price;
                break;
            case 4:
                price = ItemA4Price;
                break;
            case 5:
                price = ItemA5Price;
                break;
            case 6:
                price = ItemA6Price;
                break;
            case 7:
                price = ItemA7Price;
                break;
            case 8:
                price = ItemA8Price;
                break;
            case 9:
                price = ItemA9Price;
                break;
            case 10:
                price = ItemA10Price;
                break;

        }

        int coins = GameData.instance.GetPlayerCoin();
        // Same pay-or-redirect rule as buyPacks.
        if (coins >= price) {
            GameData.instance.SavePlayerCoin(coins - price);

            // Odd ids grant 3 of a breaker and the following even id grants 10 of the same one,
            // e.g. id 5 gives 3 row breakers and id 6 gives 10.
            switch (productid) {
                case 1:
                    GameData.instance.SaveSingleBreaker(GameData.instance.GetSingleBreaker() + 3);
                    break;
                case 2:
                    GameData.instance.SaveSingleBreaker(GameData.instance.GetSingleBreaker() + 10);
                    break;
                case 3:
                    GameData.instance.SaveColumnBreaker(GameData.instance.GetColumnBreaker() + 3);
                    break;
                case 4:
                    GameData.instance.SaveColumnBreaker(GameData.instance.GetColumnBreaker() + 10);
                    break;
                case 5:
                    GameData.instance.SaveRowBreaker(GameData.instance.GetRowBreaker() + 3);
                    break;
                case 6:
                    GameData.instance.SaveRowBreaker(GameData.instance.GetRowBreaker() + 10);
                    break;
                case 7:
                    GameData.instance.SaveRainbowBreaker(GameData.instance.GetRainbowBreaker() + 3);
                    break;
                case 8:
                    GameData.instance.SaveRainbowBreaker(GameData.instance.GetRainbowBreaker() + 10);
                    break;
                case 9:
                    GameData.instance.SaveOvenBreaker(GameData.instance.GetOvenBreaker() + 3);
                    break;
                case 10:
                    GameData.instance.SaveOvenBreaker(GameData.instance.GetOvenBreaker() + 10);
                    break;
            }

            DialogSuccess.SetActive(true);
            UpdateCoinAmountLabel();

            AudioManager.instance.CoinAddAudio();
        } else {
            selectGold();
        }
    }

    public void buyItemB(int productid) {
        int price = 0;
        switch (productid) {
            case 1:
                price = ItemB1Price;
                break;
            case 2:
                price = ItemB2Price;
                break;
            case 3:
                price = ItemB3Price;
                break;
            case 4:
                price = ItemB4Price;
                break;
            case 5:
                price = ItemB5Price;
                break;
            case 6:
                price = ItemB6Price;
                break;
            case 7:
                price = ItemB7Price;
                break;
            case 8:
                price = ItemB8Price;
                break;
        }

        int coins = GameData.instance.GetPlayerCoin();
        Debug.Log("coins: " + coins);
        Debug.Log("price: " + price);
        // As in the other buy methods, an unknown id leaves price at 0 and passes this check
        // without granting anything.
        if (coins >= price) {
            GameData.instance.SavePlayerCoin(coins - price);

            // Ids 1 to 6 add 3 or 10 to the begin-of-level fields directly; ids 7 and 8 save
            // rerangeProp plus 3 or 10.
            switch (productid) {
                case 1:
                    GameData.instance.beginFiveMoves = GameData.instance.beginFiveMoves + 3;
                    break;
                case 2:
                    GameData.instance.beginFiveMoves = GameData.instance.beginFiveMoves + 10;
                    break;
                case 3:
                    GameData.instance.beginRainbow = GameData.instance.beginRainbow + 3;
                    break;
                case 4:
                    GameData.instance.beginRainbow = GameData.instance.beginRainbow + 10;
                    break;
                case 5:
                    GameData.instance.beginBombBreaker = GameData.instance.beginBombBreaker + 3;
                    break;
                case 6:
                    GameData.instance.beginBombBreaker = GameData.instance.beginBombBreaker + 10;
                    break;
                case 7:
                    GameData.instance.SaveRerangeProp(GameData.instance.rerangeProp + 3);
                    break;
                case 8:
                    GameData.instance.SaveRerangeProp(GameData.instance.rerangeProp + 10);
                    break;
            }

            DialogSuccess.SetActive(true);
            UpdateCoinAmountLabel();
            AudioManager.instance.CoinAddAudio();
        } else {
            selectGold();
        }

    }


    /// <summary>
    /// 更新钱包金额的UI
    /// </summary>
    void UpdateCoinAmountLabel() {
        // Prefers a UIShopPopupPlay on this same object, otherwise the MapScene object's label;
        // with neither present, no label changes.
        if (gameObject.GetComponent<UIShopPopupPlay>()) {
            gameObject.GetComponent<UIShopPopupPlay>().UpdateCoinAmountLabel();
        } else if (GameObject.Find("MapScene")) {
            GameObject.Find("MapScene").GetComponent<MapScene>().UpdateCoinAmountLabel();
        }
    }
}
