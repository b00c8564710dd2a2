/*
 * Keeps the runners currently on the track, one TrackItem per merge slot, and ties them to the
 * economy. Adding or removing a runner updates the count, the capacity label and revenue per
 * second, and saves the track. Each line crossing reported by a TrackItem pays money. It also
 * passes speed, position and visibility changes to every runner. When the track stays empty
 * outside a tutorial, it shows a prompt after ten seconds. TrackCapacity and TrackUpgrades are
 * read through Core_Track, so Core_Track must have found them before these methods run.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Numerics;
using Vector3 = UnityEngine.Vector3;

public class TrackManager : MonoBehaviour
{
    [SerializeField] private GameObject trackItemRoot = null;
    [SerializeField] private GameObject trackItemPrefab = null;
    [SerializeField] private GameObject revenueFloaterPrefab = null;
    [SerializeField] private Vector3 revenueFloaterPosition = Vector3.zero;

    private Canvas canvas;

    public int CharactersOnTrack { get; private set; }

    private float timeToPrompt = 0;

    private bool showingPrompt = false;

    private Dictionary<Slot, TrackItem> trackCharacters = new Dictionary<Slot, TrackItem>();

    private void Start()
    {
        canvas = Core_Merge.UIManager.MainCanvas;
        Core_Track.TrackCapacity.UpdateCapacityText();
    }

    public void AddCharacterToTrack(Slot slot, bool doSave)
    {
        var trackItem = Instantiate(trackItemPrefab).GetComponent<TrackItem>();

        Character character = slot.MergeItem.Character;

        trackItem.Setup(character);
        trackItem.transform.SetParent(trackItemRoot.transform);

        CharactersOnTrack++;

        Core_Track.TrackCapacity.UpdateCapacityText();

        // Keyed by slot: Dictionary.Add throws if this slot is already on the track.
        trackCharacters.Add(slot, trackItem);

        // The multiplier is a percentage where 100 means 1x. For example, 50 per second at
        // multiplier 150 gives 50*150/100 = 75, and integer division drops any remainder.
        BigInteger amount = BigInteger.Multiply(character.RevenuePerSecond, Core_Track.TrackUpgrades.RevenueMultiplier());
        amount = BigInteger.Divide(amount, 100);

        Core_Merge.PlayerCurrency.AddToRevenuePerSecond(amount);

        Core_Audio.SFX.RunnerOnTrack();

        // Saving is optional, so callers can add many runners and skip a save for each one.
        if (doSave)
        {
            Core_Merge.SaveLoad.SaveTrackData();
        }
    }

    /// <summary>
    /// Finds the runner by slot and reverses what AddCharacterToTrack did, using the current
    /// multiplier. A slot not on the track does nothing.
    /// </summary>
    public void RemoveCharacterFromTrack(Slot slot)
    {
        foreach (var cha in trackCharacters)
        {
            if (cha.Key == slot)
            {
                BigInteger amount = BigInteger.Multiply(slot.MergeItem.Character.RevenuePerSecond, Core_Track.TrackUpgrades.RevenueMultiplier());
                amount = BigInteger.Divide(amount, 100);

                Core_Merge.PlayerCurrency.SubtractFromRevenuePerSecond(amount);
                Destroy(cha.Value.gameObject);
                CharactersOnTrack--;

                Core_Track.TrackCapacity.UpdateCapacityText();

                trackCharacters.Remove(slot);

                Core_Merge.SaveLoad.SaveTrackData();
                // Leaving the loop right after Remove stops the enumeration of a dictionary that
                // has just changed, which would otherwise throw.
                break;
            }
        }
    }

    public void ChangeRunnerSpeeds()
    {
        foreach (var cha in trackCharacters)
        {
            cha.Value.ChangeSpeed();
        }
    }

    public void RunnerCrossesLine(Character character)
    {
        BigInteger amount;

        if (Core_Merge.PowerUps.IsMoreIncome)
        {
            amount = BigInteger.Multiply(character.Revenue, Core_Track.TrackUpgrades.RevenueMultiplier() * 500);
        }
        else
        {
            amount = BigInteger.Multiply(character.Revenue, Core_Track.TrackUpgrades.RevenueMultiplier() * 100);
        }
       

        // Lap revenue is scaled by the multiplier percent times 100, or times 500 with the
        // more-income boost, and then divided by 10000. For example, revenue 200 at multiplier 150
        // gives 200*15000/10000 = 300, or 1500 with the boost.
        amount = BigInteger.Divide(amount, 10000);

        // The sound and the floating amount appear only while the track screen is active, but the
        // money is added either way.
        if (Core_Map.ScreenManager.activeLocation == Location.Track)
        {
            Core_Audio.SFX.CrossLine();
            var revenueFloaterObj = Instantiate(revenueFloaterPrefab);

            revenueFloaterObj.transform.SetParent(Core_Merge.UIManager.ForegroundCanvas.transform);
            revenueFloaterObj.transform.localPosition = revenueFloaterPosition;
            revenueFloaterObj.transform.localScale = Vector3.one;
            // Making the floater the first sibling draws it behind the canvas's other children.
            revenueFloaterObj.transform.SetAsFirstSibling();

            revenueFloaterObj.GetComponent<RevenueFloater>().Setup(NumberConverter.Convert(amount));
        }

        Core_Merge.PlayerCurrency.AddMoney(amount);
    }

    /// <summary>
    /// Collects the slot number of each runner on the track, in dictionary order.
    /// </summary>
    public List<int> SlotsOnTrack()
    {
        List<int> slotNos = new List<int>();

        foreach (var slot in trackCharacters)
        {
            slotNos.Add(slot.Key.SlotNumber);
        }

        return slotNos;
    }

    public void RandomiseTrackPositions()
    {
        foreach (var run in trackCharacters)
        {
            run.Value.RandomisePosition();
        }
    }

    private void Update()
    {
        // Time counts only while the track is empty and no tutorial is waiting. Any runner or
        // waiting tutorial resets the timer and hides the prompt every frame.
        if(trackCharacters.Count < 1 && !Core_Merge.TutorialManager.WaitForTutorial)
        {
            timeToPrompt += Time.deltaTime;

            // showingPrompt stops ShowPrompt from being called again every frame once the 10
            // seconds have passed.
            if (timeToPrompt > 10 && !showingPrompt)
            {
                showingPrompt = true;
                Core_Merge.TutorialManager.ShowPrompt();
            }
        }
        else
        {
            Core_Merge.TutorialManager.HidePrompt();
            showingPrompt = false;
            timeToPrompt = 0;
        }
    }

    public void ShowCharacters()
    {
        foreach(var cha in trackCharacters)
        {
            cha.Value.Show();
        }
    }

    public void HideCharacters()
    {
        foreach (var cha in trackCharacters)
        {
            cha.Value.Hide();
        }
    }
}
