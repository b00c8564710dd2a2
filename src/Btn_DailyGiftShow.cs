/*
 * On click, opens the daily gift when DailyGift reports it ready to collect, and otherwise shows a
 * not-ready message.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class Btn_DailyGiftShow : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        if (Core_Merge.DailyGift.IsReadyToCollect())
        {
            Core_Merge.DailyGift.Show();
        }
        else
        {
            Core_Merge.InfoBarManager.ShowText("DAILY GIFT IS NOT READY TO COLLECT");
        }
    }
}
