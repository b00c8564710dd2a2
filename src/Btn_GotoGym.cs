using UnityEngine;
using UnityEngine.EventSystems;

using Core_Map;
using Core_Merge;

public class Btn_GotoGym : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private TutorialTag tutorialTag = TutorialTag.GotoGymButton;

    public void OnPointerClick(PointerEventData eventData)
    {
        // The tutorial tag lets this button be the only one usable during its tutorial step.
        if (TutorialManager.IsAllowedToUse(tutorialTag))
        {
            ScreenManager.GotoLocation(Location.Training);
        }
    }
}
