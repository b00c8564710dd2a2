using UnityEngine;
using UnityEngine.EventSystems;

using Core_Ads;

public class Btn_CloseAndDoubleOfflineEarnings : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        // Reward and closing follow the ad result; the loading icon covers the wait.
        AdManager.ShowRewardedVideo(VideoWatchedReason.OfflineEarnings);
        AdPopup.ShowLoadingIcon();
    }
}
