/*
 * On click, moves to the Race location when the tutorial permits the serialized tag, GotoRaceBtn
 * by default.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class Btn_GotoRace : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private TutorialTag tutorialTag = TutorialTag.GotoRaceBtn;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (Core_Merge.TutorialManager.IsAllowedToUse(tutorialTag))
        {
            Core_Map.ScreenManager.GotoLocation(Location.Race);
        }
    }
}
