/*
 * Drives start-up and resume. It shows a loading screen and then starts either the tutorial for a
 * new game or a staged save load. It hides the screen once the splash ends plus a fixed delay.
 * Inspector debug flags are exposed read-only, and one of them runs an automatic level-up routine.
 * On resume after a pause it re-initialises purchasing and grants offline earnings when a save can
 * be loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class GameConfig : MonoBehaviour
{
	[Header("LOADING SCREEN")]
    [SerializeField] private GameObject loadingScreenObject = null;
    [SerializeField] private float timeToShowLoadingScreen = 3f;

    [Header("DEBUG OPTIONS")]
    [SerializeField] private bool uaBuild = false;
    [SerializeField] private bool quickSpawn = false;
    [SerializeField] private bool quickLevelUp = false;
    [SerializeField] private bool noSubscription = false;
    [SerializeField] private bool testNotifications = false;
    [SerializeField] public bool uaBuildGetTrophies = false;

    private bool hasBeenPaused = false;
    private DateTime lastSeenTime;

    public bool UABuild { get => uaBuild; }
    public bool QuickSpawn { get => quickSpawn; }
    public bool QuickLevelUp { get => quickLevelUp; }
    public bool NoSubscription { get => noSubscription; }
    public bool TestNotifications { get => testNotifications; }
    public bool UABuildGetTrophies { get => uaBuildGetTrophies; }

    void Awake()
    {
        Application.targetFrameRate = 60;
        // The seed is the millisecond part of the clock, a value from 0 to 999.
        UnityEngine.Random.InitState(System.DateTime.Now.Millisecond);
    }

    void Start()
	{
        loadingScreenObject.SetActive(true);
        if (Core_Merge.SaveLoad.IsANewGame)
		{
            Core_Merge.TutorialManager.LoadTutorial(true);
        }
        else
        {
            StartCoroutine(LoadRoutine());
        }

        StartCoroutine(TurnOffLoadingScreenRoutine());
    }

    private IEnumerator LoadRoutine()
	{
        // Each yield defers the next step by one frame, so the version upgrade runs a frame after
        // Start and the load a frame after that, always upgrade before load.
        yield return null;
        Core_Merge.SaveLoad.TryToUpgradeVersion();

        yield return null;
        Core_Merge.SaveLoad.LoadGame();
    }

    private IEnumerator TurnOffLoadingScreenRoutine()
	{
        // Waits for Unity's splash screen to finish first, so the loading screen then stays up for
        // the full timeToShowLoadingScreen.
        while (!SplashScreen.isFinished)
		{
            yield return null;
        }
        yield return new WaitForSeconds(timeToShowLoadingScreen);

        loadingScreenObject.SetActive(false);
        Core_Audio.Music.PlayMusic();

        if (quickLevelUp)
        {
            StartCoroutine(QuickLevelUpRoutine());
        }
    }

    private IEnumerator QuickLevelUpRoutine()
	{
        // Waits for tutorial stage 6, then feeds XP every frame until level 10 or until the flag
        // is cleared.
        while (Core_Merge.TutorialManager.Stage < 6)
        {
            yield return null;
        }

        while (Core_Merge.XPManager.CurrentLevel < 10)
        {
            if (!quickLevelUp)
            {
                break;
            }

            // At level 2 this unlocks the shop, the speed/offline feature and the snail; the
            // HasShopBtn check skips it once the shop button exists.
            if (Core_Merge.XPManager.CurrentLevel == 2 && !Core_Merge.UnlockManager.HasShopBtn && 
                Core_Merge.PlayerCurrency.IsGemUpdateAllowed && !Core_Merge.SlotPositioner.IsDoingMove)
            {
                Core_Merge.UnlockManager.UnlockShopButton();
                Core_Merge.UnlockManager.UnlockSpeedButtonAndOffline();
                Core_Merge.UnlockManager.UnlockSnail();
            }

            // XP is added only while gem updates are allowed and no slot move is running;
            // otherwise the frame is skipped and the check is retried on the next one.
            if (Core_Merge.PlayerCurrency.IsGemUpdateAllowed && !Core_Merge.SlotPositioner.IsDoingMove)
            {
                Core_Merge.XPManager.AddXP(Core_Merge.XPManager.BitOfNextLevelXp, transform);
            }
            yield return null;
        }
    }

    void OnApplicationPause(bool isPaused)
    {
        if (isPaused)
        {
            lastSeenTime = System.DateTime.Now;
            hasBeenPaused = true;
        }

		// Resume work runs only when a recorded pause came first.
		if (!isPaused && hasBeenPaused)
		{
            hasBeenPaused = false;

            Core_IAP.Purchaser.InitializePurchasing();

            if(Core_Merge.SaveLoad.CanLoad())
            {
                Core_Merge.SaveLoad.LoadOfflineEarnings();
            }
        }
	}
}
