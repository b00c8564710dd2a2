using UnityEngine;
using UnityEngine.EventSystems;

using Core_Analytics;
using Core_Merge;
using Core_IAP;

public class Btn_BuySubscription : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        // Without a store connection no purchase or analytics event is attempted.
        if (!Subscription.IsValidStoreConnection)
        {
            InfoBarManager.ShowText("UNABLE TO CONTACT STORE");
        }
        else
        {
            AnalyticsManager.TappedSubscriptionPurchase();
            Purchaser.BuyProductID(Subscription.SubscriptionId);
        }
    }
}
