/*
 * On click, closes the level-up popup through Core_Merge.UIManager.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class Btn_CloseLevelUpPopup : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        Core_Merge.UIManager.CloseLevelUpPopup();
    }
}
