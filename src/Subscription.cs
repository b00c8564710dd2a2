/*
 * Holds the subscription state: whether it is active, whether it was ever bought and whether the
 * store offers its product. Purchases and store revalidation go through BuySubscription, which
 * sets the flags, saves, resets the slots' subscription states, reapplies runner speeds and closes
 * the popup and side menu. Loaded data and expiry feed the same flags, and the purchase and
 * confirmation popups are shown and hidden from here.
 */
using UnityEngine;

public class Subscription : MonoBehaviour {

    [SerializeField] private string subscriptionGoogleId;
    [SerializeField] private GameObject popup;
    [SerializeField] private GameObject confirmationPopup;

    public string SubscriptionId {
        get { return subscriptionGoogleId; }
    }

    public bool IsActive { get; private set; }
    public bool HasEverBeenBought { get; private set; }
    public bool IsValidStoreConnection { get; private set; }

    private void Awake() {
        IsActive = false;
        HasEverBeenBought = false;
    }

    public void SetAsAvailable(UnityEngine.Purchasing.IStoreController controller) {
        // The connection counts as valid only when the store initialised and knows the configured
        // product ID; a failed initialisation passes null and lands here.
        if (controller == null || controller.products.WithID(SubscriptionId) == null) {
            IsValidStoreConnection = false;
            return;
        }

        IsValidStoreConnection = true;
    }

    /// <summary>
    /// The flag separates a fresh purchase, which shows the confirmation popup, from revalidation
    /// at store start-up, which passes false.
    /// </summary>
    public void BuySubscription(bool shouldShowConfirmationPopup) {
        IsActive = true;
        MarkHasEverHad();
        Core_Merge.SaveLoad.SaveSubscription();
        Core_Merge.SlotManager.ClearSubscriptionStates();
        ApplySubscription();
        ClosePopup();
        Core_Merge.SideMenu.CloseMenu();

        if (shouldShowConfirmationPopup) {
            confirmationPopup.SetActive(true);
        }
    }

    public void MarkHasEverHad() {
        HasEverBeenBought = true;
    }

    public void ShowPopup() {
        popup.SetActive(true);
    }

    public void ClosePopup() {
        popup.SetActive(false);
    }

    public void CloseConfirmationPopup() {
        confirmationPopup.SetActive(false);
    }

    public void LoadData(bool isActive, bool hasEverHad) {
        IsActive = isActive;
        HasEverBeenBought = hasEverHad;

        // Only an active loaded state changes runner speeds; an inactive one leaves them as they
        // are.
        if (IsActive == true) {
            ApplySubscription();
        }
    }

    private void ApplySubscription() {
        Core_Track.TrackManager.ChangeRunnerSpeeds();
    }

    /// <summary>
    /// Ending leaves HasEverBeenBought set, so a lapsed subscriber still counts as having had the
    /// subscription.
    /// </summary>
    public void SubscriptionEnded() {
        IsActive = false;
        Core_Track.TrackManager.ChangeRunnerSpeeds();
        Core_Merge.SaveLoad.SaveSubscription();
    }

    public void ReValidateSubscription() {
        BuySubscription(false);
    }
}
