/*
 * Holds the editor-ordered character assets and answers lookups by position, picks teams, and
 * saves or restores each character's rank as a list of ints in that same order. BestPlayerTeam
 * keeps characters whose level is at most the highest level created and passes them to
 * BestTeamFrom, which keeps at most the four fastest and can shuffle them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class CharacterList : MonoBehaviour
{
    [SerializeField] private List<Character> characterList;

    private void Awake()
    {
        foreach (Character c in characterList)
        {
            c.SetRank(1);
        }
    }

    public List<Character> BestPlayerTeam(bool isShuffled)
    {
        List<Character> availableCharacter = new List<Character>();

        // ignore any characters that don't have a slot available           
        foreach (Character c in characterList)
        {
            if (c.Level <= Core_Merge.UnlockManager.HighestLevelCreated)
            {
                availableCharacter.Add(c);
            }
        }

        return BestTeamFrom(availableCharacter, isShuffled);
    }

    public List<Character> BestTeamFrom(List<Character> availableCharacter, bool isShuffled)
    {
        // sort from slowest to fastest
        List<Character> characterToTake = availableCharacter.OrderByDescending(c => c.TimePerLap).ToList();

        // the computer only gets to take 4 characters
        if (characterToTake.Count > 4)
        {
            // After the descending sort the slowest come first, so removing from the front keeps
            // the four shortest lap times; with six characters the first two are dropped.
            characterToTake.RemoveRange(0, characterToTake.Count - 4);
        }
        
        if (isShuffled)
        {
            int n = characterToTake.Count;
            // Fisher–Yates shuffle: Random.Range with int arguments excludes its maximum, so n + 1
            // lets each position swap with itself or any earlier one.
            while (n > 1)
            {
                n--;
                int k = UnityEngine.Random.Range(0, n + 1);
                Character value = characterToTake[k];
                characterToTake[k] = characterToTake[n];
                characterToTake[n] = value;
            }
        }

        return characterToTake;
    }

    public Character CharacterOfLevel(int level)
    {
        // The argument is used directly as a list position; at or past Count it logs and returns
        // null.
        if (level >= characterList.Count)
        {
            Debug.Log("ERROR: Asked for level " + level);
            return null;
        }

        return characterList[level];
    }

    public Character NextCharacter(int level)
    {
        // Returns the entry one position after the given one, or logs and returns null when that
        // would pass the end.
        if (characterList.Count > level + 1)
        {
            return characterList[level+1];
        }
        else
        {
            Debug.Log("Error");
            return null;
        }
    }

    public int HighestLevel()
    {
        int highestLevel = 0;
        foreach (Character c in characterList)
        {
            if (c.Level > highestLevel)
            {
                highestLevel = c.Level;
            }
        }

        return highestLevel;
    }

    public int NumberOfCharacters()
    {
        return characterList.Count;
    }

    public Character RandomCharacter()
    {
        return characterList[UnityEngine.Random.Range(0, characterList.Count)];
    }

    /// <summary>
    /// ranks must hold at least one entry per character, matched by position, as produced by
    /// SaveRanks.
    /// </summary>
    public void SetRanks(List<int> ranks)
    {
        for (int i = 0; i < characterList.Count; ++i)
        {
            characterList[i].SetRank(ranks[i]);
        }
    }

    public List<int> SaveRanks()
    {
        List<int> ranks = new List<int>();
        ranks.Capacity = characterList.Count;
        for (int i = 0; i < characterList.Count; ++i)
        {
            ranks.Add(characterList[i].Rank);
        }
        return ranks;
    }
}
