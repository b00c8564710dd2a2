using UnityEngine;
using UnityEngine.EventSystems;

using Core_Merge;

public class Btn_MenuButton : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        if (TutorialManager.IsAllowedToUse(TutorialTag.Any))
        {
            // Toggles the menu, so the same button both opens and closes it.
            SideMenu.ToggleMenu();
        }
    }
}
