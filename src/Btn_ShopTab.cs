/*
 * On click, switches the shop to the tab for the serialized ShopCategory, provided the tutorial
 * allows any input.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class Btn_ShopTab : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private ShopCategory shopCategory;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (Core_Merge.TutorialManager.IsAllowedToUse(TutorialTag.Any))
        {
            Core_Merge.ShopManager.ShowTab(shopCategory);
        }
    }
}
