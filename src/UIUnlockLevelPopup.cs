/*
 * Popup for a locked map level. It shows the two unlock requirements with check marks. Each frame
 * it swaps between a Play button and a PayToPlay button according to the level's entry in
 * GameData.lockedLevelInfo. Paying deducts coins, records the unlock and hides the lock icon on
 * the map button for that level.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIUnlockLevelPopup : MonoBehaviour
{
    public PopupOpener shopPopup;
    public PopupOpener levelPopup;
    public Text text1;
    public Text text2;
    GameObject check1;
    GameObject check2;
    GameObject playButton;
    GameObject payToPlayButton;
    bool isLevelEnough;
    bool isStarsEnough;
    private int level;


    void Start()
    {
        check1 = gameObject.transform.Find("Content").Find("Requirement1").Find("Check").gameObject;
        check2 = gameObject.transform.Find("Content").Find("Requirement2").Find("Check").gameObject;
        playButton = gameObject.transform.Find("Button").Find("Play").gameObject;
        payToPlayButton = gameObject.transform.Find("Button").Find("PayToPlay").gameObject;
        InitContent();
    }

    /// <summary>
    /// Runs every frame, where the stored string "true" means the level is still locked.
    /// </summary>
    void Update()
    {
        string val = (string) GameData.instance.lockedLevelInfo[level.ToString()];
        bool hasLock = val.Equals("true");
        Debug.Log("hasLock" + val);
        if (!hasLock)
        {
            playButton.SetActive(true);
            payToPlayButton.SetActive(false);
        }
        else
        {
            playButton.SetActive(false);
            payToPlayButton.SetActive(true);
        }
    }

    /// <summary>
    /// The level requirement shows as met in every case; only the star check depends on
    /// UILevel.StarsEnough. For level 12 the first text reads "Pass stage 11 to unlock".
    /// </summary>
    void InitContent()
    {
        level = LevelLoader.instance.level;
        int stars = UILevel.RequireStars(level);
        text1.text = "Pass stage " + (level-1) + " to unlock";
        text2.text = "Requires " + stars + " stars to unlock";
        isLevelEnough = true;
        if (isLevelEnough) {
            check1.SetActive(true);
        } else {
            check1.SetActive(false);
        }
        isStarsEnough = UILevel.StarsEnough(level);
        if (isStarsEnough) {
            check2.SetActive(true);
        } else {
            check2.SetActive(false);
        }
    }
    public void Play()
    {
        AudioManager.instance.ButtonClickAudio();
        levelPopup.OpenPopup();
    }

    /// <summary>
    /// Opens the shop when the player has under 30 coins. Otherwise it deducts 20 coins, saves the
    /// unlock and finds the map button by its name "Level (n)" to hide its Lock child.
    /// </summary>
    public void PayToPlay()
    {

        AudioManager.instance.ButtonClickAudio();
        int playerCoin = GameData.instance.playerCoin;
        if (playerCoin < 30)
        {
            shopPopup.OpenPopup();
        } else {
            GameData.instance.SavePlayerCoin(GameData.instance.GetPlayerCoin() - 20);
            GameObject.Find("MapScene").GetComponent<MapScene>().UpdateCoinAmountLabel();
            GameData.instance.SaveUnLockedLevelInfo(level);
            GameObject lockGo = GameObject.Find("Level (" + level + ")").transform.Find("Button").transform.Find("Lock").gameObject;
            if (lockGo){
                lockGo.SetActive(false);
            }
        }
    }

    public void Close()
    {
        AudioManager.instance.ButtonClickAudio();
    }
}
