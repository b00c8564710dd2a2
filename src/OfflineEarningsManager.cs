/*
 * Pays out money earned while the game was closed. Update saves a fresh timestamp every 5 seconds
 * of play, so the saved last-seen time stays close to when the player left. On load,
 * AwardOfflineEarnings compares that timestamp with now, computes baseToEarn and opens the popup.
 * One of the two Close methods then pays baseToEarn once or twice and hides the popup and banner.
 */
using System;
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;

public class OfflineEarningsManager : MonoBehaviour
{
    [SerializeField]
    private GameObject offlineEarningsObject;

    [SerializeField]
    private Text doubleEarningsBtnText;

    [SerializeField]
    private Text earningsText;

    private float timeSinceLastSave;

    private BigInteger baseToEarn;


    private void Update()
    {
        timeSinceLastSave += Time.deltaTime;
        
        // Measured in seconds of play. The timer resets only after a save, so saves happen about
        // every 5 seconds.
        if(timeSinceLastSave >= 5)
        {
            Core_Merge.SaveLoad.SaveOfflineEarnings();
            timeSinceLastSave = 0;
        }
    }

    public void AwardOfflineEarnings(string revPerSec, string lastSeen)
    {
        DateTime now = DateTime.Now;
        // lastSeen is the text SaveLoad wrote with DateTime.Now.ToString, and both sides use local
        // time.
        DateTime previous = DateTime.Parse(lastSeen);

        BigInteger rps = BigInteger.Parse(revPerSec);

        TimeSpan diff = now - previous;

        // Nothing is awarded if the rate is zero, if offline earnings are not unlocked, if the
        // popup is already open, or if the player was away under 120 seconds.
        if (revPerSec == "0" || !Core_Merge.UnlockManager.HasOfflineEarnings || offlineEarningsObject.activeSelf || diff.TotalSeconds < 120) { return; }

        offlineEarningsObject.SetActive(true);

        // Past 2 hours the reward is capped at 3600 seconds of revenue. Below that it pays half
        // the seconds away, so 30 minutes pays 900 × rps. The two branches meet at 2 hours, where
        // half the time is 3600 s. Converting the double to BigInteger drops any fraction.
        if(diff.TotalHours > 2)
        {
            baseToEarn = BigInteger.Multiply(rps, new BigInteger(3600));
        }
        else
        {
            var halfOfTime = diff.TotalSeconds;
            halfOfTime /= 2;
            baseToEarn = BigInteger.Multiply(rps, new BigInteger(halfOfTime));
        }

        if (Core_IAP.Subscription.IsActive)
        {
            // Adds a 25% bonus with integer division, so 10 becomes 10 × 125 / 100 = 12.
            baseToEarn = BigInteger.Divide(BigInteger.Multiply(baseToEarn, new BigInteger(125)), new BigInteger(100));
        }

        earningsText.text = NumberConverter.Convert(baseToEarn);

        Core_Ads.AdManager.ShowBanner();
    }

    public void CloseWithoutDouble()
    {
        Core_Merge.PlayerCurrency.AddBigMoney(baseToEarn);
        offlineEarningsObject.SetActive(false);
        Core_Ads.AdManager.HideBanner();
    }

    public void CloseWithDouble()
    {
        Core_Merge.PlayerCurrency.AddBigMoney(BigInteger.Multiply(baseToEarn, new BigInteger(2)));
        offlineEarningsObject.SetActive(false);
        Core_Ads.AdManager.HideBanner();
    }

    public void ChangeButtonText(string buttonText)
    {
        doubleEarningsBtnText.text = buttonText;
    }
}
