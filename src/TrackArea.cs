/*
 * Turns track highlighting on through Core_Merge.SlotDecisions when the pointer enters this
 * object, and off when it leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TrackArea : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public void OnPointerEnter(PointerEventData eventData)
    {
        Core_Merge.SlotDecisions.HighlightTrack(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Core_Merge.SlotDecisions.HighlightTrack(false);
    }
}
