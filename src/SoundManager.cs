using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the music in a loop from the start and the effects by clip name. It lives as long as the
/// program.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    public AudioSource musicSource;
    public AudioSource effectSource;
    public List<AudioClip> clips = new List<AudioClip>();

    void Awake()
    {
        DontDestroyOnLoad(this);
        musicSource.loop = true;
        musicSource.Play();
    }

    public static void PlaySFX(string name)
    {
        SoundManager sound = Singleton<SoundManager>.Instance;
        sound.effectSource.PlayOneShot(sound.clips.Find(clip => clip.name == name));
    }

    public static void MuteMusic(bool mute)
    {
        Singleton<SoundManager>.Instance.musicSource.mute = mute;
    }
}
