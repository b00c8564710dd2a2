using UnityEngine;
using UnityEngine.EventSystems;

using Core_Merge;

public class Btn_ShopTab : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private ShopCategory shopCategory;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (TutorialManager.IsAllowedToUse(TutorialTag.Any))
        {
            // Switching tabs is blocked while the tutorial restricts input.
            ShopManager.ShowTab(shopCategory);
        }
    }
}
