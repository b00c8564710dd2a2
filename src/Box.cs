/*
 * Plays a box's opening sound and animation, lets the slot's merge item come out partway through,
 * then destroys the box once the animation has finished.
 */
using UnityEngine;

public class Box : MonoBehaviour {
    [SerializeField] private Animation anim;

    [SerializeField] private AnimationClip boxDropClip;
    [SerializeField] private AnimationClip boxOpenClip;

    public void Open(Slot slot) {
        Core_Audio.SFX.OpenBox();
        anim.clip = boxOpenClip;
        anim.Play();

        // Moving the box to the last sibling position makes it draw after its siblings when they
        // are UI elements.
        transform.SetAsLastSibling();
        StartCoroutine(DestroyAfterAnimRoutine(slot));
    }

    private System.Collections.IEnumerator DestroyAfterAnimRoutine(Slot slot) {

        // The item emerges 0.2 seconds into the opening clip, not at its end.
        yield return new WaitForSeconds(0.2f);

        slot.MergeItem.ComeOutOfBox();

        while (anim.isPlaying) {
            yield return null;
        }

        Destroy(gameObject);
    }
}
