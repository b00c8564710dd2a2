/*
 * On click, starts the subscription purchase and records the tap with analytics, or shows a
 * message when no valid store connection exists.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class Btn_BuySubscription : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        if (!Core_IAP.Subscription.IsValidStoreConnection)
        {
            Core_Merge.InfoBarManager.ShowText("UNABLE TO CONTACT STORE");
        }
        else
        {
            Core_Analytics.AnalyticsManager.TappedSubscriptionPurchase();
            Core_IAP.Purchaser.BuyProductID(Core_IAP.Subscription.SubscriptionId);
        }
    }
}
