/*
 * Deactivates its object timeToLive seconds after each enable, counting frame time. Disabling the
 * object stops the coroutine, so re-enabling it starts a fresh countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TurnOffAfterTime : MonoBehaviour
{
    [SerializeField] private float timeToLive = 5f;

    private void OnEnable()
    {
        StartCoroutine(WaitToTurnOffRoutine());
    }

    private IEnumerator WaitToTurnOffRoutine()
    {
        float time = 0f;

        while(time < timeToLive)
        {
            time += Time.deltaTime;

            yield return null;
        }

        gameObject.SetActive(false);
    }
}
