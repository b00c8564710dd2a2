/*
 * Decides where a dragged merge item ends up. Other code sets the track, bin and dragging flags
 * through the setters. MergeItemDragged then checks, in order, tutorial permission, the track, the
 * bin, an invalid target, an empty target, a different level to swap, and finally an equal level
 * to merge.
 */
using UnityEngine;

public class SlotDecisions : MonoBehaviour
{
    [SerializeField] private GameObject trackDragAreaSpriteObject = null;

    public bool TrackIsHighlighted { get; private set; }
    public bool BinIsHighlighted { get; private set; }
    public bool IsDraggingObject { get; private set; }

    public void HighlightTrack(bool isOn)
    {
        TrackIsHighlighted = isOn;
        // The drag-area sprite shows only while the track is highlighted during a drag. Setting
        // the dragging flag on its own does not update it.
        trackDragAreaSpriteObject.SetActive(TrackIsHighlighted && IsDraggingObject);
    }

    public void HighlightBin(bool isOn)
    {
        BinIsHighlighted = isOn;
    }

    public void SetIsDraggingObject(bool isDragging)
    {
        IsDraggingObject = isDragging;
    }

    public void MergeItemDragged(Slot from, Slot to)
    {
        if(from.MergeItem == null)
        {
            return;
        }

        if(!Core_Merge.TutorialManager.IsAllowedToDrag(from, to))
        {
            // A refused move sends the item back to its own slot.
            from.MergeItem.SetSlot(from, false);
            return;
        }

        if (TrackIsHighlighted)
        {
            if (Core_Track.TrackCapacity.IsSpareCapacity)
            {
                // An item sent to the track stays in its slot, which is then locked. With no spare
                // capacity the item just returns.
                Core_Track.TrackManager.AddCharacterToTrack(from, true);
                from.MergeItem.SetSlot(from, true);
                from.MergeItem.CurrentSlot.Lock();
            }
            else
            {
                Core_Merge.InfoBarManager.ShowText("TRACK AT FULL CAPACITY");
                from.MergeItem.SetSlot(from, false);
            }
        }
        else if (BinIsHighlighted)
        {
            MergeItem mi = from.MergeItem;
            // The item is detached from its slot before it is trashed, and the board is then
            // saved.
            from.MergeItem.ForgetSlot();
            Core_Merge.CharacterManager.TrashMergeItem(mi);
            Core_Merge.SaveLoad.SaveSlotData();
        }
        else if (from == to || to == null || to.IsLocked || to.IsBox)
        {
            from.MergeItem.SetSlot(from, false);
        }
        else
        {
            if (!to.IsOccupied)
            {
                from.MergeItem.SetSlot(to, true);
                Core_Merge.SaveLoad.SaveSlotData();
            }
            else
            {
                if (from.MergeItem.Character.Level != to.MergeItem.Character.Level)
                {
                    MergeItem toMove = to.MergeItem;
                    MergeItem fromMove = from.MergeItem;

                    // Both items drop their slots before either is reassigned, so the swap never
                    // starts with a slot still held.
                    toMove.ForgetSlot();
                    fromMove.ForgetSlot();
                    fromMove.SetSlot(to, true);
                    toMove.SetSlot(from, false);
                    Core_Merge.SaveLoad.SaveSlotData();
                }
                else
                {
                    // Items already at the highest character level cannot merge further, so they
                    // return to their own slot.
                    if (to.MergeItem.Character.Level >= Core_Data.CharacterList.HighestLevel())
                    {
                        from.MergeItem.SetSlot(from, false);
                        Core_Merge.InfoBarManager.ShowText("MORE ANIMALS COMING NEXT UPDATE");
                    }
                    else
                    {
                        // A merge levels up the target item and removes the source item, leaving
                        // the source slot empty.
                        to.MergeItem.LevelUp();
                        Core_Merge.CharacterManager.RemoveMergeItem(from.MergeItem);
                        from.Empty();
                        Core_Merge.SaveLoad.SaveSlotData();
                    }
                }
            }
        }

    }
}
