/*
 * Finds the scene's TrackCapacity, TrackManager and TrackUpgrades once in Awake and keeps them in
 * static fields so other scripts can reach them without a search.
 */
using UnityEngine;

public class Core_Track : MonoBehaviour
{
    public static TrackCapacity TrackCapacity;
    public static TrackManager TrackManager;
    public static TrackUpgrades TrackUpgrades;

    private void Awake()
    {
        TrackCapacity = (TrackCapacity)FindObjectOfType(typeof(TrackCapacity));
        TrackManager = (TrackManager)FindObjectOfType(typeof(TrackManager));
        TrackUpgrades = (TrackUpgrades)FindObjectOfType(typeof(TrackUpgrades));
    }
}
