/*
 * Builds the level-select screen. Level buttons are gathered in hierarchy order, so index i is
 * level i+1. Each button is marked unlocked or locked against the saved highest unlocked level and
 * shows its saved stars. Unlocked buttons store the chosen level in GameMode and save data, then
 * load MainGame. Back returns to MainMenu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UILevel : MonoBehaviour
{
    public GameObject parentList;
    public GameMode gameMode;
    [SerializeField]
    LevelDesign levelDesign;
    List<Transform> listLevelObject = new List<Transform>();
    public Sprite starOn;
    public Sprite levelUnlock;
    public Sprite levelLock;
    public Color levelTextLockColor;

    #region Unity Method 
    // Start is called before the first frame update
    void Start()
    {
        // Buttons are the grandchildren of parentList: all of group 0, then group 1, and so on.
        // For example, two groups of five give levels 1 to 10.
        for (int i = 0; i < parentList.transform.childCount; i++)
        {
            for (int j = 0; j < parentList.transform.GetChild(i).childCount; j++)
            {
                listLevelObject.Add(parentList.transform.GetChild(i).GetChild(j));
            }
        }
        SetupLevelUI();
    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion

    void SetupLevelUI()
    {
        //get max level unlocked
        var levelUnlocked = SaveData.GETMAXLEVELUNLOCK();

        for (int i = 0; i < listLevelObject.Count; i++)
        {
            // Copied so each click lambda captures its own index rather than the single shared
            // loop variable.
            int id = i;
            var LevelText = listLevelObject[i].GetChild(0).GetComponent<Text>();
            var LevelImage = listLevelObject[i].GetComponent<Image>();
            // levelUnlocked is a count of levels: with 3, indexes 0 to 2 (levels 1 to 3) are
            // playable and the rest are disabled.
            if (i < levelUnlocked)
            {
                listLevelObject[i].GetComponent<Button>().onClick.AddListener(() => PlayLevel(id));
                LevelImage.sprite = levelUnlock;
                LevelText.text = string.Empty + (i + 1);
            }
            else
            {
                listLevelObject[i].GetComponent<Button>().interactable = false;
                LevelText.text = string.Empty + (i + 1);
                LevelImage.sprite = levelLock;
                LevelText.color = levelTextLockColor;
            }
            UpgradeStarButton(id, listLevelObject[i].gameObject);
        }
    }

    void UpgradeStarButton(int level, GameObject _button)
    {
        // Child 1 of a button holds its star images and child 0 its label. Stars are read for
        // level+1 and that many are lit; the rest keep their sprite.
        var starHolder = _button.transform.GetChild(1);
        var StarLevel = SaveData.GetStarLevel(level + 1);
        for (int j = 0; j < StarLevel; j++)
        {
            starHolder.GetChild(j).gameObject.GetComponent<Image>().sprite = starOn;
        }
    }
    void PlayLevel(int i)
    {
        Debug.Log("Play level " + (i + 1));
        gameMode.levelSelected = i + 1;
        SaveData.SetCurrentLevel(i + 1);
        SceneManager.LoadScene("MainGame");

    }

    public void Back()
    {
        SceneManager.LoadScene("MainMenu");
    }
}
