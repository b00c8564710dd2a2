/*
 * A UI click on this object begins the race countdown through RaceManager.StartRace.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Btn_StartRace : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        Core_Race.RaceManager.StartRace();
    }
}
