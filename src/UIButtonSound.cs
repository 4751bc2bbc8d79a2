/*
 * Plays the ButtonClick sound effect when this GameObject's Button is clicked, listening only
 * while enabled.
 */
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

    private void OnDisable()
    {
        thisButton.onClick.RemoveListener(PlaySound);
    }

    void PlaySound()
    {
        SoundManager.PlaySFX("ButtonClick");
    }
}
