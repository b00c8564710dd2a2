/*
 * On click, collects the daily gift through Core_Merge.DailyGift, without checking readiness here.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Btn_DailyGiftCollect : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        Core_Merge.DailyGift.CollectGift();
    }
}
