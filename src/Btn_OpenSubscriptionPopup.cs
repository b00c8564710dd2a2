/*
 * On click, shows the subscription popup through Core_IAP.Subscription.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class Btn_OpenSubscriptionPopup : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        Core_IAP.Subscription.ShowPopup();
    }
}
