using UnityEngine;
using UnityEngine.UI;

public class UIButtonSound : MonoBehaviour
{
    Button thisButton;
    private void OnEnable()
    {
        thisButton = GetComponent<Button>();
        thisButton.onClick.AddListener(PlaySound);
    }

    void PlaySound()
    {
        SoundManager.PlaySFX("ButtonClick");
    }
}
