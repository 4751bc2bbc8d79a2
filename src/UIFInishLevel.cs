/*
 * Fills the level-complete popup when it is enabled. It lights as many stars as BlockManager
 * reports, shows the level number, and unlocks a new level if this one equals the highest
 * unlocked. NextLevel advances and saves the selected level and reloads MainGame. Disabling the
 * popup restores Time.timeScale to 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIFInishLevel : MonoBehaviour
{
    public List<GameObject> stars;
    public Text levelText;
    public Sprite starOn;
    public Sprite starOff;

    private void OnEnable()
    {
        var starFinishLevel = Singleton<BlockManager>.Instance.GetStarFinishLevel();
        for (int i = 0; i < starFinishLevel; i++)
        {
            stars[i].GetComponent<Image>().sprite = starOn;
        }
        var levelFinish = Singleton<BlockManager>.Instance.gameMode.levelSelected;
        levelText.text = "Level " + levelFinish;
        Debug.Log("max level : " + SaveData.GETMAXLEVELUNLOCK());
        if (levelFinish == SaveData.GETMAXLEVELUNLOCK())
        {
            SaveData.UnlockNewLevel();
        }
    }

    public void NextLevel()
    {
        Singleton<BlockManager>.Instance.gameMode.levelSelected++;
        SaveData.SetCurrentLevel(Singleton<BlockManager>.Instance.gameMode.levelSelected);
        SceneManager.LoadScene("MainGame");
    }
    
    private void OnDisable()
    {
        Time.timeScale = 1;
    }
}
