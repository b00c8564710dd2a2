/*
 * On click, starts gym training for the displayed character, but only when the tutorial allows the
 * start-training tag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Btn_TrainingStart : MonoBehaviour, IPointerClickHandler
{
    private TutorialTag tutorialTag = TutorialTag.StartTrainingButton;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (Core_Merge.TutorialManager.IsAllowedToUse(tutorialTag))
        {
            Core_Gym.GymManager.StartTraining();
        }
    }
}
