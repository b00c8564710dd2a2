/*
 * Moves one relay runner along -Z and handles its hurdles and hand-off. StartRunning begins a
 * per-frame coroutine that accelerates along a curve and counts DistanceToRun down to the next
 * hurdle. Passing a hurdle resolves it and moves on by TargetGap; after two, reaching the tag
 * distance calls RaceFlow.RunnerFinished and the runner coasts to a stop. Player runners jump on
 * taps forwarded by RaceFlow, and AI runners jump at a random point drawn for each hurdle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RaceItem : MonoBehaviour
{
    [SerializeField] 
    private Transform parentTransform;

    [SerializeField]
    private AnimationCurve camAccelCurve;
    [SerializeField]
    private AnimationCurve accelerationCurve;
    [SerializeField]
    private AnimationCurve boostCurve;
    [SerializeField]
    private AnimationCurve stumbleCurve;
    private AnimationCurve curveToUse;
    [SerializeField]
    private float decelerationTime;
    [SerializeField]
    private AnimationCurve decelerationCurve;

    [SerializeField]
    private Vector3 characterRotation = new Vector3(0f, 180f, 3.5f);
    [SerializeField]
    private Vector3 camTargetPosStatic = new Vector3(7, -10, -15);
    [SerializeField]
    private Vector3 camTargetPosRunning = new Vector3(10, -10, -15);

    private Animal3D animal3d;

    public Character Character { get; private set; }
    public bool IsRunning { get; private set; }

    private float timeSpentAccelerating;
    private float currentSpeed;

    private RaceTeam raceTeam;

    private bool isPlayerTeam;

    private int targetsReached;

    public float DistanceToRun { get; private set; }

    private Hurdle hurdle1;
    private Hurdle hurdle2;

    private bool isSuperJump;
    private bool isStumbling;
    private bool isTooEarlyJump;

    private float aiJumpDistance;

    /// <summary>
    /// Animal3D must be on the track prefab's root object; the model stays still until
    /// StartRunning.
    /// </summary>
    public void Setup(Character character, RaceTeam team, Hurdle h1, Hurdle h2, bool isPlayer)
    {
        Character = character;
        raceTeam = team;
        isPlayerTeam = isPlayer;
        hurdle1 = h1;
        hurdle2 = h2;
        isSuperJump = false;
        isStumbling = false;
        isTooEarlyJump = false;

        var model =  Instantiate(character.TrackPrefab).transform;
        model.SetParent(parentTransform);
        model.localScale = Vector3.one;
        model.localPosition = Vector3.zero;
        model.localEulerAngles = characterRotation;
        animal3d = model.GetComponent<Animal3D>();
        animal3d.StopAnimation();

        // curveToUse changes only here, on a stumble and in BoostStart, so a curve set mid-race
        // carries into later acceleration.
        curveToUse = accelerationCurve;
    }

    public void StartRunning()
    {
        currentSpeed = 0f;
        targetsReached = 0;
        // Abs puts the first hurdle TargetGap's size ahead whatever its sign: 15 units with the
        // default of -15.
        DistanceToRun = Mathf.Abs(Core_Race.RaceManager.TargetGap);

        animal3d.StartRunning();
        IsRunning = true;

        if(isPlayerTeam == false)
        {
            CalculateAIJump();
        }

        StartCoroutine(RunningRoutine());
    }

    public void Jump()
    {
        if (!animal3d.IsJumping && !isStumbling)
        {
            // Ground speed per second over air distance: with defaults 40 and 20, a speed of 0.5
            // gives jumpSpeed 1.
            var speed = currentSpeed * Core_Race.RaceManager.SpeedModifier;
            var jumpSpeed = speed / Core_Race.RaceManager.DistanceToTravelInAir;
            // Perfect window: within JumpZoneDistancePerfect either side of one of the first two
            // hurdles; jumps after the second always take the last branch.
            if (targetsReached < 2 && DistanceToRun <= Core_Race.RaceManager.JumpZoneDistancePerfect && DistanceToRun >= -Core_Race.RaceManager.JumpZoneDistancePerfect)
            {
                isSuperJump = true;
                animal3d.Jump(jumpSpeed);

                if (isSuperJump && isPlayerTeam)
                {
                    Core_Race.RaceManager.ShowAnnouncerText("Perfect");
                }

                if (targetsReached == 0)
                {
                    
                    hurdle1.PerfectJump();
                }
                else if (targetsReached == 1)
                {
                    
                    hurdle2.PerfectJump();
                }
            }
            else if (targetsReached < 2 && DistanceToRun >= Core_Race.RaceManager.JumpZoneDistanceEarly)
            {
                // The flag makes the hurdle count as failed when passed, even while still
                // airborne.
                isTooEarlyJump = true;
                isSuperJump = false;
                animal3d.Jump(jumpSpeed);
            }
            else
            {
                isSuperJump = false;
                animal3d.Jump(jumpSpeed);
            }
        }
    }

    private IEnumerator RunningRoutine()
    {
        timeSpentAccelerating = 0f;

        while (IsRunning)
        {
            // Acceleration stops once AccelerationTime has elapsed; currentSpeed then holds until
            // a stumble resets the timer.
            if (timeSpentAccelerating < Character.AccelerationTime)
            {
                timeSpentAccelerating += Time.deltaTime;

                currentSpeed = curveToUse.Evaluate(timeSpentAccelerating / Character.AccelerationTime) * Character.RaceSpeed;
            }

            // Stumbling blocks Jump until the timer reaches one second; the timer only advances
            // while below AccelerationTime.
            if (timeSpentAccelerating >= 1f)
            {
                isStumbling = false;
            }

            // For example, 0.016 s × speed 0.5 × modifier 40 moves 0.32 units; airborne, that is
            // scaled by the jump or perfect-jump modifier.
            float distanceToMoveThisFrame = Time.deltaTime * currentSpeed * Core_Race.RaceManager.SpeedModifier;

            if (animal3d.IsJumping)
            {
                if (isSuperJump)
                {
                    distanceToMoveThisFrame *= Core_Race.RaceManager.SuperJumpSpeedModifier;
                }
                else
                {
                    distanceToMoveThisFrame *= Core_Race.RaceManager.JumpSpeedModifier;
                }
            }

            transform.position += new Vector3(0, 0, -distanceToMoveThisFrame);
            DistanceToRun -= distanceToMoveThisFrame;

            // An AI team jumps once it crosses its random trigger point. Resetting the point below
            // any distance stops it jumping again until the next hurdle's point is drawn.
            if(!isPlayerTeam && aiJumpDistance > DistanceToRun)
            {
                Jump();
                aiJumpDistance = float.NegativeInfinity;
            }
            
            //HURDLE JUMPS
            if(targetsReached < 2)
            {
                // A hurdle resolves once the runner is JumpZoneDistanceBad beyond it; only then
                // does a missed or early jump cause a stumble and knock-over.
                if (DistanceToRun < -Core_Race.RaceManager.JumpZoneDistanceBad)
                {
                    if (!animal3d.IsJumping || isTooEarlyJump)
                    {
                        isStumbling = true;
                        timeSpentAccelerating = 0f;
                        curveToUse = stumbleCurve;
                        isTooEarlyJump = false;

                        if (targetsReached == 0)
                        {
                            hurdle1.KnockOver();
                        }
                        else if (targetsReached == 1)
                        {
                            hurdle2.KnockOver();
                        }
                    }
                    
                    // With TargetGap -15, a runner at -1.05 becomes 13.95 units from the next
                    // hurdle.
                    targetsReached++;
                    DistanceToRun -= Core_Race.RaceManager.TargetGap;

                    if(!isPlayerTeam && targetsReached < 2)
                    {
                        CalculateAIJump();
                    }
                }
            }
            else
            {
                // After both hurdles, the runner tags DistanceToTagNext before the gap ends, 1.5
                // units by default.
                if (DistanceToRun <= Core_Race.RaceManager.DistanceToTagNext)
                {
                    // The next runner starts before this one stops; this loop then ends at its
                    // next check.
                    Core_Race.RaceFlow.RunnerFinished(raceTeam);
                    StopRunning();
                }
            }
            
            yield return null;
        }
    }

    public void StopRunning()
    {
        IsRunning = false;
        StartCoroutine(DecelerationRoutine());
    }

    private IEnumerator DecelerationRoutine()
    {
        float decDone = 0f;

        while(decDone < decelerationTime)
        {
            decDone += Time.deltaTime;
            currentSpeed = decelerationCurve.Evaluate(decDone / decelerationTime) * Character.RaceSpeed;
            transform.position += new Vector3(0, 0, Time.deltaTime * currentSpeed * -Core_Race.RaceManager.SpeedModifier);

            yield return null;
        }

        animal3d.StopAnimation();
    }

    public void SlowDown()
    {
        currentSpeed /= 2f;
    }

    public void BoostStart()
    {
        curveToUse = boostCurve;
    }

    private void CalculateAIJump()
    { 
        // Uniform between -1.2 × JumpZoneDistanceBad and 1.2 × JumpZoneDistanceEarly: with 1 and 3
        // that is -1.2 to 3.6, so AI jumps vary in timing.
        aiJumpDistance = Random.Range((-Core_Race.RaceManager.JumpZoneDistanceBad * 1.2f), (Core_Race.RaceManager.JumpZoneDistanceEarly * 1.2f));
    }
}
