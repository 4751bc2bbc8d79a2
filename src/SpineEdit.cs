/*
 * Shows or hides attachment GameObjects on a Spine character to match the accessories SaveData
 * stores as equipped. The state is applied once in Start and again on each SkinChangeEvent
 * received through EventManager, and the listener is removed in OnDestroy.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

public class SpineEdit : MonoBehaviour
{
    public Sprite replaceImage;
    [SpineAttachment(currentSkinOnly: true)]
    public GameObject Mu;
    [SpineAttachment(currentSkinOnly: true)]
    public GameObject No;
    [SpineAttachment(currentSkinOnly: true)]
    public GameObject Rau;
    [SpineAttachment(currentSkinOnly: true)]
    public GameObject Gay;

    [SpineAttachment(currentSkinOnly: true)]
    public GameObject TayTrai;
    [SpineAttachment(currentSkinOnly: true)]
    public GameObject TayPhai;
    [SpineAttachment(currentSkinOnly: true)]
    public GameObject Kinh;
    // Start is called before the first frame update
    void Start()
    {
        Singleton<EventManager>.Instance.AddListener<SkinChangeEvent>(UpdateSkin);
        // Called directly with a new event so the character matches the saved state as soon as it
        // starts, before any SkinChangeEvent is raised.
        UpdateSkin(new SkinChangeEvent());
    }

   /// <summary>
   /// Mu, TayTrai and TayPhai are always hidden. Accessory IDs 1 to 4 map to Kinh, No, Rau and Gay,
   /// each shown only while its ACCESSORIES_EQUIP value is 1.
   /// </summary>
   public void UpdateSkin(SkinChangeEvent _event)
    {
        Mu.SetActive(false);
        if (SaveData.IsAccessoriesEquip(2))
        {
            No.SetActive(true);
        }
        else
        {
            No.SetActive(false);
        }
        if (SaveData.IsAccessoriesEquip(3))
        {
            Rau.SetActive(true);
        }
        else
        {
            Rau.SetActive(false);
        }
        if (SaveData.IsAccessoriesEquip(4))
        {
            Gay.SetActive(true);
        }
        else
        {
            Gay.SetActive(false);
        }
        TayTrai.SetActive(false);
        TayPhai.SetActive(false);
        if (SaveData.IsAccessoriesEquip(1))
        {
            Kinh.SetActive(true);
        }
        else
        {
            Kinh.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void OnDestroy()
    {
        Singleton<EventManager>.Instance.RemoveListener<SkinChangeEvent>(UpdateSkin);
    }
}
