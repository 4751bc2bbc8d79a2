/*
 * Runs the shop screen: the gem count, plus lock and selection state of character items and
 * accessories read from save data. Buying an item spends its GemValue from PlayerList, unlocks it
 * and selects it. Spending 6 gems equips an accessory, and EquipAccessories toggles one. After
 * each change it queues GemChangeEvent, ChangeSettingEvent or SkinChangeEvent so other listeners
 * refresh, then redraws its own panels. Gem packs add the amount listed in DiamondPriceList.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIShop : MonoBehaviour
{
    public List<Button> listButton;
    public PlayerList playerList;
    public GameObject itemTab;
    public GameObject diamondTab;
    public GameObject accessoriesTab;
    public List<GameObject> itemsPanel;
    public List<GameObject> accessoriesPanel;
    public DiamondPriceList diamondPriceList;
    public Text gemText;

    #region Unity Method
    // Start is called before the first frame update
    void Start()
    {
        Singleton<EventManager>.Instance.AddListener<GemChangeEvent>(UpdateGemText);
        gemText.text = string.Empty + SaveData.GetGem();
        UpdateItemPanel();
        UpdateAccessoriesPanel();
        // Marks item 0 as unlocked in save data each time the shop starts.
        SaveData.UnlockItem(0);
    }
    #endregion
    public void UpdateItemPanel()
    {
        //update
        for (int i = 0; i < itemsPanel.Count; i++)
        {
            // Panels of locked items are left untouched. In an item panel, child 2 is the lock
            // icon and child 3 the select button.
            if (SaveData.IsItemUnlock(i))
            {
                itemsPanel[i].transform.GetChild(2).gameObject.SetActive(false);  //lockIcon
                itemsPanel[i].transform.GetChild(3).gameObject.SetActive(true);   //select Button
                // The currently selected item's button is made non-interactable so it cannot be
                // picked again.
                if (SaveData.GetItemSelected() != i)
                    itemsPanel[i].transform.GetChild(3).GetComponent<Button>().interactable = true;
                else
                    itemsPanel[i].transform.GetChild(3).GetComponent<Button>().interactable = false;

            }
        }
    }

    public void UpdateAccessoriesPanel()
    {
        for (int i = 0; i < accessoriesPanel.Count; i++)
        {
            // Accessory panel i maps to accessory id i+1; for example, panel 0 shows accessory 1.
            if (SaveData.IsAccessoriesUnlock(i + 1))
            {
                accessoriesPanel[i].transform.GetChild(1).gameObject.SetActive(false);  //lockIcon
                accessoriesPanel[i].transform.GetChild(2).gameObject.SetActive(true);
                // An equipped accessory's button reads "Unequip", so pressing it toggles through
                // EquipAccessories.
                if (SaveData.IsAccessoriesEquip(i+1))
                {
                    accessoriesPanel[i].transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "Unequip";
                }
                else
                {
                    accessoriesPanel[i].transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "Equip";
                }
            }
        }
    }
    public void UpdateGemText(GemChangeEvent _event)
    {
        gemText.text = string.Empty + SaveData.GetGem();
    }
    /// <summary>
    /// Tab-style buttons: every button in listButton is re-enabled, then only the clicked one is
    /// disabled.
    /// </summary>
    public void ClickButton(Button button)
    {
        for (int i = 0; i < listButton.Count; i++)
        {
            listButton[i].interactable = true;
        }
        button.interactable = false;
    }
    public void SelectedCharacter(int itemID)
    {
        SaveData.SetCurrentItem(itemID);
       
        // Two events follow a selection: ChangeSettingEvent refreshes stat labels and
        // SkinChangeEvent respawns the character.
        Singleton<EventManager>.Instance.QueueEvent(new ChangeSettingEvent());
        Singleton<EventManager>.Instance.QueueEvent(new SkinChangeEvent());
        UpdateItemPanel();
    }

    public void UnlockItem(int itemID)
    {
        // The price is the item's GemValue; for example, GemValue 50 with 40 gems does nothing.
        if (SaveData.GetGem() >= playerList.list[itemID].GemValue)
        {
            //unlock This skin
            SaveData.UnlockItem(itemID);

            //Equip skin
            SaveData.SetCurrentItem(itemID);

            //spend gem
            SaveData.SpendGem(playerList.list[itemID].GemValue);

            Singleton<EventManager>.Instance.QueueEvent(new GemChangeEvent());
            Singleton<EventManager>.Instance.QueueEvent(new ChangeSettingEvent());
            Singleton<EventManager>.Instance.QueueEvent(new SkinChangeEvent());
            UpdateItemPanel();
        }
    }

    public void UnlockAccessories(int accessoriesID)
    {
        // Accessories cost a flat 6 gems regardless of id; with fewer gems nothing happens.
        if (SaveData.GetGem() >= 6)
        {
            // active accessories
            SaveData.EquipAccessories(accessoriesID);

            //spend gem
            SaveData.SpendGem(6);

            Singleton<EventManager>.Instance.QueueEvent(new GemChangeEvent());
            Singleton<EventManager>.Instance.QueueEvent(new ChangeSettingEvent());
            Singleton<EventManager>.Instance.QueueEvent(new SkinChangeEvent());
            UpdateAccessoriesPanel();
        }
    }

    public void EquipAccessories(int accessoriesID)
    {
        // Toggles the saved equip state, then redraws the panel and queues SkinChangeEvent so the
        // character reflects it.
        if (SaveData.IsAccessoriesEquip(accessoriesID))
        {
            SaveData.UnEquipAccessories(accessoriesID);
        }
        else
        {
            SaveData.EquipAccessories(accessoriesID);
        }
        Debug.Log("equip : " + accessoriesID);
        UpdateAccessoriesPanel();
        Singleton<EventManager>.Instance.QueueEvent(new SkinChangeEvent());
    }

    #region Gem
    public void PurchaseForGem(int itemID)
    {
        // itemID indexes diamondPriceList.list, and that entry's diamond count is added to the
        // saved gems.
        DiamondCost diamondCost = diamondPriceList.list[itemID];
        SaveData.AddGem(diamondCost.diamond);
        // Written directly here and also through the queued GemChangeEvent, which UpdateGemText
        // handles.
        gemText.text = string.Empty + SaveData.GetGem();
        Singleton<EventManager>.Instance.QueueEvent(new GemChangeEvent());
    }
    public void ShowAdsGetGem()
    {
        Singleton<AdsManager>.Instance.ShowRewardedGemAd();
    }
    #endregion


}
