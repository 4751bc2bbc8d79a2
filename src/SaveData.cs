/*
 * Static helpers that keep score, gems, level progress, unlocks and settings in PlayerPrefs, each
 * under a fixed key or a key plus an ID, such as "STARLEVEL3" or "ITEM7". Getters rely on
 * PlayerPrefs returning 0 for unset keys, or the given default, so several flags use 1 and -1 to
 * tell a written value from one never set. The saved level itself goes to an XML file through
 * DataHandle, while the SAVELEVEL flag records whether it counts as present.
 */
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine;

public class SaveData : MonoBehaviour
{
    public const string SOUND = "SOUND";
    #region GAME
    public static void SetBestScore(int newBest)
    {
        PlayerPrefs.SetInt("BESTSCORE", newBest);
    }
     public static int GetBestScore()
    {
        return PlayerPrefs.GetInt("BESTSCORE");
    }

    public static void SetCurrentItem(int ID)
    {
        PlayerPrefs.SetInt("ITEM_SELECTED",ID);
    }
    public static int GetItemSelected()
    {
        return PlayerPrefs.GetInt("ITEM_SELECTED");
    }
    #endregion


    #region GEM
    /// <summary>
    /// Reads the stored total and writes it back with the amount added, so adding 3 to 10 stores
    /// 13.
    /// </summary>
    public static void AddGem(int gemAdded)
    {
        int gem = GetGem();
        PlayerPrefs.SetInt("GEM", gem + gemAdded);
    }
    /// <summary>
    /// The result is stored as computed with no balance check, so 5 minus 8 stores -3; callers
    /// compare against GetGem first.
    /// </summary>
    public static void SpendGem(int gemUsed)
    {
        int gem = GetGem();
        PlayerPrefs.SetInt("GEM", gem - gemUsed);
    }
    public static int GetGem()
    {
        return PlayerPrefs.GetInt("GEM");
    }
    #endregion
    #region LEVEL

    /// <summary>
    /// Returns 1 when no level has been stored yet.
    /// </summary>
    public static int GetCurrentLevel()
    {
        return PlayerPrefs.GetInt("CURRENTLEVEL",1);
    }
    public static void SetCurrentLevel(int level)
    {
        Debug.Log("set current level : " + level);
        PlayerPrefs.SetInt("CURRENTLEVEL", level);
    }
    public static void SetStarLevel(int level, int star)
    {
        Debug.Log("set star level : " + level );
        PlayerPrefs.SetInt("STARLEVEL" + level, star);
    }
    public static int GetStarLevel(int level)
    {
        return PlayerPrefs.GetInt("STARLEVEL"+level);

    }
    /// <summary>
    /// Builds on the default of 1, so the first call ever stores 2 and each later call adds one
    /// more.
    /// </summary>
    public static void UnlockNewLevel()
    {
        Debug.Log("unlock new level");
        PlayerPrefs.SetInt("MAXLEVELUNLOCK", GETMAXLEVELUNLOCK() + 1);


    }
    public static int GETMAXLEVELUNLOCK()
    {
        return PlayerPrefs.GetInt("MAXLEVELUNLOCK",1);
    }

    public static void SaveLevel(LevelData data)
    {
        // The name already ends in ".xml" because DataHandle.SaveData does not append it;
        // LoadData<LevelData>("SavedLevel") reads the same file back.
        Singleton<DataHandle>.Instance.SaveData<LevelData>("SavedLevel.xml", data);
    }

    public static bool isHaveSaveLevel()
    {
        // Only 1 counts as saved; -1 after RemoveSaveLevel and 0 when never set both read as no
        // save.
        if (PlayerPrefs.GetInt("SAVELEVEL") == 1)
        {
            return true;
        }
        return false;
    }
    public static void RemoveSaveLevel()
    {
        PlayerPrefs.SetInt("SAVELEVEL", -1);
    }
    public static void AddSaveLevel()
    {
        Debug.Log("ac");
        PlayerPrefs.SetInt("SAVELEVEL", 1);
    }
    #endregion
    #region ITEM
    public static bool IsItemUnlock(int ID)
    {
        if (PlayerPrefs.GetInt("ITEM" + ID) == 0)
        {
            return false;
        }
        return true;
    }
    public static bool IsAccessoriesEquip(int ID)
    {
        // The accessory key has three states: 0 never unlocked, -1 unlocked but unequipped, 1
        // equipped. Only a stored 1 counts as equipped.
        if (PlayerPrefs.GetInt("ACCESSORIES_EQUIP" + ID) == -1 || PlayerPrefs.GetInt("ACCESSORIES_EQUIP" + ID) == 0)
        {
            return false;
        }
        return true;
    }
    public static bool IsAccessoriesUnlock(int ID)
    {
        // Any nonzero value counts as unlocked, so EquipAccessories and UnEquipAccessories both
        // leave an accessory unlocked.
        if (PlayerPrefs.GetInt("ACCESSORIES_EQUIP" + ID) == 0)
        {
            return false;
        }
        return true;
    }

    public static  void EquipAccessories(int ID)
    {
        PlayerPrefs.SetInt("ACCESSORIES_EQUIP" + ID,1);
    }
    public static void UnEquipAccessories(int ID)
    {
        PlayerPrefs.SetInt("ACCESSORIES_EQUIP" + ID, -1);
    }

    public static void UnlockItem(int ID)
    {
        Debug.Log("unlock " + ID);
        PlayerPrefs.SetInt("ITEM" + ID, 1);
    }
    
    #endregion

    #region SOUND
    public static void TurnOffSound()
    {
        PlayerPrefs.SetInt(SOUND, -1);
    }
    public static void TurnOnSound()
    {
        PlayerPrefs.SetInt(SOUND, 1);
    }
    public static bool IsSoundOn()
    {
        // An unset key reads 0, so sound counts as on until TurnOffSound stores -1.
        if (PlayerPrefs.GetInt(SaveData.SOUND)==-1)
        {
            return false;
        }
        return true;
    }
    #endregion
    #region INTERNET
    public static bool IsHasInternet()
    {
        // Carrier data and local network reachability both count as having internet; only
        // NotReachable returns false.
        if (Application.internetReachability== NetworkReachability.NotReachable)
        {
            return false;
        }
        return true;

    }


    #endregion




}
