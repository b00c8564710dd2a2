/*
 * Computes how many runners the track can hold and shows the current count against that maximum in
 * a label.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrackCapacity : MonoBehaviour
{
    [SerializeField] private Text capacityText = null;

    public int MaxCapacity
    {
        get
        {
            // The base is six, plus one per track upgrade level, so level 2 allows 8.
            return 6 + Core_Track.TrackUpgrades.UpgradeLevel;
        }
    }

    public bool IsSpareCapacity
    {
        get
        {
            // Spare capacity means strictly fewer runners than the maximum.
            return Core_Track.TrackManager.CharactersOnTrack < MaxCapacity;
        }
    }

    public void UpdateCapacityText()
    {
        capacityText.text = Core_Track.TrackManager.CharactersOnTrack + "/" + MaxCapacity;
    }
}
