/*
 * On click, closes the shop through Core_Merge.ShopManager, with no tutorial check.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class Btn_ShopClose : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        Core_Merge.ShopManager.Close();
    }
}
