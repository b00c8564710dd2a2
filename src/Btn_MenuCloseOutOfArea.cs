/*
 * On click, closes the side menu, with no tutorial check.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class Btn_MenuCloseOutOfArea : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        Core_Merge.SideMenu.CloseMenu();
    }
}
