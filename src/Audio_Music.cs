/*
 * Plays the music source, except in UA builds. PauseMusic mutes the music by setting its volume to
 * zero, so playback keeps running, and restores the volume captured at Start.
 */
using UnityEngine;

public class Audio_Music : MonoBehaviour
{
    [SerializeField]
    private AudioSource musicSource;
    
    private float startVolume;
    private float currentVolume;

    private void Start()
    {
        startVolume = musicSource.volume;
        currentVolume = startVolume;
    }

    public void PlayMusic()
    {
        if (!Core_Merge.GameConfig.UABuild)
        {
            musicSource.Play();
        }
    }

    /// <summary>
    /// Pass true to set the volume to 0 and false to restore currentVolume.
    /// </summary>
    public void PauseMusic(bool pause)
    {
        if (pause)
        {
            musicSource.volume = 0;
        }
        else
        {
            musicSource.volume = currentVolume;
        }
    }
}
