/*
 * On click, moves to the Training location when the tutorial permits the serialized tag,
 * GotoGymButton by default.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class Btn_GotoGym : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private TutorialTag tutorialTag = TutorialTag.GotoGymButton;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (Core_Merge.TutorialManager.IsAllowedToUse(tutorialTag))
        {
            Core_Map.ScreenManager.GotoLocation(Location.Training);
        }
    }
}
