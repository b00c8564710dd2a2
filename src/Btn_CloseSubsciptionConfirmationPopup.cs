/*
 * On click, closes the subscription confirmation popup through Core_IAP.Subscription.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class Btn_CloseSubsciptionConfirmationPopup : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        Core_IAP.Subscription.CloseConfirmationPopup();
    }
}
