using UnityEngine;
using UnityEngine.EventSystems;

using Core_Map;
using Core_Merge;

public class Btn_GotoRace : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private TutorialTag tutorialTag = TutorialTag.GotoRaceBtn;

    public void OnPointerClick(PointerEventData eventData)
    {
        // Navigation is blocked unless the tutorial allows this tag.
        if (TutorialManager.IsAllowedToUse(tutorialTag))
        {
            ScreenManager.GotoLocation(Location.Race);
        }
    }
}
