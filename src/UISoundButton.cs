/*
 * Keeps the sound toggle's sprite and music mute state in line with the saved sound setting. Start
 * and each ChangeSettingEvent reapply the saved value. SetSound flips it, then saves the new state
 * and updates the sprite and music together.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISoundButton : MonoBehaviour
{
    public Sprite soundOn;
    public Sprite soundMute; 
    public Image soundButtonImage;
    // Start is called before the first frame update
    void Start()
    {
        Singleton<EventManager>.Instance.AddListener<ChangeSettingEvent>(ChangeSetting);
        CheckSetting();
    }

    public void ChangeSetting(ChangeSettingEvent _event)
    {
        CheckSetting();
    }
    public void CheckSetting()
    {
        if (SaveData.IsSoundOn())
        {
            // Writes back the value just read, then shows the matching sprite and unmutes music.
            SaveData.TurnOnSound();
            soundButtonImage.sprite = soundOn;
            SoundManager.MuteMusic(false);
        }
        else
        {
            SaveData.TurnOffSound();
            soundButtonImage.sprite = soundMute;
            SoundManager.MuteMusic(true);
        }
    }

    public void SetSound()
    {
        // Flips the saved state, so on becomes off and off becomes on, with the sprite and music
        // following.
        if (SaveData.IsSoundOn())  // On soound
        {
            SaveData.TurnOffSound();
            soundButtonImage.sprite = soundMute;
            SoundManager.MuteMusic(true);
        }
        else
        {
            SaveData.TurnOnSound();
            soundButtonImage.sprite = soundOn;
            SoundManager.MuteMusic(false);
        }
    }

}
