/*
 * On click, opens the in-app purchase shop through Core_IAP.Shop.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class Btn_IAPShopOpen : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        Core_IAP.Shop.OpenShop();
    }
}
