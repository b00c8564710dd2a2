/*
 * On click, opens the shop through Core_Merge.ShopManager when the tutorial permits the serialized
 * tag, ShopOpenButton by default.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class Btn_ShopOpen : MonoBehaviour, IPointerClickHandler
{
    // Properties and references
    [SerializeField] private TutorialTag tutorialTag = TutorialTag.ShopOpenButton;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (Core_Merge.TutorialManager.IsAllowedToUse(tutorialTag))
        {
            Core_Merge.ShopManager.Open();
        }
    }
}
