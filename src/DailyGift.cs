/*
 * Tracks when the daily gem gift was last collected, reports whether a day has passed and how long
 * remains, and on collection grants gems, stamps the time, saves, reschedules the notification and
 * closes the menu and popup.
 */
using System;
using UnityEngine;

public class DailyGift : MonoBehaviour {

    [SerializeField] private GameObject giftPopup;
    [SerializeField] private GameObject subcriptionAward;

    public DateTime LastCollected { get; private set; }

    private void Awake() {
        // MinValue makes the gift collectable at once when no time has been loaded, since a day
        // after it is long past.
        LastCollected = DateTime.MinValue;
    }

    public void LoadData(DateTime lastCollectionTime) {
        LastCollected = lastCollectionTime;
    }

    public bool IsReadyToCollect() {
        return LastCollected.AddDays(1) < DateTime.Now;
    }

    public string TimeToNextCollectionString() {
        TimeSpan delta = LastCollected.AddDays(1) - DateTime.Now;

        // The custom format shows only the hours component and no sign: collected at 10:00 and
        // checked at 13:30 the next day's 10:00 is 20:30 away, giving 20:30:00, and a span that is
        // already negative prints without a minus.
        return delta.ToString("hh\\:mm\\:ss");
    }

    public void CollectGift() {
        // An active subscription triples the gift, 150 gems instead of 50.
        if (Core_IAP.Subscription.IsActive == true) {
            Core_Merge.PlayerCurrency.AddGems(150);
        }
        else {
            Core_Merge.PlayerCurrency.AddGems(50);
        }

        LastCollected = DateTime.Now;

        Core_Merge.SaveLoad.SaveSubscription();
        Core_Merge.Notifications.ScheduleDailyGift();
        Core_Merge.SideMenu.CloseMenu();
        Core_Merge.DailyGift.Hide();
    }

    public void Show() {
        subcriptionAward.SetActive(Core_IAP.Subscription.IsActive);
        giftPopup.SetActive(true);
    }

    public void Hide() {
        giftPopup.SetActive(false);
    }
}
