/*
 * On Awake, finds the scene's AudioManager, Audio_Music and Audio_SFX and stores them in static
 * fields so other code can reach them through Core_Audio.
 */
using UnityEngine;

public class Core_Audio : MonoBehaviour
{
    public static AudioManager AudioManager;
    public static Audio_Music Music;
    public static Audio_SFX SFX;

    private void Awake()
    {
        AudioManager = (AudioManager)FindObjectOfType(typeof(AudioManager));
        Music = (Audio_Music)FindObjectOfType(typeof(Audio_Music));
        SFX = (Audio_SFX)FindObjectOfType(typeof(Audio_SFX));
    }
}
