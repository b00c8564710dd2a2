/*
 * On click, flips music or sound effects through Core_Audio.AudioManager, depending on the private
 * AudioType chosen in the editor; no tutorial check is made.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class Btn_ToggleAudio : MonoBehaviour, IPointerClickHandler
{
    enum AudioType
    {
        Music,
        SFX
    };

    [SerializeField] private AudioType audioType;

    public void OnPointerClick(PointerEventData eventData)
    {
        switch (audioType)
        {
            case AudioType.Music:
                
                Core_Audio.AudioManager.ToggleMusic();

                break;

            case AudioType.SFX:

                Core_Audio.AudioManager.ToggleSFX();
                break;

            default:
                break;
        }        
    }
}
