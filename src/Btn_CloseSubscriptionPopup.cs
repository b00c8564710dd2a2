using UnityEngine;
using UnityEngine.EventSystems;

using Core_IAP;

public class Btn_CloseSubscriptionPopup : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        // Closes without any tutorial check, so it works at any step.
        Subscription.ClosePopup();
    }
}
