/*
 * Fills the first four cards from the first four teams in order and toggles their menu; Show needs
 * at least four of each.
 */
using System.Collections.Generic;
using UnityEngine;

public class RaceCardManager : MonoBehaviour
{

    [SerializeField]
    private GameObject raceCardMenu;
    [SerializeField]
    private Transform raceCardItemRoot;
    [SerializeField]
    private List<RaceCardItem> raceCards;

    public void Show(List<RaceTeam> teams)
    {
        for(var i = 0; i < 4; i++)
        {
            raceCards[i].Setup(teams[i].Racers);
        }

        raceCardMenu.SetActive(true);
    }

    public void Hide()
    {
        raceCardMenu.SetActive(false);
    }
}
