/*
 * Lays out the merge slots from per-count position lists set in the inspector, choosing the list
 * by the number of unlocked slots. ApplySlotStates either snaps the first SlotsUnlocked slots into
 * place and hides the rest, or starts a coroutine that slides the existing slots from the previous
 * count's layout to the new one before showing the newest slot. Both paths end by asking the slot
 * manager to refresh trophy states, and IsDoingMove is true while the slide runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class SlotPositioner : MonoBehaviour
{
    /// <summary>
    /// Each list holds anchored positions indexed by slot number, and the list for N slots needs at
    /// least N entries because both layout paths index it up to the slot count.
    /// </summary>
    [SerializeField] List<Vector3> fourSlotPositions;
    [SerializeField] List<Vector3> fiveSlotPositions;
    [SerializeField] List<Vector3> sixSlotPositions;
    [SerializeField] List<Vector3> sevenSlotPositions;
    [SerializeField] List<Vector3> eightSlotPositions;
    [SerializeField] List<Vector3> nineSlotPositions;
    [SerializeField] List<Vector3> tenSlotPositions;
    [SerializeField] List<Vector3> elevenSlotPositions;
    [SerializeField] List<Vector3> twelveSlotPositions;
    [SerializeField] List<Vector3> thirteenSlotPositions;
    [SerializeField] List<Vector3> fourteenSlotPositions;

    List<RectTransform> slotList;
    public bool IsDoingMove { get; private set; }

    public void ApplySlotStates(bool isVisibleChange)
    {
        // The slot transforms are fetched on first use and cached; the loop below reads indices 0
        // to 13, so at least 14 must exist.
        if (slotList == null)
            slotList = Core_Merge.SlotManager.SlotTransforms();

        List<Vector3> positions = PositionsForSlotCount(Core_Merge.UnlockManager.SlotsUnlocked);

        if (isVisibleChange == false)
        {
            // Instant path: slot i is shown and placed only when i is below the unlocked count.
            // For example, with 6 unlocked, slots 0–5 go to sixSlotPositions[0..5] and slots 6–13
            // are hidden.
            for (int i = 0; i < 14; i++)
            {
                if (i < Core_Merge.UnlockManager.SlotsUnlocked)
                {
                    slotList[i].gameObject.SetActive(true);
                    slotList[i].anchoredPosition = positions[i];
                }
                else
                {
                    slotList[i].gameObject.SetActive(false);
                }
            }
            Core_Merge.SlotManager.SetTrophyStates();
            return;
        }
        StartCoroutine(SlotChangeRoutine(positions));
    }

    /// <summary>
    /// Assumes exactly one slot was added since the last layout, so the starting layout is the one
    /// for SlotsUnlocked - 1 and the new slot is the last index.
    /// </summary>
    System.Collections.IEnumerator SlotChangeRoutine(List<Vector3> toPositions)
    {
        IsDoingMove = true;
        Core_Merge.SlotManager.ClearSubscriptionStates();
        float t = 0;

        List<Vector3> fromPositions = PositionsForSlotCount(Core_Merge.UnlockManager.SlotsUnlocked - 1);

        // If the old and new layouts agree for every existing slot, the slide is skipped and only
        // the new slot appears.
        bool noChange = true;
        for (int i = 0; i < fromPositions.Count; i++)
        {
            if (toPositions[i] != fromPositions[i])
            {
                noChange = false;
            }
        }
        if (noChange == false)
        {
            while (t < 1)
            {
                // Doubling deltaTime makes the slide take about half a second. On the last frame t
                // can pass 1, and Vector3.Lerp clamps it, so the slots land exactly on their
                // targets.
                t += Time.deltaTime * 2;

                // Only slots that already existed are moved; the new slot stays inactive until the
                // slide ends.
                for (int i = 0; i < fromPositions.Count; i++)
                {
                    slotList[i].anchoredPosition = Vector3.Lerp(fromPositions[i], toPositions[i], t);
                }
                yield return null;
            }
        }
        int newSlotIndex = Core_Merge.UnlockManager.SlotsUnlocked - 1;
        slotList[newSlotIndex].anchoredPosition = toPositions[newSlotIndex];
        slotList[newSlotIndex].gameObject.SetActive(true);

        Core_Merge.SlotManager.SetTrophyStates();
        IsDoingMove = false;
    }

    /// <summary>
    /// Counts outside 4–14 return null, so callers must keep the count inside that range.
    /// </summary>
    public List<Vector3> PositionsForSlotCount(int count)
    {
        switch (count)
        {
            case 4:
                return fourSlotPositions;
            case 5:
                return fiveSlotPositions;
            case 6:
                return sixSlotPositions;
            case 7:
                return sevenSlotPositions;
            case 8:
                return eightSlotPositions;
            case 9:
                return nineSlotPositions;
            case 10:
                return tenSlotPositions;
            case 11:
                return elevenSlotPositions;
            case 12:
                return twelveSlotPositions;
            case 13:
                return thirteenSlotPositions;
            case 14:
                return fourteenSlotPositions;
            default:
                return null;
        }
    }
}
