/*
 * On click, toggles the side menu open or closed, provided the tutorial allows any input.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class Btn_MenuButton : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        if (Core_Merge.TutorialManager.IsAllowedToUse(TutorialTag.Any))
        {
            Core_Merge.SideMenu.ToggleMenu();
        }
    }
}
