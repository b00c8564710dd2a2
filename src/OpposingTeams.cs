/*
 * Builds a pool of 1000 random AI teams at Start and picks race opponents whose combined lap time
 * lies near a par set by the player's trophies. Each team's runners come from BestTeamFrom over
 * randomly ranked character clones, and its first four lap times are summed. CreateRace uses the
 * first three opponents returned.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public class OpposingTeams : MonoBehaviour
{
    // .orderbydescending linq method from this.
    public List<EnemyTeam> Teams { get; private set; }

    private void Start()
    {
        Teams = new List<EnemyTeam>();
        // This reseeds the global UnityEngine.Random state with a millisecond value from 0 to 999.
        UnityEngine.Random.InitState(DateTime.Now.Millisecond);
        var characters = new List<Character>();
        
        for (int i = 0; i < 1000; i++)
        {
            characters.Clear();
            // The int overload of Range excludes its max, so the +1 lets every character level be
            // taken.
            var levelCount = UnityEngine.Random.Range(4, Core_Data.CharacterList.NumberOfCharacters() + 1);
            for (var j = 0; j < levelCount; j++)
            {
                characters.Add(Core_Data.CharacterList.CharacterOfLevel(j).Clone());
                characters[j].SetRank(UnityEngine.Random.Range(0, 100));
            }

            var et = new EnemyTeam();
            et.runners = Core_Data.CharacterList.BestTeamFrom(characters, true);
            for (int j = 0; j < 4; j++)
            {
                et.combinedTime += et.runners[j].TimePerLap;
            }
            Teams.Add(et);
        }

        // Slowest teams come first, so a higher index means a faster team; the padding below
        // relies on this order.
        Teams = Teams.OrderByDescending(team => team.combinedTime).ToList();
    }

    public List<EnemyTeam> RaceOpponents()
    {
        // Integer division happens first: 500 trophies gives 24 × 500 / 1000 = 12, so par is 20
        // and the window runs from 18.6 to 22.
        float par = 32 - ((24 * Core_Race.TrophyManager.Trophies) / 1000);
        float minCombinedTime = (par * 0.93f);
        float maxCombinedTime = (par * 1.1f);

        var opponents = new List<EnemyTeam>();
        // With no match, the first padding step runs past the end and falls back to the fastest
        // unused team.
        int teamIndex = Teams.Count - 1;

        for (int i = 0; i < Teams.Count; i++)
        {
            if(Teams[i].combinedTime >= minCombinedTime && Teams[i].combinedTime <= maxCombinedTime)
            {
                opponents.Add(Teams[i]);
                teamIndex = i;
            }
        }

        // If fewer than three match, the loop pads with the teams nearest par not yet taken: those
        // that follow the last match in sorted order while there are any, else the fastest left.
        while(opponents.Count < 3)
        {
            teamIndex++;
            if (teamIndex >= Teams.Count || opponents.Contains(Teams[teamIndex]))
                teamIndex = Teams.FindLastIndex(team => !opponents.Contains(team));
            opponents.Add(Teams[teamIndex]);
        }

        //Shuffle oppponents
        int n = opponents.Count;
        // Fisher–Yates shuffle: each position from the end swaps with a random index at or below
        // it, since Range(0, n + 1) includes n.
        while (n > 1)
        {
            n--;
            int k = UnityEngine.Random.Range(0, n + 1);
            var value = opponents[k];
            opponents[k] = opponents[n];
            opponents[n] = value;
        }

        // Only four shuffled opponents are kept, so when more match, which of them race is random.
        if(opponents.Count > 4)
        {
            int difference = Mathf.Max(0, opponents.Count - 4);
            opponents.RemoveRange(4, difference);
        }

        return opponents;
    }
}

/// <summary>
/// Data for one AI team; combinedTime is the sum of its first four runners' TimePerLap.
/// </summary>
[Serializable]
public class EnemyTeam
{
    public List<Character> runners;
    public float combinedTime;
}
