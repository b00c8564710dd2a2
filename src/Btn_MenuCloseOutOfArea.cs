using UnityEngine;
using UnityEngine.EventSystems;

using Core_Merge;

public class Btn_MenuCloseOutOfArea : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        // Tapping outside the menu closes it without any tutorial gate.
        SideMenu.CloseMenu();
    }
}
