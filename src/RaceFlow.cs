/*
 * Runs the relay: StartRace starts each team's first runner and sets IsRaceGoing, which the camera
 * and the tap coroutine poll each frame. When a runner reaches its tag point, RaceItem calls
 * RunnerFinished, which starts the team's next runner or, after the fourth, reports the lane to
 * RaceManager.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class RaceFlow : MonoBehaviour
{
    public bool IsRaceGoing { get; private set; }

    public void StartRace()
    {
        foreach (var team in Core_Race.RaceManager.RaceTeams)
        {
            // Reset before anyone runs, since RunnerFinished and taps index RaceItems with it.
            team.activeIndex = 0;
            if (team.isPlayerTeam)
            {
                Core_Race.RaceCamera.SetFollowCharacter(team.RaceItems[0].transform);
            }
        }

        for (int i = 0; i < 4; i++)
        {
            Core_Race.RaceManager.RaceTeams[i].RaceItems[0].StartRunning();
        }

        IsRaceGoing = true;
        StartCoroutine(RaceRoutine());
    }

    public void StopRace()
    {
        IsRaceGoing = false;
    }

    public void RunnerFinished(RaceTeam team)
    {
        for (var i = 0; i < Core_Race.RaceManager.RaceTeams.Count; i++)
        {
            if (Core_Race.RaceManager.RaceTeams[i] == team)
            {
                // Indexes 0 to 2 hand off to the next runner; at 3 the last leg is done.
                if (team.activeIndex < 3)
                {
                    team.activeIndex++;
                    team.RaceItems[team.activeIndex].StartRunning();
                    if(team.isPlayerTeam)
                        Core_Race.RaceCamera.SetFollowCharacter(team.RaceItems[team.activeIndex].transform);
                }
                else
                {
                    Core_Race.RaceManager.TeamFinished(i);
                }
            }
        }
    }

    private IEnumerator RaceRoutine()
    {
        while (IsRaceGoing)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Taps always go to team 0, which CreateRace builds as the player team.
                Core_Race.RaceManager.RaceTeams[0].RaceItems[
                    Core_Race.RaceManager.RaceTeams[0].activeIndex].Jump();
            }
            yield return null;
        }
    }
}
