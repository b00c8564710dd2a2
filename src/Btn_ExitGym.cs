using UnityEngine;
using UnityEngine.EventSystems;

using Core_Map;
using Core_Merge;

public class Btn_ExitGym : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private TutorialTag tutorialTag = TutorialTag.ExitGym;

    public void OnPointerClick(PointerEventData eventData)
    {
        // The tutorial may restrict this button to its own step tag.
        if (TutorialManager.IsAllowedToUse(tutorialTag))
        {
            ScreenManager.GotoLocation(Location.Track);
        }
    }
}
