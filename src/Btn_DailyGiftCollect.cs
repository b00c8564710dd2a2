using UnityEngine;
using UnityEngine.EventSystems;
using Core_Merge;

public class Btn_DailyGiftCollect : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        // Readiness is checked by the Show button, not here.
        DailyGift.CollectGift();
    }
}
