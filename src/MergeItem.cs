/*
 * Shows one mergeable character as a UI piece and keeps it linked to exactly one Slot. SetSlot is
 * the hub: it empties any previous slot, records the new one on both sides, reparents the piece
 * under it, then either snaps it into place or slides it there with the LerpMove coroutine. Setup
 * must run first, because Character stays null until it does. LevelUp swaps Character for the next
 * level, picks the sound and popup, awards XP and plays the merge clip.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MergeItem : MonoBehaviour
{
    [SerializeField]
    private Image characterImage;

    [SerializeField]
    private GameObject lockedObject;

    [SerializeField]
    private Animation anim;

    [SerializeField]
    private AnimationClip merge;

    [SerializeField]
    private AnimationClip unbox;

    [SerializeField]
    private Image leftMergeSprite;

    [SerializeField]
    private Image rightMergeSprite;


    public Slot CurrentSlot { get; private set; }

    public Character Character { get; private set; }


    public void Setup(Character character, Slot startSlot)
    {
        // Character is set before SetSlot, and the save comes after SetSlot, once the slot already
        // holds this item.
        Character = character;
        characterImage.sprite = Character.MergeSprite;
        SetSlot(startSlot, true);
        Core_Merge.SaveLoad.SaveSlotData();
    }

    /// <summary>
    /// Does nothing when the item has no slot, so it can be called more than once in a row.
    /// </summary>
    public void ForgetSlot()
    {
        if (CurrentSlot != null)
        {
            CurrentSlot.Empty();
            CurrentSlot = null;
        }
    }

    public void SetSlot(Slot slot, bool doWarpMove)
    {
        // If we are going to a new slot we need to remove the mergeitem from the old one
        if (CurrentSlot != slot || CurrentSlot == null)
        {
            // The old slot is emptied first, so two slots never both point at this item.
            ForgetSlot();

            CurrentSlot = slot;
            slot.SetMergeItem(this);
        }

        // Reparenting also runs when the slot is unchanged, so localPosition is always relative to
        // the current slot and zero means its centre.
        transform.SetParent(slot.transform);
        transform.localScale = Vector3.one;

        // If we are switching to a new slot, make sure to move it to the slot using Lerp
        if (doWarpMove || !gameObject.activeSelf)
        {
            // Unity cannot start a coroutine on an inactive GameObject, so a hidden item is
            // snapped into place instead of slid.
            transform.localPosition = Vector3.zero;
        }
        else
        {
            StartCoroutine(LerpMove());
        }

    }

    /// <summary>
    /// Progress grows by 5 per second, so the slide takes about 0.2 s. At 60 fps each frame adds
    /// about 0.083, which is about 12 frames. Vector3.Lerp clamps progress above 1, so the last
    /// frame lands exactly on zero.
    /// </summary>
    IEnumerator LerpMove()
    {
        var startPos = transform.localPosition;
        float progress = 0;

        while (progress < 1)
        {
            progress += Time.deltaTime * 5;
            transform.localPosition = Vector3.Lerp(startPos, Vector3.zero, progress);

            yield return null;
        }
    }

    public void LevelUp()
    {
        // Setup sprites for animation
        leftMergeSprite.sprite = Character.MergeSprite;
        rightMergeSprite.sprite = Character.MergeSprite;

        Character = Core_Data.CharacterList.NextCharacter(Character.Level);

        // Play SFX
        if (Core_Merge.UnlockManager.IsNewUnlock(Character))
        {
            Core_Audio.SFX.NewMerge();
            Core_Merge.UIManager.ShowNewAnimalPopup(Character);
        }
        else { Core_Audio.SFX.Merge(); }

        characterImage.sprite = Character.MergeSprite;
        Core_Merge.XPManager.AddXP(Character.XP, transform);

        // Merge animations
        anim.clip = merge;
        anim.Play();
    }

    public void UnboxAnimation()
    {
        anim.clip = unbox;
        anim.Play();
    }

    public void MakeTransparent(bool isTransparent)
    {
        // An alpha of 0.4 dims the sprite while keeping its colours.
        if (isTransparent) { characterImage.color = new Color(1, 1, 1, 0.4f); }
        else { characterImage.color = new Color(1, 1, 1, 1); }
    }

    public void ShowLockedButton(bool isShown)
    {
        lockedObject.SetActive(isShown);
    }

    public void ComeOutOfBox() { gameObject.SetActive(true); UnboxAnimation(); }
}
