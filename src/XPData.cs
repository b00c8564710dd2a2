/*
 * Table of the extra XP each level needs, summed into cumulative totals.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "XP Data")]
public class XPData : ScriptableObject
{
    [SerializeField] private List<int> extraXPToLevel = new List<int>();

    /// <summary>
    /// Sums entries 0 through currentLevel. With [100, 150, 200], level 1 gives 250. A level at or
    /// above the table's count throws.
    /// </summary>
    public int XPToNextLevel(int currentLevel)
    {
        int toReturn = 0;

        for (int i = 0; i <= currentLevel; i++)
        {
            toReturn += extraXPToLevel[i];
        }

        return toReturn;
    }

    /// <summary>
    /// Sums the entries before currentLevel, so with the same table level 1 gives 100 and level 2
    /// gives 250.
    /// </summary>
    public int XPAtStartOfLevel(int currentLevel)
    {
        if(currentLevel == 0)
        {
            return 0;
        }

        int totalXP = 0;
        for (int i = 0; i < currentLevel; i++)
        {
            totalXP += extraXPToLevel[i];
        }
        return totalXP;
    }

    /// <summary>
    /// The last valid index of the table.
    /// </summary>
    public int MaxLevel
    {
        get
        {
            return extraXPToLevel.Count - 1;
        }
    }
}
