/*
 * Prepares the main menu. Start grants 1000 gems when the saved count is zero or less, applies the
 * saved sound setting to music and requests a banner ad. Its buttons load MainGame in Endless mode
 * or LevelSelected in Level mode.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIMainMenu : MonoBehaviour
{
    public GameMode gameMode;
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("add gem");
        if (SaveData.GetGem() <= 0)
        {
            SaveData.AddGem(1000);
        }
        if (SaveData.IsSoundOn())
        {
            SoundManager.MuteMusic(false);
        }
        else 
        {
            SoundManager.MuteMusic(true);
        }
        Singleton<AdsManager>.Instance.RequestBanner();
    }

    public void GotoMainGame()
    {
        SceneManager.LoadScene("MainGame");
        gameMode.mode = Mode.Endless;
    }

    public void GotoLevelSelect()
    {
        SceneManager.LoadScene("LevelSelected");
        gameMode.mode = Mode.Level;
    }

}
