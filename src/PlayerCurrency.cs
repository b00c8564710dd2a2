/*
 * Holds the player's money and revenue per second as BigInteger, plus gems as an int. Every change
 * to a stored value is written through SaveLoad, and money changes also refresh shop prices. The
 * on-screen values DisplayMoney and DisplayGems trail the real ones. A change sets a countdown to
 * 1, and Update closes part of the gap each frame until the countdown runs out, then snaps the
 * display to the real value. Awake parses the serialized startMoney. LoadData can overwrite Money
 * and Gems before Start copies them into the display values, so loaded values appear at once
 * without easing. UpdateRevPerSecText shows the rate scaled by any active power-ups, while
 * RevPerSecond itself stays unscaled.
 */
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;

public class PlayerCurrency : MonoBehaviour
{
    [SerializeField]
    private string startMoney;

    [SerializeField]
    private Text bankText;

    [SerializeField]
    private Text shopMoneyText;

    [SerializeField]
    private Text gemText;

    [SerializeField]
    private GameObject gemAwardFX;

    [SerializeField]
    private GameObject coinAwardFX;

    [SerializeField]
    private Text revenuePerSecondText;

    private float saveTime;

    private Coroutine moneyRoutine;
    private Coroutine gemRoutine;

    /// <summary>
    /// These are set to 1 on each change and drop by updateSpeed per second. While above zero, the
    /// matching display value eases toward the real one.
    /// </summary>
    private float moneyUpdateTime;
    private float gemUpdateTime;

    private float timePerMoneySave = 5;

    [SerializeField]
    private float updateSpeed = 10;


    // Properties
    public BigInteger Money              { get; private set; }
    public BigInteger RevPerSecond       { get; private set; }
    public BigInteger DisplayMoney       { get; private set; }
    public int        Gems               { get; private set; }
    public int        DisplayGems        { get; private set; }
    public bool       IsGemUpdateAllowed { get; private set; }


    /// <summary>
    /// While this is false, the gem countdown is not decremented, so the gem display freezes at its
    /// old value until updates are allowed again.
    /// </summary>
    public void AllowGemUpdate(bool isAllowed)
    {
        IsGemUpdateAllowed = isAllowed;
        if (isAllowed) { gemAwardFX.SetActive(true); }
    }



    void Awake()
    {
        IsGemUpdateAllowed = true;
        RevPerSecond = new BigInteger(0);
        Money = BigInteger.Parse(startMoney);
        Gems = 0;
    }

    void Start()
    {
        DisplayMoney = Money;
        DisplayGems = Gems;

        UpdateRevPerSecText();
        UpdateAllMoneyTextFields();
    }

    public void AddBigMoney(BigInteger amount)
    {
        // Switching the effect off and back on restarts it, even if it was already playing.
        coinAwardFX.SetActive(false); coinAwardFX.SetActive(true);
        AddMoney(amount);
    }

    public void AddMoney(BigInteger amount)
    {
        Money = BigInteger.Add(Money, amount);
        // Prices refresh after every money change. SubtractMoney also refreshes lock states.
        Core_Merge.ShopManager.UpdatePrices();
        moneyUpdateTime = 1;
        Core_Merge.SaveLoad.SaveCurrency();
    }

    public void SubtractMoney(BigInteger amount)
    {
        Money = BigInteger.Subtract(Money, amount);
        Core_Merge.ShopManager.UpdatePrices();
        Core_Merge.ShopManager.UpdateLockStates();
        moneyUpdateTime = 1;
        Core_Merge.SaveLoad.SaveCurrency();
    }

    public void AddGems(int amount)
    {
        Gems += amount;
        gemUpdateTime = 1;
        Core_Merge.SaveLoad.SaveCurrency();

        if (IsGemUpdateAllowed)
        {
            gemAwardFX.SetActive(true);
        }
    }

    public void SubtractGems(int amount)
    {
        Gems -= amount;
        gemUpdateTime = 1;
        Core_Merge.SaveLoad.SaveCurrency();
    }

    public void AddToRevenuePerSecond(BigInteger amount)
    {
        RevPerSecond = BigInteger.Add(RevPerSecond, amount);
        UpdateRevPerSecText();
        Core_Merge.SaveLoad.SaveOfflineEarnings();
    }

    public void SubtractFromRevenuePerSecond(BigInteger amount)
    {
        RevPerSecond = BigInteger.Subtract(RevPerSecond, amount);
        // The rate is clamped so it never goes below zero.
        if (RevPerSecond < 0) { RevPerSecond = new BigInteger(0); }
        UpdateRevPerSecText();
        Core_Merge.SaveLoad.SaveOfflineEarnings();
    }

    public void UpgradeTrackRPSChange()
    {
        // Multiplying before dividing keeps precision with integers. For example, 5 rps going from
        // ×2 to ×3 gives 5 × 3 / 2 = 7, whereas dividing first would give 6.
        RevPerSecond = BigInteger.Multiply(RevPerSecond, Core_Track.TrackUpgrades.RevenueMultiplier());
        RevPerSecond = BigInteger.Divide(RevPerSecond, Core_Track.TrackUpgrades.PreviousRevenueMultiplier());
        UpdateRevPerSecText();
        Core_Merge.SaveLoad.SaveOfflineEarnings();
    }

    private void Update()
    {
        if (moneyUpdateTime > 0)
        {
            // Each frame adds the fraction (1 − countdown) of the remaining gap. With updateSpeed
            // 10 and deltaTime 0.02, the countdown goes from 1 to 0.8, so 20% of the gap is added.
            // After about 0.1 s the countdown reaches zero and the else branch snaps the display
            // to Money.
            moneyUpdateTime -= Time.deltaTime * updateSpeed;

            BigInteger diff = BigInteger.Subtract(Money, DisplayMoney);
            float multi = 1 - moneyUpdateTime;

            // BigInteger cannot be multiplied by a float, so the fraction is scaled to a whole
            // percent. Converting it to BigInteger drops any fraction below 1%.
            multi *= 100;
            diff = BigInteger.Multiply(diff, new BigInteger(multi));
            diff = BigInteger.Divide(diff, new BigInteger(100));

            DisplayMoney = BigInteger.Add(diff, DisplayMoney);
        }
        else { DisplayMoney = Money; }

        if (gemUpdateTime > 0)
        {
            if (IsGemUpdateAllowed)
            {
                gemUpdateTime -= Time.deltaTime * updateSpeed;
                float diff = Gems - DisplayGems;
                diff *= 1 - gemUpdateTime;

                // Rounding lets the display move in whole gems. The snap in the else branch
                // removes any remaining difference.
                DisplayGems += Mathf.RoundToInt(diff);
            }
        }
        else { DisplayGems = Gems; }

        UpdateAllMoneyTextFields();
    }

    public void UpdateRevPerSecText()
    {
        // With both boosts active and a SpeedMultiplier of 2, the shown rate is 2 × 5 = 10 times
        // RevPerSecond. Converting the multiplier to BigInteger drops any fraction.
        float multiplier = 1;

        if (Core_Merge.PowerUps.IsDoubleSpeed)
        {
            multiplier = Core_Merge.PowerUps.SpeedMultiplier;
        }
        if (Core_Merge.PowerUps.IsMoreIncome)
        {
            multiplier *= 5;
        }

        BigInteger revenue = RevPerSecond;
        revenue = BigInteger.Multiply(revenue, new BigInteger(multiplier));

        revenuePerSecondText.text = NumberConverter.Convert(revenue) + " PER SECOND";
    }

    public string CurrencyAsString()
    {
        return Money.ToString();
    }

    public string RevPerSecondAsString()
    {
        return RevPerSecond.ToString();
    }

    /// <summary>
    /// This sets only the stored values. It does not save, touch the display values or refresh the
    /// shop.
    /// </summary>
    public void LoadData(string moneyString, int gems)
    {
        Money = BigInteger.Parse(moneyString);
        Gems = gems;
    }

    private void UpdateAllMoneyTextFields()
    {
        string displayMoney = NumberConverter.Convert(DisplayMoney);
        bankText.text = displayMoney;
        shopMoneyText.text = displayMoney;
        gemText.text = DisplayGems.ToString();
    }
}
