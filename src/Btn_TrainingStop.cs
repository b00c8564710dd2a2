/*
 * Stops gym training on click, with no tutorial check, unlike the start button.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Btn_TrainingStop : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
	{
        Core_Gym.GymManager.StopTraining();
	}
}
