/*
 * Plays the snail's dance and, for as long as it plays, watches for a primary press whose physics
 * ray hits the snail. A hit switches to the tapped clip and, when that ends, asks the manager to
 * offer a reward and then reset the snail. If the dance ends without a tap, the manager only
 * resets it.
 */
using UnityEngine;

public class DancingSnail : MonoBehaviour {

    [SerializeField] private Animation anim;
    [SerializeField] private Transform parentTransform;

    [SerializeField] private AnimationClip dancingClip;
    [SerializeField] private AnimationClip tappedClip;

    public void DoYourThing() {
        anim.clip = dancingClip;
        anim.Play();

        StartCoroutine(LookForTapRoutine());
    }

    /// <summary>
    /// Puts the parent back to unit scale at its local origin, so each appearance starts from the
    /// same size and place.
    /// </summary>
    public void ResetScale() {
        parentTransform.localScale = Vector3.one;
        parentTransform.localPosition = Vector3.zero;
    }

    private System.Collections.IEnumerator LookForTapRoutine() {
        bool isTapped = false;

        while (anim.isPlaying == true) {
            if (Input.GetMouseButtonDown(0)) {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                // The ray only hits colliders, and the object it reports must itself carry a
                // DancingSnail component to count as a tap.
                if (Physics.Raycast(ray, out RaycastHit hit) == true) {
                    if (hit.transform.gameObject.GetComponent<DancingSnail>()) {
                        isTapped = true;
                        SnailTapped();
                        // Leaving the loop with isTapped set skips the untapped reset below; the
                        // tapped path resets after the reward instead.
                        break;
                    }
                }
            }

            yield return null;
        }

        if (isTapped == false) {
            Core_Merge.DancingSnailManager.ResetSnail();
        }
    }

    private void SnailTapped() {
        anim.Stop();

        anim.clip = tappedClip;
        anim.Play();

        StartCoroutine(WaitUntilEndOfTappedAnim());
    }

    /// <summary>
    /// Waits one frame at a time until the tapped clip stops, so the reward popup appears only
    /// after that animation.
    /// </summary>
    private System.Collections.IEnumerator WaitUntilEndOfTappedAnim() {
        while (anim.isPlaying == true) {
            yield return null;
        }

        Core_Merge.DancingSnailManager.ChooseReward();

        Core_Merge.DancingSnailManager.ResetSnail();
    }
}
