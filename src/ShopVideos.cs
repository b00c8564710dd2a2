/*
 * Runs the timed free-runner video offer. A countdown coroutine waits until TimeToNextFreeRunner,
 * then shows the toaster and asks the shop to turn an entry into an ad. Watching the video spawns
 * that entry's character, removes all item ads, and restarts the countdown five minutes ahead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopVideos : MonoBehaviour
{
    [SerializeField] private GameObject shopToasterObject = null;

    private int levelToSpawn;

    public DateTime TimeToNextFreeRunner { get; private set; }
    public bool IsButtonActive { get; private set; }

    private void Awake()
    {
        shopToasterObject.SetActive(false);
        // Awake starts no countdown, and the deadline stays far in the future until one of the
        // setters runs.
        TimeToNextFreeRunner = DateTime.Now.AddYears(99);
    }

    public void SetTimeToNextFreeRunner(string time)
    {
        // DateTime.Parse throws if the text is not a recognisable date and time.
        TimeToNextFreeRunner = DateTime.Parse(time);
        // Stopping all coroutines first means a new deadline replaces any countdown already
        // waiting.
        StopAllCoroutines();
        StartCoroutine(CountdownToNextFreeRunner());
    }

    public void SetTimeToNextFreeRunner(int minutesFromNow)
    {
        TimeToNextFreeRunner = DateTime.Now.AddMinutes(minutesFromNow);
        // Only this overload saves the new deadline through SavePowerUps.
        Core_Merge.SaveLoad.SavePowerUps();
        StopAllCoroutines();
        StartCoroutine(CountdownToNextFreeRunner());
    }

    public void ShowFreeRunnerVideo(Character character)
    {
        // The level is stored here and read back in WatchedFreeRunnerVideo, so that call must come
        // after this one.
        levelToSpawn = character.Level;
        Core_Ads.AdPopup.ShowPopup(VideoWatchedReason.FreeRunner, character);
    }

    public void WatchedFreeRunnerVideo()
    {
        Core_Merge.Spawner.ChooseRandomSlotAndSpawnMergeItem(levelToSpawn, false);
        Core_Merge.SaveLoad.SaveCharacters();

        Core_Merge.ShopManager.RemoveAllItemAds();
        shopToasterObject.SetActive(false);
        IsButtonActive = false;
        SetTimeToNextFreeRunner(5);
    }

    private IEnumerator CountdownToNextFreeRunner()
    {
        Debug.Log("Time to next free runner = " + TimeToNextFreeRunner);
        // The deadline is checked once per frame until it passes.
        while (DateTime.Compare(DateTime.Now, TimeToNextFreeRunner) < 0)
        {
            yield return null;
        }
        IsButtonActive = true;
        TriggerFreeRunnerOffer();
    }

    private void TriggerFreeRunnerOffer()
    {
        Debug.Log("Triggering free runner video");
        shopToasterObject.SetActive(true);
        Core_Merge.ShopManager.MakePenultimateIntoAnAd();
    }

    public void TryToReassignVideo()
    {
        // Ads are reassigned only while the free runner offer is up.
        if (IsButtonActive)
        {
            Core_Merge.ShopManager.ChangeFreeRunnerAdvert();
        }
    }
}
