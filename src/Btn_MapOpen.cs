/*
 * On click, moves to the Map location through Core_Map.ScreenManager when the tutorial permits the
 * serialized tag, MapOpenBtn unless changed in the editor.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class Btn_MapOpen : MonoBehaviour, IPointerClickHandler
{
    // Properties and References
    [SerializeField] private TutorialTag tutorialTag = TutorialTag.MapOpenBtn;

    // Methods
    public void OnPointerClick(PointerEventData eventData)
    {
        if (Core_Merge.TutorialManager.IsAllowedToUse(tutorialTag))
        {
            Core_Map.ScreenManager.GotoLocation(Location.Map);
        }
    }
}
