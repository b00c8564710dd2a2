/*
 * Puts one runner on the track. It spawns the runner's model, plays its own copy of the lap
 * animation, and asks TrackManager to pay out when the clip reaches its event. Setup must run
 * before ChangeSpeed or RandomisePosition, because it sets the character and the clip they use.
 */
using UnityEngine;

public class TrackItem : MonoBehaviour
{
    [SerializeField] private Transform parentTransform = null;
    [SerializeField] private Animation anim = null;
    [SerializeField] private AnimationClip clip = null;
    [SerializeField] private GameObject fxTrailObject = null;

    private AnimationClip thisClip;
    private Character character;
    private AnimationEvent revEvent;

    public void Setup(Character c)
    {
        character = c;

        var g = Instantiate(character.TrackPrefab);

        g.transform.SetParent(parentTransform);
        g.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
        g.transform.localPosition= Vector3.zero;

        // The clip is copied so that the event and speed set for this runner don't change the
        // shared asset or other runners.
        thisClip = Instantiate(clip);
        thisClip.name = "MyClip";
        anim.AddClip(thisClip, "MyClip");
        anim.clip = thisClip;

        // At clip time 5 the Animation component calls the method named RewardMoney by its name,
        // so renaming that method stops payouts.
        revEvent = new AnimationEvent();
        revEvent.time = 5f;
        revEvent.functionName = "RewardMoney";
        thisClip.AddEvent(revEvent);

        ChangeSpeed();

        anim.Play();
    }

    private void RewardMoney()
    {
        Core_Track.TrackManager.RunnerCrossesLine(character);
    }

    public void ChangeSpeed()
    {
        // Base speed is 10 divided by the lap time, so a 5-second lap plays at 2x. Double speed
        // and an active subscription (1.5x) multiply on top, for example 2 × 1.5 = 3.
        float speed = (10f/ character.TimePerLap);
        anim[thisClip.name].speed = speed;

        if (Core_Merge.PowerUps.IsDoubleSpeed)
        {
            fxTrailObject.SetActive(true);
            anim[thisClip.name].speed *= Core_Merge.PowerUps.SpeedMultiplier;
        }
        else
        {
            fxTrailObject.SetActive(false);
        }

        if(Core_IAP.Subscription.IsActive)
        {
            anim[thisClip.name].speed *= 1.5f;
        }
    }

    public void RandomisePosition()
    {
        anim.Stop();
        // Jumps to a random point in the first 10 seconds of the clip so that runners don't move
        // in step.
        anim[thisClip.name].time = Random.Range(0f, 10f);
        anim.Play();
    }

    public void Show()
    {
        parentTransform.gameObject.SetActive(true);
    }

    public void Hide()
    {
        parentTransform.gameObject.SetActive(false);
    }
}
