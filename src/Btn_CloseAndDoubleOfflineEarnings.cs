/*
 * On click, requests a rewarded video for offline earnings and shows the ad popup's loading icon.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class Btn_CloseAndDoubleOfflineEarnings : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        Core_Ads.AdManager.ShowRewardedVideo(VideoWatchedReason.OfflineEarnings);
        Core_Ads.AdPopup.ShowLoadingIcon();
    }
}
