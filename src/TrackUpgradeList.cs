/*
 * Holds the inspector-ordered track upgrades, indexed by level.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrackUpgradeList : MonoBehaviour
{
    [SerializeField] private List<TrackUpgrade> upgradeList = null;

    public TrackUpgrade UpgradeOfLevel(int level)
    {
        // Levels at or beyond the count log an error and return null, so callers must handle null.
        if(level >= upgradeList.Count)
        {
            Debug.Log("ERROR: Asked for level " + level);
            return null;
        }
        return upgradeList[level];
    }

    public int NumberOfUpgrades()
    {
        return upgradeList.Count;
    }
}
