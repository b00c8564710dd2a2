/*
 * Shows a tutorial pointer either as a still arrow over a target or as a finger that keeps sliding
 * between two transforms. Show and Hide stop any running slide, so each new positioning replaces
 * the previous one.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TutorialPointer : MonoBehaviour
{
    [SerializeField] RectTransform fingerRect;
    [SerializeField] RectTransform arrowRect;

    public void Show()
    {
        StopAllCoroutines();
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
        StopAllCoroutines();
    }

    public void PositionStatic(Transform t)
    {
        arrowRect.gameObject.SetActive(true);
        fingerRect.gameObject.SetActive(false);
        this.transform.position = t.position;
    }

    public void PositionsDrag(Transform startT, Transform endT)
    {
        fingerRect.gameObject.SetActive(true);
        arrowRect.gameObject.SetActive(false);
        StartCoroutine(DragRoutine(startT, endT));
    }

    /// <summary>
    /// Loops until stopped, starting over each second. It reads both positions every frame, so the
    /// slide follows targets that move.
    /// </summary>
    IEnumerator DragRoutine(Transform start, Transform end)
    {
        float t = 0;
        while (t < 1)
        {
            t += Time.deltaTime;
            this.transform.position = Vector3.Lerp(start.position, end.position, t);

            if (t >= 1)
            {
                t = 0;
            }
            yield return null;
        }
    }
}
