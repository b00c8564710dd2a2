using UnityEngine;
using UnityEngine.EventSystems;

using Core_Analytics;
using Core_IAP;

using Core_Merge;

public class Btn_BuyGems : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private IAPType iapType;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (TutorialManager.IsAllowedToUse(TutorialTag.Any))
        {
            // An unmatched iapType leaves productId empty, and that empty id is still sent to
            // analytics and the purchaser.
            string productId = string.Empty;
            int gems = 0;

            switch (iapType)
            {
                case IAPType.Gems_00:
                    productId = Products.IdGems00;
                    gems = Products.ValueGems00;
                    break;

                case IAPType.Gems_01:
                    productId = Products.IdGems01;
                    gems = Products.ValueGems01;
                    break;

                case IAPType.Gems_02:
                    productId = Products.IdGems02;
                    gems = Products.ValueGems02;
                    break;

                case IAPType.Gems_03:
                    productId = Products.IdGems03;
                    gems = Products.ValueGems03;
                    break;
            }

            // The tap is logged before the store flow starts, whether or not the purchase
            // completes.
            AnalyticsManager.TappedGemPurchase(productId);

            // Gems are not granted here; the purchase result is handled by Purchaser.
            Purchaser.BuyProductID(productId);
        }
    }
}
