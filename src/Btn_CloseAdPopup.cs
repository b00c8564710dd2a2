/*
 * Dismisses the shared ad popup, which also hides the banner, when this element is clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Btn_CloseAdPopup : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        Core_Ads.AdPopup.Dismiss();
    }
}
