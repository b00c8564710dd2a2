/*
 * On click, moves to the Track location through Core_Map.ScreenManager, but only when the tutorial
 * permits the serialized tag, ExitGym by default.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class Btn_ExitGym : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private TutorialTag tutorialTag = TutorialTag.ExitGym;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (Core_Merge.TutorialManager.IsAllowedToUse(tutorialTag))
        {
            Core_Map.ScreenManager.GotoLocation(Location.Track);
        }
    }
}
