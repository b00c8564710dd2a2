/*
 * Opens and closes a side menu by animation and refreshes the daily-gift timer every frame. A
 * toggle is ignored while an open or close coroutine waits for the animation. The dark overlay
 * appears as soon as opening starts but is hidden only after the closing animation ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SideMenu : MonoBehaviour
{
    [SerializeField] private Animation menuAnim = null;
    [SerializeField] private AnimationClip menuOpen = null;
    [SerializeField] private AnimationClip menuClose = null;
    [SerializeField] private GameObject darkOverlay = null;
    [SerializeField] private Text giftTimerText = null;
    [SerializeField] private GameObject giftReadyObject = null;
    [SerializeField] private GameObject menuFloater = null;

    private bool isOpen = false;
    private bool isInRoutine = false;

    private void Update()
    {
        if (Core_Merge.DailyGift.IsReadyToCollect())
        {
            giftTimerText.text = "READY";
            giftReadyObject.SetActive(true);
            // The menu floater shows only when the gift is ready and HasDoubleSpeed is set.
            menuFloater.SetActive(Core_Merge.UnlockManager.HasDoubleSpeed);
        }
        else
        {
            giftTimerText.text = Core_Merge.DailyGift.TimeToNextCollectionString();
            giftReadyObject.SetActive(false);
            menuFloater.SetActive(false);
        }
    }

    public void ToggleMenu()
    {
        // Clicks during an animation are ignored so the clip isn't swapped mid-play and isOpen
        // stays in step with what is shown.
        if (isInRoutine)
        {
            return;
        }

        if (isOpen)
        {
            menuAnim.clip = menuClose;
            menuAnim.Play();
            // isOpen flips immediately, before the animation finishes.
            isOpen = false;
            StartCoroutine(CloseRoutine());
        }
        else
        {
            menuAnim.clip = menuOpen;
            menuAnim.Play();
            isOpen = true;
            StartCoroutine(OpenRoutine());
        }
    }

    public void CloseMenu()
    {
        if (isOpen)
        {
            // This goes through ToggleMenu, so a close requested during an animation is dropped.
            ToggleMenu();
        }
    }

    private IEnumerator OpenRoutine()
    {
        isInRoutine = true;
        darkOverlay.SetActive(true);
        while (menuAnim.isPlaying)
        {
            yield return null;
        }
        isInRoutine = false;
    }

    private IEnumerator CloseRoutine()
    {
        isInRoutine = true;
        while (menuAnim.isPlaying)
        {
            yield return null;
        }
        darkOverlay.SetActive(false);
        isInRoutine = false;
    }
}
