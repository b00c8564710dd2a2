/*
 * Highlights the bin while the pointer is over this object and clears the highlight when it
 * leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TrashArea : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public void OnPointerEnter(PointerEventData eventData)
    {
        Core_Merge.SlotDecisions.HighlightBin(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Core_Merge.SlotDecisions.HighlightBin(false);
    }
}
