/*
 * Drives the in-game HUD and popups through EventManager events. Each block collision adds a
 * point, game over saves the best score and freezes time, and finishing a level opens its popup.
 * Skin or setting changes respawn the character and refresh the stat labels from the selected
 * PlayerList entry. Start subscribes these handlers, fills labels from save data and BlockManager,
 * and spawns the character. Button handlers change Time.timeScale, reload scenes, spend gems to
 * remove the last three rows, and request rewarded ads after checking connectivity and ad
 * readiness.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class UIManager : Singleton<UIManager>
{
    public Text scoreText;
    public Text bestScoreText;
    public Text scoreGameOverText;
    public Text bestScoreGameOverText;
    public Text ballInfoText;
    public Text speedText;
    public Text gemText;
    public GameObject delete3RowButton;
    public GameObject fastCollectButton;
    public GameObject GameOverUI;
    public GameObject finishLevelPopup;
    public DOTweenAnimation _deadLineEffect;
    public GameObject notifyPopup;
    GameObject character;
    [SerializeField]
    PlayerList playerList;
    /// <summary>
    /// Entry of playerList at the saved item index; replaced when a SkinChangeEvent arrives.
    /// </summary>
    PlayerSetting playerSelected;

    private void Start()
    {
        //count score register event
        Singleton<EventManager>.Instance.AddListener<CollisionBlockEvent>(UpdateScore);

        //setup UI
        Singleton<EventManager>.Instance.AddListener<GameOverEvent>(EnableGameOverUI);
        Singleton<EventManager>.Instance.AddListener<CloseGameOverEvent>(Enable3RowRemove);
        Singleton<EventManager>.Instance.AddListener<ShootBallEvent>(Disable3RowRemove);
        Singleton<EventManager>.Instance.AddListener<ChangeSettingEvent>(ChangeSettingUI);
        Singleton<EventManager>.Instance.AddListener<GemChangeEvent>(UpdateGemText);
        Singleton<EventManager>.Instance.AddListener<FinishLevel>(EnableFinishLevelUI);
        Singleton<EventManager>.Instance.AddListener<SkinChangeEvent>(ChangeSkinCharacter);
        Singleton<EventManager>.Instance.AddListener<FinishSpawnBallEvent>(EnableFastCollectButton);

        // The saved item index must lie within playerList.list, or the list indexer throws
        // ArgumentOutOfRangeException.
        playerSelected = playerList.list[SaveData.GetItemSelected()];
        bestScoreText.text = string.Empty + SaveData.GetBestScore();
        ballInfoText.text = "Ball Bonus +" + (playerSelected.ballBonus);
        // ballSpeedBonus is shown as a percentage: 1 gives "Speed +100%" and 0.25 gives "Speed
        // +25%".
        speedText.text = "Speed +" + ((playerSelected.ballSpeedBonus)* 100f) + "%";
        gemText.text = string.Empty + SaveData.GetGem();
        scoreText.text = string.Empty + Singleton<BlockManager>.Instance.score;
        character = Instantiate(playerSelected.prefab);
        // Same spawn position as ChangeSkinCharacter uses, so a skin swap does not move the
        // character.
        character.transform.position = new Vector3(0, -4.36f, 0);
        Singleton<AdsManager>.Instance.HideBanner();
        Singleton<AdsManager>.Instance.ShowFullAd();
    }

    public void ChangeSkinCharacter(SkinChangeEvent _event)
    {
        playerSelected = playerList.list[SaveData.GetItemSelected()];
        // The old instance is destroyed before its replacement spawns, so only one character
        // exists after each change.
        Destroy(character);
        character = Instantiate(playerSelected.prefab);
        character.transform.position = new Vector3(0,-4.36f,0);
    }
    public void ChangeSettingUI(ChangeSettingEvent _event)
    {
        var playerSetting = playerList.list[SaveData.GetItemSelected()];
        // Driven by ChangeSettingEvent, which the shop queues after a skin purchase or selection,
        // so the labels follow the new bonuses.
        ballInfoText.text = "Ball +" + playerSetting.ballBonus;
        speedText.text = "Speed +" + (playerSetting.ballSpeedBonus * 100f) + "%";
    }

    public void UpdateGemText(GemChangeEvent _event)
    {
        gemText.text = string.Empty + SaveData.GetGem();
    }
    public void UpdateScore(CollisionBlockEvent _event)
    {
        // update score
        Singleton<BlockManager>.Instance.score += 1;
        scoreText.text = string.Empty + Singleton<BlockManager>.Instance.score;
    }

    public void Fast()
    {
        // Triple speed lasts until something sets timeScale again, such as SetTimeScale(1) in
        // Replay or GoHome.
        Time.timeScale = 3;
    }

    #region Event popup UI
    public void EnableGameOverUI(GameOverEvent _event)
    {
        Singleton<AdsManager>.Instance.ShowFullAd();
        int bestScore = SaveData.GetBestScore();
        //saveData
        if (Singleton<BlockManager>.Instance.score > bestScore)
        {
            SaveData.SetBestScore(Singleton<BlockManager>.Instance.score);
        }
        scoreGameOverText.text = string.Empty + Singleton<BlockManager>.Instance.score;
        bestScoreGameOverText.text = string.Empty + SaveData.GetBestScore();
        // Zero time scale stops physics and scaled-time updates while the game-over popup is
        // shown.
        Time.timeScale = 0;
        GameOverUI.SetActive(true);
    }
    public void EnableFinishLevelUI(FinishLevel _event)
    {
        Singleton<AdsManager>.Instance.ShowFullAd();
        finishLevelPopup.SetActive(true);
    }

    public void EnableFastCollectButton(FinishSpawnBallEvent _event)
    {
        fastCollectButton.SetActive(true);
    }
    #endregion

    

    public void Replay()
    {
        SetTimeScale(1);
        // Saved level progress is cleared so the reloaded game starts fresh, whereas GoHome saves
        // the board instead.
        SaveData.RemoveSaveLevel();
        SceneManager.LoadScene("MainGame");
    }

    public void GoHome()
    {
        SetTimeScale(1);
        // Saved before leaving so the current board can be restored on return.
        Singleton<BlockManager>.Instance.Save();
        SceneManager.LoadScene("MainMenu");
    }

    #region Delet 3 row
    public void Enable3RowRemove(CloseGameOverEvent _event)
    {
        delete3RowButton.SetActive(true);
        // The deadline effect plays while the row-removal offer is shown and is rewound when the
        // next ball is shot.
        _deadLineEffect.DOPlay();
    }

    public void EnablePausePanel()
    {
        Singleton<AdsManager>.Instance.RequestBanner();
        // Queuing ChangeSettingEvent makes every listener, such as the stat labels and the sound
        // button, re-read saved settings when pausing.
        Singleton<EventManager>.Instance.QueueEvent(new ChangeSettingEvent());
    }

    public void Disable3RowRemove(ShootBallEvent _event)
    {
        fastCollectButton.SetActive(false);
        delete3RowButton.SetActive(false);
        // DORestart rewinds the tween and DOPause then holds it at its start until the next
        // DOPlay.
        _deadLineEffect.DORestart(false);
        _deadLineEffect.DOPause();
    }

    public void Remove3Row()
    {
        // Costs 5 gems; with 4 or fewer the notify popup says so and nothing is spent.
        if (SaveData.GetGem() >= 5)
        {
            SaveData.SpendGem(5);
            Singleton<BlockManager>.Instance.RemoveLastLines(3);
            delete3RowButton.SetActive(false);
            // Queued so every gem label subscribed to GemChangeEvent shows the reduced count.
            Singleton<EventManager>.Instance.QueueEvent(new GemChangeEvent());
        }
        else
        {
            // Child 0 of notifyPopup holds the one Text that all notification messages reuse.
            notifyPopup.transform.GetChild(0).GetComponent<Text>().text = "Not Enough Gem !";
            
            notifyPopup.SetActive(true);
        }
    }
    #endregion

    public void SetTimeScale(float value)
    {
        // Every time-scale change through this method also hides the banner ad.
        Singleton<AdsManager>.Instance.HideBanner();
        Time.timeScale = value;
    }

    public void ShowAdsGetBall()
    {
        // Connectivity is checked before ad readiness, and each failure shows its own
        // notification.
        if (SaveData.IsHasInternet())
        {
            if (Singleton<AdsManager>.Instance.isCanShowAds())
            {
                Singleton<AdsManager>.Instance.ShowRewardedBallAd();
            }
            else
            {
                ShowNoAdsReadyPopup();
            }
        }
        else
        {
            ShowNoInternetPopup();
        }
    }

    public void ShowAdsGetGem()
    {
        // Same two checks as ShowAdsGetBall, leading to the gem reward ad instead.
        if (SaveData.IsHasInternet())
        {
            if (Singleton<AdsManager>.Instance.isCanShowAds())
            {
                Singleton<AdsManager>.Instance.ShowRewardedGemAd();
            }
            else
            {
                ShowNoAdsReadyPopup();
            }
        }
        else
        {
            ShowNoInternetPopup();
        }
    }

    #region Noti
    public void ShowNoInternetPopup()
    {
        notifyPopup.transform.GetChild(0).GetComponent<Text>().text = "No Internet Connection !";
        notifyPopup.SetActive(true);
    }
    public void ShowNoAdsReadyPopup()
    {
        Debug.Log("Ads not ready");
        notifyPopup.transform.GetChild(0).GetComponent<Text>().text = "Ads Not Ready !";
        notifyPopup.SetActive(true);
    }
    #endregion
}
