/*
 * Runs the modal popup that offers a rewarded video. ShowPopup resets the shared isAdLoaded flag,
 * shows the hierarchy for the reason and displays the banner. PopupAccepted asks AdManager for the
 * video and then waits in LoadingRoutine for up to adTimeout seconds. AdLoaded, called from the
 * IronSource opened handler, sets the flag that ends the wait. If the flag is still unset when
 * time runs out, the player sees an unavailable message and the popup dismisses itself.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AdPopup : MonoBehaviour
{
    [SerializeField]
    private GameObject adPopup;

    [SerializeField]
    private GameObject doubleSpeedHeiracy;

    [SerializeField]
    private GameObject freeRunnerHeirachy;

    [SerializeField]
    private GameObject moreIncomeHeirachy;

    [SerializeField]
    private GameObject gemsHeirachy;

    [SerializeField]
    private GameObject loadingIcon;

    [SerializeField]
    private Image characterImage;
    
    /// <summary>
    /// Saved by ShowPopup and passed to AdManager when the player accepts, so it must be set before
    /// PopupAccepted runs.
    /// </summary>
    private VideoWatchedReason reason;

    /// <summary>
    /// Cleared on each ShowPopup and set only by AdLoaded; LoadingRoutine polls it every frame.
    /// </summary>
    private bool isAdLoaded;

    /// <summary>
    /// Measured in seconds of scaled game time, because LoadingRoutine adds up Time.deltaTime.
    /// </summary>
    [SerializeField]
    private float adTimeout = 5f;

    /// <summary>
    /// Resets the loaded flag and shows only the hierarchy for videoWatchedReason; OfflineEarnings
    /// and Unknown match no case, so none is shown.
    /// </summary>
    public void ShowPopup(VideoWatchedReason videoWatchedReason)
    {
        isAdLoaded = false;
        adPopup.SetActive(true);
        doubleSpeedHeiracy.SetActive(false);
        freeRunnerHeirachy.SetActive(false);
        moreIncomeHeirachy.SetActive(false);
        gemsHeirachy.SetActive(false);
        loadingIcon.SetActive(false);
        reason = videoWatchedReason;
        switch (reason)
        {
            case VideoWatchedReason.DoubleSpeed:
                doubleSpeedHeiracy.SetActive(true);
                break;

            case VideoWatchedReason.FreeRunner:
                freeRunnerHeirachy.SetActive(true);
                break;

            case VideoWatchedReason.MoreIncome:
                moreIncomeHeirachy.SetActive(true);
                break;

            case VideoWatchedReason.Gems:
                gemsHeirachy.SetActive(true);
                break;
        }

        Core_Ads.AdManager.ShowBanner();
    }

    /// <summary>
    /// Sets the sprite before delegating; a null runner throws before the popup is shown.
    /// </summary>
    public void ShowPopup(VideoWatchedReason videoWatchedReason, Character runner)
    {
        characterImage.sprite = runner.MergeSprite;
        ShowPopup(videoWatchedReason);
    }

    public void Dismiss()
    {
        adPopup.SetActive(false);
        Core_Ads.AdManager.HideBanner();
    }

    /// <summary>
    /// The wait starts whether or not the video was available; without an AdLoaded call within
    /// adTimeout, the popup closes on its own.
    /// </summary>
    public void PopupAccepted()
    {
        Core_Ads.AdManager.ShowRewardedVideo(reason);
        StartCoroutine(LoadingRoutine());
    }

    /// <summary>
    /// Starts the same timed wait without requesting a video, so it relies on the flag state left
    /// by the last ShowPopup or AdLoaded.
    /// </summary>
    public void ShowLoadingIcon()
    {
        StartCoroutine(LoadingRoutine());
    }

    public void AdLoaded()
    {
        isAdLoaded = true;
    }

    /// <summary>
    /// With adTimeout 5 at 60 frames per second, the loop runs about 300 frames unless AdLoaded
    /// sets the flag first. The loop then exits on the next frame.
    /// </summary>
    private IEnumerator LoadingRoutine()
    {
        loadingIcon.SetActive(true);
        float elapsed = 0f;
        while (elapsed < adTimeout && !isAdLoaded)
        {
            elapsed += Time.deltaTime;
            yield return null;
        }
        loadingIcon.SetActive(false);
        // The flag is checked again to tell a timeout apart from a load.
        if (!isAdLoaded)
        {
            Core_Merge.InfoBarManager.ShowText("REWARDED VIDEO UNAVAILABLE");
            Dismiss();
        }
        
    }
}
