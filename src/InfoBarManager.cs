/*
 * Shows a message in an info bar, holds it at full opacity for timeBeforeAnimOut seconds, then
 * fades bar and text along an animation curve over timeAnimDuration seconds and hides the bar. A
 * new message cancels the running display and restarts it at full opacity.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class InfoBarManager : MonoBehaviour {
    [SerializeField] private GameObject infoBarObject;
    [SerializeField] private Text infoText;
    [SerializeField] private Image bgImage;
    
    [SerializeField] private float timeBeforeAnimOut;

    [SerializeField] private float timeAnimDuration;
    [SerializeField] private AnimationCurve curve;

    private Coroutine coroutine;

    public void ShowText(string message) {
        if (coroutine != null) {
            // Stopping the running routine keeps two routines from writing the colours at once; it
            // also stops any other routine started on this component.
            StopAllCoroutines();
        }

        infoText.text = message;

        coroutine = StartCoroutine(WaitForEndRoutine());
    }

    private IEnumerator WaitForEndRoutine() {
        infoBarObject.SetActive(true);

        // Opacity is set back to full so a message arriving mid-fade starts fully visible.
        bgImage.color = new Color(bgImage.color.r, bgImage.color.g, bgImage.color.b, 1f);
        infoText.color = new Color(infoText.color.r, infoText.color.g, infoText.color.b, 1f);

        float timer = 0f;

        while (timer < 1) {
            // The timer runs from 0 to 1 whatever the duration: with 2 seconds each frame adds
            // deltaTime / 2, and a zero duration makes the step infinite so the loop ends after
            // one frame.
            timer += Time.deltaTime * (1f / timeBeforeAnimOut);
             
            yield return null;
        }

        timer = 0;

        while (timer < 1) {
            timer += Time.deltaTime * (1f / timeAnimDuration);

            // Alpha is the curve's value at the normalized time, so the curve's shape over 0 to 1
            // sets the fade; the final frame can sample slightly past 1.
            bgImage.color = new Color(bgImage.color.r, bgImage.color.g, bgImage.color.b, curve.Evaluate(timer));
            infoText.color = new Color(infoText.color.r, infoText.color.g, infoText.color.b, curve.Evaluate(timer));

            yield return null;
        }

        infoBarObject.SetActive(false);
        coroutine = null;
    }
}
