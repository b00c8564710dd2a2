/*
 * On click, closes the new-animal popup through Core_Merge.UIManager, without any tutorial check.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class Btn_CloseNewAnimalPopup : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        Core_Merge.UIManager.CloseNewAnimalPopup();
    }
}
