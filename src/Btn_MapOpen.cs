using UnityEngine;
using UnityEngine.EventSystems;

using Core_Map;
using Core_Merge;

public class Btn_MapOpen : MonoBehaviour, IPointerClickHandler
{
    // Properties and References
    [SerializeField] private TutorialTag tutorialTag = TutorialTag.MapOpenBtn;

    // Methods
    public void OnPointerClick(PointerEventData eventData)
    {
        // The tag is serialized so the tutorial step that unlocks the map can be changed per
        // instance.
        if (TutorialManager.IsAllowedToUse(tutorialTag))
        {
            ScreenManager.GotoLocation(Location.Map);
        }
    }
}
