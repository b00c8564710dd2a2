/*
 * Click handler that asks the gym to show another character, but only when the tutorial allows
 * this button's tag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Btn_TrainNextAnimal : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private bool isNext = false;

    private TutorialTag tutorialTag = TutorialTag.Any;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (Core_Merge.TutorialManager.IsAllowedToUse(tutorialTag))
        {
            Core_Gym.GymManager.NextAnimal(isNext);
        }
    }
}
