/*
 * Drives a staged onboarding sequence that limits which buttons and drags the player may use.
 * TutorialState sets up each stage: it places a pointer or helper finger, picks the one allowed
 * tag and decides whether input is gated. While input is gated, IsAllowedToUse and IsAllowedToDrag
 * accept only the expected action and advance the stage when it happens. Some stages instead start
 * a coroutine that waits on money, highest level or the current screen and then advances. Each
 * advance saves, and LoadData moves stages 10, 13 and 14 back to the map-button stage before them.
 */
using System.Collections;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    [SerializeField] TutorialPointer finger;
    [SerializeField] Transform mainBuyButton;
    [SerializeField] Transform shopButton;
    [SerializeField] Transform mapBtn;
    [SerializeField] Transform track;
    [SerializeField] Transform slot0;
    [SerializeField] Transform slot1;
    [SerializeField] GameObject raceFinger;
    [SerializeField] GameObject gymFinger;
    [SerializeField] GameObject startTrainingFinger;
    /// <summary>
    /// While true, gated input is limited to allowedTag and the spawner pauses its countdown.
    /// </summary>
    public bool WaitForTutorial { get; private set; }
    public int Stage { get; private set; }
    /// <summary>
    /// The action that advances the tutorial during the current gated stage.
    /// </summary>
    TutorialTag allowedTag;

    // Stage 0
    public void LoadTutorial(bool isNewGame)
    {
        // For a loaded game, LoadData has already set Stage, so only the pointer is hidden before
        // the stage is reapplied.
        if (isNewGame)
        {
            Stage = 0;
        }
        else
        {
            finger.Hide();
        }

        TutorialState();
    }

    /// <summary>
    /// Stage does not change inside this method, so only one block runs. Stages 0 and 1 are
    /// identical, which means the buy button must be pressed twice, and any stage from 15 on ends
    /// the gating.
    /// </summary>
    void TutorialState()
    {
        if (Stage == 0)
        {
            finger.Show();
            finger.PositionStatic(mainBuyButton);
            allowedTag = TutorialTag.MainBuyButton;
            WaitForTutorial = true;
        }
        if (Stage == 1)
        {
            finger.Show();
            finger.PositionStatic(mainBuyButton);
            allowedTag = TutorialTag.MainBuyButton;
            WaitForTutorial = true;
        }
        if (Stage == 2)
        {
            finger.Show();
            finger.PositionsDrag(slot1, slot0);
            allowedTag = TutorialTag.Drag2To1;
            WaitForTutorial = true;
        }
        if (Stage == 3)
        {
            finger.Show();
            finger.PositionsDrag(slot0, track);
            allowedTag = TutorialTag.Drag1ToTrack;
            WaitForTutorial = true;
        }
        if (Stage == 4)
        {
            finger.Hide();
            // Stage 4 keeps the drag tag while WaitForRevenue advances once money reaches 10; in
            // the meantime the buy button is refused with a money message.
            StartCoroutine(WaitForRevenue());
            allowedTag = TutorialTag.Drag1ToTrack;
            WaitForTutorial = true;
        }
        if (Stage == 5)
        {
            finger.Show();
            finger.PositionStatic(slot0);
            allowedTag = TutorialTag.Unlock1;
            WaitForTutorial = true;
        }
        if (Stage == 6)
        {
            finger.Hide();
            // Stage 6 lifts the gate so play continues normally until a level-5 item exists.
            WaitForTutorial = false;
            Core_Merge.UnlockManager.UnlockSpeedButtonAndOffline();
            StartCoroutine(WaitForAnimalFive());
        }
        if (Stage == 7)
        {
            Core_Merge.UnlockManager.UnlockShopButton();
            finger.Show();
            finger.PositionStatic(shopButton);
            WaitForTutorial = true;
            allowedTag = TutorialTag.ShopOpenButton;
        }
        if (Stage == 8)
        {
            WaitForTutorial = false;
            finger.Hide();
            StartCoroutine(WaitForAnimalSix());
        }
        if (Stage == 9)
        {
            Core_Merge.UnlockManager.UnlockMapButton();
            finger.Show();
            finger.PositionStatic(mapBtn);
            WaitForTutorial = true;
            allowedTag = TutorialTag.MapOpenBtn;
        }
        if (Stage == 10)
        {
            finger.Hide();
            Core_Merge.UnlockManager.UnlockTrophySlots();
            raceFinger.SetActive(true);
            WaitForTutorial = true;
            allowedTag = TutorialTag.GotoRaceBtn;
        }

        if (Stage == 11)
        {
            raceFinger.SetActive(false);
            finger.Hide();
            WaitForTutorial = false;
            StartCoroutine(WaitForReturnToTrack());
        }
        if (Stage == 12)
        {
            finger.Show();
            finger.PositionStatic(mapBtn);
            WaitForTutorial = true;
            allowedTag = TutorialTag.MapOpenBtn;
        }

        if (Stage == 13)
        {
            finger.Hide();
            gymFinger.SetActive(true);
            WaitForTutorial = true;
            allowedTag = TutorialTag.GotoGymButton;

        }

        if (Stage == 14)
        {
            gymFinger.SetActive(false);
            startTrainingFinger.SetActive(true);
            WaitForTutorial = true;
            allowedTag = TutorialTag.StartTrainingButton;
        }

        // Using >= means any stage past the last one lands here.
        if (Stage >= 15)
        {
            Core_Merge.UnlockManager.UnlockSnail();
            finger.Hide();
            startTrainingFinger.SetActive(false);
            WaitForTutorial = false;
            allowedTag = TutorialTag.Any;
        }
    }

    public bool IsAllowedToUse(TutorialTag thisItem)
    {
        // When input is not gated, everything is allowed and the stage does not change.
        if (WaitForTutorial == false)
            return true;

        // A match both permits the action and advances the tutorial before the caller carries the
        // action out.
        if (thisItem == allowedTag)
        {
            AdvanceTutorial();
            return true;
        }
        else if (thisItem == TutorialTag.MainBuyButton && Stage == 4)
        {
            Core_Merge.InfoBarManager.ShowText("NOT ENOUGH MONEY");
            return false;
        }
        else
        {
            Core_Merge.InfoBarManager.ShowText("COMPLETE THE TUTORIAL");
            return false;
        }
    }

    public bool IsAllowedToDrag(Slot from, Slot to)
    {
        if (WaitForTutorial == false)
            return true;

        // Drag2To1 accepts only a drag from slot 1 to slot 0. Drag1ToTrack accepts a drag from
        // slot 0 while the track is highlighted. Any other drag is refused with a prompt.
        if (allowedTag == TutorialTag.Drag2To1 && from != null && to != null)
        {
            if (from.SlotNumber == 1 && to.SlotNumber == 0)
            {
                AdvanceTutorial();
                return true;
            }
            Core_Merge.InfoBarManager.ShowText("COMPLETE THE TUTORIAL");
            return false;
        }
        else if (allowedTag == TutorialTag.Drag1ToTrack && from != null && Core_Merge.SlotDecisions.TrackIsHighlighted)
        {
            if (from.SlotNumber == 0)
            {
                AdvanceTutorial();
                return true;
            }
            Core_Merge.InfoBarManager.ShowText("COMPLETE THE TUTORIAL");
            return false;
        }
        else
        {
            Core_Merge.InfoBarManager.ShowText("COMPLETE THE TUTORIAL");
            return false;
        }
    }

    void AdvanceTutorial()
    {
        Core_Analytics.AnalyticsManager.TutorialStageComplete();
        Stage = Stage + 1;

        // Reaching stage 1 does a full save; later stages save only tutorial progress.
        if (Stage == 1)
            Core_Merge.SaveLoad.SaveGame();
        else
            Core_Merge.SaveLoad.SaveTutorial();

        TutorialState();
    }

    /// <summary>
    /// Polls once per frame until money reaches 10, then advances stage 4 to 5.
    /// </summary>
    IEnumerator WaitForRevenue()
    {
        while (Core_Merge.PlayerCurrency.Money < 10)
        {
            yield return null;
        }
        AdvanceTutorial();
    }

    /// <summary>
    /// Polls each frame until a level-5 item has been created, then advances stage 6 to 7.
    /// </summary>
    IEnumerator WaitForAnimalFive()
    {
        while (Core_Merge.UnlockManager.HighestLevelCreated < 5)
        {
            yield return null;
        }
        AdvanceTutorial();
    }

    /// <summary>
    /// Polls each frame until a level-6 item has been created, then advances stage 8 to 9.
    /// </summary>
    IEnumerator WaitForAnimalSix()
    {
        while (Core_Merge.UnlockManager.HighestLevelCreated < 6)
        {
            yield return null;
        }
        AdvanceTutorial();
    }

    /// <summary>
    /// Advances stage 11 to 12 once the active screen is the track again.
    /// </summary>
    IEnumerator WaitForReturnToTrack()
    {
        while (Core_Map.ScreenManager.activeLocation != Location.Track)
        {
            yield return null;
        }
        AdvanceTutorial();
    }

    public void LoadData(int stage)
    {
        Stage = stage;
        // Stage 10 resumes as 9, and stages 13 or 14 resume as 12, so the pointer goes back to the
        // map button. For example, a game saved at stage 14 reloads at stage 12.
        if (Stage == 10)
        {
            Stage = 9;
        }

        if ((Stage == 13) || (Stage == 14))
        {
            Stage = 12;
        }

        Core_Merge.TutorialManager.LoadTutorial(false);
    }

    /// <summary>
    /// A hint outside the gated stages: the finger slides from the highest-level slot to the track,
    /// or nothing happens when no slot is returned.
    /// </summary>
    public void ShowPrompt()
    {
        Slot maxLevelSlot = Core_Merge.SlotManager.GetHighestLevelSlot();
        if (maxLevelSlot != null)
        {
            finger.Show();
            finger.PositionsDrag(maxLevelSlot.transform, track);
        }
    }

    public void HidePrompt()
    {
        // A pointer shown by a gated stage stays visible.
        if (WaitForTutorial == false)
        {
            finger.Hide();
        }
    }

}
