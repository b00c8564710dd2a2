/*
 * Runs two timed boosts, double runner speed and more income, each as a remaining-seconds counter
 * with an active flag. Update counts each counter down. When one ends, Update clears the flag,
 * restores its UI, refreshes runner speeds or the revenue text, and saves. While either boost is
 * active, it also saves every 5 seconds. The Activate methods are the purchase entry points and
 * play sound and effects. LoadPowerUps reuses the same Add methods with saved times, without those
 * extras.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PowerUps : MonoBehaviour
{
    [SerializeField]
    private float speedMultiplier = 2.0f;
    public float SpeedMultiplier { get { return speedMultiplier; } }

    private float timeSinceLastSave;

    public float DoubleSpeedTimeRemaining { get; private set; }
    public bool IsDoubleSpeed { get; private set; }

    [SerializeField]
    private GameObject speedButtonBuy;
    [SerializeField]
    private GameObject speedTimeRemaining;
    [SerializeField]
    private Text timerText;
    [SerializeField]
    private GameObject emptySlotObj;
    [SerializeField]
    private GameObject speedActivateObject;

    public float MoreIncomeTimeRemaining { get; private set; }
    public bool IsMoreIncome { get; private set; }

    [SerializeField]
    private GameObject incomeActivateObject;
    [SerializeField]
    private GameObject moreIncomeFXObject;


    void Awake()
    {
        // A value of -1 marks double speed as not running. Update treats any value of zero or more
        // as running.
        DoubleSpeedTimeRemaining = -1;

        emptySlotObj.SetActive(true);

        moreIncomeFXObject.SetActive(false);
    }

    private void Update()
    {
        if (DoubleSpeedTimeRemaining >= 0)
        {
            emptySlotObj.SetActive(false);
            TimeSpan time = TimeSpan.FromSeconds(DoubleSpeedTimeRemaining);
            // Only minutes and seconds are shown, so 300 s reads 05:00 and whole hours are not
            // displayed.
            timerText.text = time.ToString(@"mm\:ss");
            DoubleSpeedTimeRemaining -= Time.deltaTime;
        }
        else if (IsDoubleSpeed)
        {
            speedButtonBuy.SetActive(true);
            speedTimeRemaining.SetActive(false);
            emptySlotObj.SetActive(true);
            IsDoubleSpeed = false;
            Core_Track.TrackManager.ChangeRunnerSpeeds();
            Core_Merge.PlayerCurrency.UpdateRevPerSecText();
            Core_Merge.SaveLoad.SavePowerUps();
        }

        if (MoreIncomeTimeRemaining > 0)
        {
            // The income effect is visible only while the Track screen is active.
            moreIncomeFXObject.SetActive(Core_Map.ScreenManager.activeLocation == Location.Track);
            MoreIncomeTimeRemaining -= Time.deltaTime;
        }
        else if (IsMoreIncome)
        {
            IsMoreIncome = false;
            moreIncomeFXObject.SetActive(false);
            Core_Merge.PlayerCurrency.UpdateRevPerSecText();
            Core_Merge.SaveLoad.SavePowerUps();
        }

        if (IsDoubleSpeed || IsMoreIncome)
        {
            timeSinceLastSave += Time.deltaTime;
            if (timeSinceLastSave >= 5) { timeSinceLastSave = 0; Core_Merge.SaveLoad.SavePowerUps(); }
        }
    }

    public void ActivateMoreIncome()
    {
        // The income factor itself is applied in UpdateRevPerSecText as a fixed ×5. This call
        // grants 120 seconds.
        AddMoreIncome(5, 120, true);
    }

    private void AddMoreIncome(float multiplier, float time, bool isJustBought)
    {
        // Time adds to whatever remains, so two purchases back to back give 240 s.
        MoreIncomeTimeRemaining += time;
        IsMoreIncome = true;
        Core_Merge.PlayerCurrency.UpdateRevPerSecText();
        if (isJustBought)
        {
            Core_Audio.SFX.SpeedUp();
            incomeActivateObject.SetActive(true);
            Core_Merge.SaveLoad.SavePowerUps();
        }
    }

    public void ActivateDoubleSpeed()
    {
        AddDoubleSpeed(300, true);
    }

    private void AddDoubleSpeed(float time, bool isJustBought)
    {
        speedButtonBuy.SetActive(false);
        speedTimeRemaining.SetActive(true);
        // Max with 0 stops the -1 "inactive" marker from eating a second. From inactive, 300 gives
        // 300; while active, it stacks on the remaining time.
        DoubleSpeedTimeRemaining = Mathf.Max(DoubleSpeedTimeRemaining, 0) + time;
        IsDoubleSpeed = true;
        Core_Track.TrackManager.ChangeRunnerSpeeds();
        Core_Merge.PlayerCurrency.UpdateRevPerSecText();
        if (isJustBought)
        {
            Core_Audio.SFX.SpeedUp();
            speedActivateObject.SetActive(true);
            Core_Merge.SaveLoad.SavePowerUps();
        }
    }

    /// <summary>
    /// Both Add methods set their active flag even for expired saved times. A saved -1 keeps the
    /// speed timer at -1, so the next Update sees an ended boost, clears the flag and shows the buy
    /// button again. The same happens for an income time of zero or less.
    /// </summary>
    public void LoadPowerUps(float speedTimeLeft, float incomeTimeLeft)
    {
        AddDoubleSpeed(speedTimeLeft, false);
        AddMoreIncome(5, incomeTimeLeft, false);
    }
}
