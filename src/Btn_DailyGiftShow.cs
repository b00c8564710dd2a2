using UnityEngine;
using UnityEngine.EventSystems;

using Core_Merge;

public class Btn_DailyGiftShow : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        // The popup opens only when a gift is ready; otherwise the player gets a message.
        if (DailyGift.IsReadyToCollect())
        {
            DailyGift.Show();
        }
        else
        {
            InfoBarManager.ShowText("DAILY GIFT IS NOT READY TO COLLECT");
        }
    }
}
