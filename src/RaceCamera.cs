/*
 * Keeps the race camera at a fixed offset from the active player runner. StartPos snaps it into
 * place before the race; RaceFollow then moves it each frame toward whichever runner RaceFlow last
 * passed to SetFollowCharacter, until IsRaceGoing turns false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RaceCamera : MonoBehaviour
{

    [SerializeField]
    private Transform camTransform;
    [SerializeField]
    private AnimationCurve curveToFocusOnNext;
    private RaceItem followCharacter;
    private RaceItem nextCharacter;
    private Transform activePlayerCharacter;
    [SerializeField]
    private Vector3 cameraOffset;
    private Vector3 targetPosition;
    [SerializeField]
    private float lerpAmount;

    private bool doZoom;

    public void StartPos(Transform startRunner)
    {
        camTransform.position = startRunner.position + cameraOffset;
    }

    public void SetFollowCharacter(Transform t)
    {
        activePlayerCharacter = t;
    }

    public void RaceFollow()
    {
        StartCoroutine(RaceFollowRoutine());
    }

    private IEnumerator RaceFollowRoutine()
    {
        // SetFollowCharacter must run before this loop, since it reads activePlayerCharacter at
        // once; RaceFlow.StartRace sets it first.
        while(Core_Race.RaceFlow.IsRaceGoing)
        {            
            targetPosition = activePlayerCharacter.position + cameraOffset;
            // lerpAmount is a per-frame fraction: at 0.1 the camera closes 10% of the remaining
            // gap each frame.
            camTransform.position = Vector3.Lerp(camTransform.position, targetPosition, lerpAmount);

            yield return null;
        }
    }
}
