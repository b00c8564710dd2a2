using UnityEngine;
using UnityEngine.EventSystems;

using Core_IAP;

public class Btn_OpenSubscriptionPopup : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        // Opens the subscription popup without any tutorial gate.
        Subscription.ShowPopup();
    }
}
