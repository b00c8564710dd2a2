/*
 * On click, closes the offline earnings popup through the manager's CloseWithoutDouble path.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class Btn_CloseOfflineEarningsPopup : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        Core_Merge.OfflineEarningsManager.CloseWithoutDouble();
    }
}
