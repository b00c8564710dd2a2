/*
 * Switches the screen to the serialized location when this object is clicked, unless the tutorial
 * currently forbids it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Btn_GotoLocation : MonoBehaviour, IPointerClickHandler {

    [SerializeField] private Location location;
    /// <summary>
    /// Nothing in this class changes this from Any, so the tutorial check always uses that tag.
    /// </summary>
    private TutorialTag tutorialTag = TutorialTag.Any;

    public void OnPointerClick(PointerEventData eventData) {
        if (!Core_Merge.TutorialManager.IsAllowedToUse(tutorialTag)) {
            return;
        }

        Core_Map.ScreenManager.GotoLocation(location);
    }
}
