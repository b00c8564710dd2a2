/*
 * Switches a legacy Animation between a run clip and a jump clip and toggles dust particles to
 * match. Jump plays the jump clip at a given speed and starts a coroutine that waits until
 * playback stops, then returns to running. IsJumping stays true for the whole jump, so repeated
 * Jump calls are ignored until it ends.
 */
using System.Collections;
using UnityEngine;

public class Animal3D : MonoBehaviour
{
    [SerializeField]
    private Animation anim;

    [SerializeField]
    private AnimationClip runClip;

    [SerializeField]
    private AnimationClip jumpClip;

    [SerializeField]
    private GameObject dustParticles;

    public bool IsJumping
    {
        get;
        private set;
    }

    public void StopAnimation()
    {
        anim.Stop();
        dustParticles.SetActive(false);
    }

    public void StartAnimation()
    {
        anim.Play();
        dustParticles.SetActive(true);
    }

    public void Jump(float speedModifier)
    {
        if (!IsJumping)
        {
            anim.clip = jumpClip;
            // Sets the playback speed of the jump clip state; a modifier of 2 plays the jump twice
            // as fast, so it also ends sooner.
            anim[jumpClip.name].speed = speedModifier;
            anim.Play();
            dustParticles.SetActive(false);
            StartCoroutine(DoJumpRoutine());
        }
    }

    private IEnumerator DoJumpRoutine()
    {
        IsJumping = true;
        // Polls once per frame, so IsJumping clears on the first frame after the clip stops.
        while (anim.isPlaying)
        {
            yield return null;
        }
        IsJumping = false;
        StartRunning();
    }

    public void StartRunning()
    {
        anim.clip = runClip;
        // The run speed is reset to 1 so that the run does not inherit any earlier speed change.
        anim[runClip.name].speed = 1;
        dustParticles.SetActive(true);
        anim.Play();
    }
}
