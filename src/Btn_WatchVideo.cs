/*
 * On click, accepts the ad popup, which requests the video and starts the loading wait.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Btn_WatchVideo : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        Core_Ads.AdPopup.PopupAccepted();
    }
}
