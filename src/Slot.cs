/*
 * A single board slot. It holds at most one MergeItem plus box, locked, subscription and trophy
 * flags, and turns pointer events into actions. Entering sets the highlighted slot, dragging moves
 * the item with the pointer, ending a drag passes the source and highlighted target to
 * SlotDecisions, and clicking opens a box, frees a locked item, or answers for a subscription or
 * trophy slot.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Slot : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
{
    [SerializeField] private Image spriteImage = null;
    [SerializeField] private Sprite standardSprite = null;
    [SerializeField] private Sprite subscriptionSprite = null;
    [SerializeField] private int slotNumber = 0;
    [SerializeField] private Sprite trophySprite = null;
    [SerializeField] private Text trophyText = null;
    [SerializeField] private GameObject trophyLock = null;

    public int SlotNumber { get => slotNumber; }
    public MergeItem MergeItem { get; private set; }
    public Box Box { get; private set; }
    public bool IsOccupied => MergeItem != null;
    public bool IsLocked { get; private set; }
    public bool IsBox { get; private set; }
    public bool IsSubscription { get; private set; }
    public bool IsTrophy { get; private set; }
    public bool IsTrophyOrSub => IsSubscription || IsTrophy;
    private TutorialTag tutorialTag;

    private Canvas canvas;

    private void Awake()
    {
        IsSubscription = false;
        IsTrophy = false;
        MergeItem = null;
        Box = null;

        // Only slot 0 gets the Unlock1 tutorial tag; clicks on every other slot are checked
        // against NoTag.
        if (SlotNumber == 0)
        {
            tutorialTag = TutorialTag.Unlock1;
        }
        else
        {
            tutorialTag = TutorialTag.NoTag;
        }
        trophyLock.SetActive(false);
    }

    private void Start()
    {
        // OnDrag uses this canvas, so a drag is handled correctly only after Start has run.
        canvas = Core_Merge.UIManager.MainCanvas;
    }

    public void SetMergeItem(MergeItem mi)
    {
        MergeItem = mi;
    }

    public void Empty()
    {
        MergeItem = null;
    }

    #region Locks
    /// <summary>
    /// Lock and Unlock use MergeItem directly, so the slot must be occupied when either is called.
    /// </summary>
    public void Lock()
    {
        MergeItem.MakeTransparent(true);
        MergeItem.ShowLockedButton(true);
        IsLocked = true;
    }

    public void Unlock()
    {
        MergeItem.MakeTransparent(false);
        MergeItem.ShowLockedButton(false);
        IsLocked = false;
    }
    #endregion

    #region Pointers
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Subscription and trophy slots are never recorded as the highlighted slot.
        if (!IsTrophyOrSub)
        {
            Core_Merge.SlotManager.SetHighlightedSlot(this);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Core_Merge.SlotManager.SetHighlightedSlot(null);
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Only an occupied slot that is not locked, not a box, and not a trophy or subscription
        // slot can be dragged.
        if (MergeItem == null || !eventData.dragging || IsLocked || IsBox || IsTrophyOrSub)
        {
            return;
        }

        Core_Merge.SlotDecisions.SetIsDraggingObject(true);

        Vector2 position;
        // The mouse position is converted into the canvas's local space and then back to world
        // space, so the item follows the pointer under the canvas camera.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, Input.mousePosition, canvas.worldCamera, out position);
        MergeItem.transform.position = canvas.transform.TransformPoint(position);
        transform.SetAsLastSibling();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // The flag is cleared before the early return so it cannot stay set after a refused drag.
        Core_Merge.SlotDecisions.SetIsDraggingObject(false);

        if (MergeItem == null || IsLocked || IsBox || IsTrophyOrSub)
        {
            return;
        }

        // The target is whichever slot the pointer last entered, or null if it has since left
        // every slot.
        Core_Merge.SlotDecisions.MergeItemDragged(this, Core_Merge.SlotManager.HighlightedSlot);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Checks run in order: tutorial permission, then subscription, trophy, locked and box.
        // Only the first match acts.
        if(!Core_Merge.TutorialManager.IsAllowedToUse(tutorialTag))
        {
            return;
        }

        if (IsSubscription)
        {
            Core_IAP.Subscription.ShowPopup();
            return;
        }

        if (IsTrophy)
        {
            Core_Merge.InfoBarManager.ShowText("WIN " + Core_Merge.UnlockManager.NextSlotTrophyCount() + " TROPHIES TO UNLOCK");
            return;
        }

        if (IsLocked)
        {
            Core_Track.TrackManager.RemoveCharacterFromTrack(this);
            Unlock();
            return;
        }

        if (IsBox)
        {
            // The box flag is cleared and slot data saved before the box opens, so the saved data
            // no longer marks this slot as a box.
            IsBox = false;
            Core_Merge.SaveLoad.SaveSlotData();
            Box.Open(this);
            return;
        }
    }

    #endregion

    public void AssignBox(Box box)
    {
        Box = box;
        IsBox = true;
    }

    public void BeSubscriptionSlot(bool isSubscriptionSlot)
    {
        IsSubscription = isSubscriptionSlot;
        spriteImage.sprite = IsSubscription ? subscriptionSprite : standardSprite;
    }

    public void BeTrophySlot(bool isTrophySlot)
    {
        IsTrophy = isTrophySlot;
        spriteImage.sprite = IsTrophy ? trophySprite : standardSprite;
        trophyText.gameObject.SetActive(IsTrophy);
        if (IsTrophy)
        {
            trophyText.text = Core_Merge.UnlockManager.NextSlotTrophyCount().ToString();
            trophyLock.SetActive(true);
        }
        else
        {
            trophyLock.SetActive(false);
        }
    }
}
