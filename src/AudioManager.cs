/*
 * Switches music and sound effects on or off by writing an exposed AudioMixer parameter and
 * swapping a pair of on/off icon objects for each channel. Awake captures each parameter's
 * starting value, which MuteMusic and MuteSFX write back when unmuting. LoadData applies saved
 * flags, and the Toggle methods flip one flag and then save through Core_Merge.SaveLoad.
 */
using UnityEngine;
using UnityEngine.Audio;


public class AudioManager : MonoBehaviour
{
    // Properties and References
    [SerializeField] private AudioMixer masterMixer;
    [SerializeField] private string musicVolumeString;
    [SerializeField] private string sfxVolumeString;
    private float musicVolume;
    private float sfxVolume;

    [SerializeField] private GameObject musicIconOn;
    [SerializeField] private GameObject musicIconOff;

    [SerializeField] private GameObject sfxIconOn;
    [SerializeField] private GameObject sfxIconOff;

    public bool IsMusicOn { get; private set; }
    public bool IsSFXOn { get; private set; }

    // Methods
    private void Awake()
    {
        IsMusicOn = true;
        IsSFXOn = true;

        // The values read here are the unmuted levels restored later, so they must be read before
        // anything mutes the mixer; the bool that GetFloat returns is ignored.
        masterMixer.GetFloat(musicVolumeString, out this.musicVolume);
        masterMixer.GetFloat(sfxVolumeString, out this.sfxVolume);
    }

    public void LoadData(bool music, bool sfx)
    {
        IsMusicOn = music;
        IsSFXOn = sfx;
        MuteMusic(!music);
        MuteSFX(!sfx);
    }

    public void ToggleMusic()
    {
        // Passing the flag before flipping it mutes the channel when it was on and unmutes it when
        // it was off.
        MuteMusic(IsMusicOn);
        IsMusicOn = !IsMusicOn;
        Core_Merge.SaveLoad.SaveUnlocks();
    }

    public void ToggleSFX()
    {
        MuteSFX(IsSFXOn);
        IsSFXOn = !IsSFXOn;
        Core_Merge.SaveLoad.SaveUnlocks();
    }

    public void MuteMusic(bool isMuted)
    {
        musicIconOn.SetActive(!isMuted);
        musicIconOff.SetActive(isMuted);

        if (isMuted)
        {
            // -80 is the value written while muted; unmuting writes back the level captured in
            // Awake, not a fixed number.
            masterMixer.SetFloat(musicVolumeString, -80);
        }
        else
        {
            masterMixer.SetFloat(musicVolumeString, musicVolume);
        }
    }

    public void MuteSFX(bool isMuted)
    {
        sfxIconOn.SetActive(!isMuted);
        sfxIconOff.SetActive(isMuted);

        if (isMuted)
        {
            masterMixer.SetFloat(sfxVolumeString, -80);
        }
        else
        {
            masterMixer.SetFloat(sfxVolumeString, sfxVolume);
        }
    }
}
