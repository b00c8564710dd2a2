using UnityEngine;
using UnityEngine.EventSystems;

using Core_Merge;

public class Btn_CloseOfflineEarningsPopup : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        // Closes without the ad, so earnings stay undoubled.
        OfflineEarningsManager.CloseWithoutDouble();
    }
}
