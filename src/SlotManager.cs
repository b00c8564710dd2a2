/*
 * Holds the ordered list of board slots and answers queries over it. It finds an empty or
 * highest-level slot, saves and restores which level and box sit in each slot, restores track
 * membership, and marks the last active slot as a trophy or subscription slot. The slot under the
 * pointer is stored here for Slot and SlotDecisions to read.
 */
using System.Collections.Generic;
using UnityEngine;

public class SlotManager : MonoBehaviour
{
    public Slot HighlightedSlot { get; private set; }
    [SerializeField] private List<Slot> slotList = null;

    public void SetHighlightedSlot(Slot slot)
    {
        HighlightedSlot = slot;
    }

    public Slot GetEmptySlot()
    {
        // This returns the first slot in list order that is empty, active and not a trophy or
        // subscription slot, or null if there is none. IsEmptySlot applies the same test.
        foreach (Slot s in slotList)
        {
            if (!s.IsOccupied && s.gameObject.activeSelf && !s.IsTrophyOrSub)
            {
                return s;
            }
        }
        return null;
    }

    public Slot GetHighestLevelSlot()
    {
        // Starting at -1 lets a level-0 item win. The strict comparison keeps the earliest slot on
        // a tie, and the result is null when no active slot is occupied.
        int highest = -1;
        Slot outSlot = null;
        foreach (Slot s in slotList)
        {
            if (s.IsOccupied && s.gameObject.activeSelf)
            {
                if (s.MergeItem.Character.Level > highest)
                {
                    highest = s.MergeItem.Character.Level;
                    outSlot = s;
                }
            }
        }
        return outSlot;
    }

    public bool IsEmptySlot()
    {
        foreach (Slot s in slotList)
        {
            if (!s.IsOccupied && !s.IsTrophyOrSub && s.gameObject.activeSelf)
            {
                return true;
            }
        }
        return false;
    }

    public void ChangeCharacterSlot(MergeItem character, Slot newSlot)
    {
        // The item's current slot is emptied before the new slot takes the item.
        character.CurrentSlot.Empty();
        newSlot.SetMergeItem(character);
    }

    public List<int> CharactersInEachSlot()
    {
        List<int> charList = new List<int>();
        for (int i = 0; i < slotList.Count; i++)
        {
            if (slotList[i].MergeItem != null)
            {
                charList.Add(slotList[i].MergeItem.Character.Level);
            }
            else
            {
                // Levels are saved by slot index, with -1 marking an empty slot.
                charList.Add(-1);
            }
        }
        return charList;
    }

    public List<bool> BoxesInEachSlot()
    {
        List<bool> boxList = new List<bool>();
        for (int i = 0; i < slotList.Count; i++)
        {
            boxList.Add(slotList[i].IsBox);
        }
        return boxList;
    }

    public void LoadSlotData(List<int> cList, List<bool> boxList)
    {
        // Both lists are read by slot index, so each needs at least one entry per slot, in the
        // order CharactersInEachSlot and BoxesInEachSlot wrote them. An entry of -1 leaves that
        // slot empty.
        for (int i = 0; i < slotList.Count; i++)
        {
            if (cList[i] >= 0)
            {
                Core_Merge.Spawner.SpawnMergeItem(slotList[i], cList[i], boxList[i]);
            }
        }
    }

    public void LoadTrackData(List<int> slotsOnTrack)
    {
        for (int i = 0; i < slotsOnTrack.Count; i++)
        {
            foreach (Slot s in slotList)
            {
                // Track entries are matched by SlotNumber, not list index. Each matching slot is
                // put on the track and locked, and positions are randomised once after all are
                // added.
                if (s.SlotNumber == slotsOnTrack[i])
                {
                    Core_Track.TrackManager.AddCharacterToTrack(s, false);
                    s.Lock();
                }
            }
        }
        Core_Track.TrackManager.RandomiseTrackPositions();
    }

    public List<RectTransform> SlotTransforms()
    {
        List<RectTransform> rtList = new List<RectTransform>();
        for (int i = 0; i < slotList.Count; i++)
        {
            rtList.Add(slotList[i].GetComponent<RectTransform>());
        }
        return rtList;
    }

    public void ClearSubscriptionStates()
    {
        foreach (Slot s in slotList)
        {
            if (s.IsSubscription)
            {
                s.BeSubscriptionSlot(false);
            }
        }
    }

    public void SetTrophyStates()
    {
        // A negative TrophySlotsUnlocked leaves every slot untouched.
        if (Core_Merge.UnlockManager.TrophySlotsUnlocked >= 0)
        {
            bool appliedTrophy = false;
            // The loop walks from the end, so the last active slot is met first. It becomes a
            // trophy slot while fewer than 7 trophy slots are unlocked, and every other active
            // slot is cleared; with 7 unlocked, even the last slot is cleared. Inactive slots keep
            // their state.
            for (int i = slotList.Count - 1; i >= 0; i--)
            {
                if (slotList[i].gameObject.activeSelf)
                {
                    if (appliedTrophy == false)
                    {
                        slotList[i].BeTrophySlot(Core_Merge.UnlockManager.TrophySlotsUnlocked < 7);
                        appliedTrophy = true;
                        continue;
                    }
                    slotList[i].BeTrophySlot(false);
                }
            }
        }
    }

    public void SetSubscriptionStates()
    {
        // This is skipped when the shop button isn't unlocked or NoSubscription is set.
        if (Core_Merge.UnlockManager.HasShopBtn == false || Core_Merge.GameConfig.NoSubscription)
        {
            return;
        }
        bool appliedSub = false;
        for (int i = slotList.Count - 1; i >= 0; i--)
        {
            if (slotList[i].gameObject.activeSelf)
            {
                if (appliedSub == false)
                {
                    // The last active slot, the same one the trophy loop picks, shows the
                    // subscription unless it has ever been bought. All other active slots lose the
                    // flag.
                    slotList[i].BeSubscriptionSlot(!Core_IAP.Subscription.HasEverBeenBought);
                    appliedSub = true;
                    continue;
                }
                slotList[i].BeSubscriptionSlot(false);
            }
        }
    }
}
