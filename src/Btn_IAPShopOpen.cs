using UnityEngine;
using UnityEngine.EventSystems;

using Core_IAP;

public class Btn_IAPShopOpen : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        // No tutorial gate, so the store can always be opened.
        Shop.OpenShop();
    }
}
