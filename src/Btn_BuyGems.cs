/*
 * Starts an in-app gem purchase: on click, when the tutorial allows any input, it maps the
 * serialized IAPType to a product id from Core_IAP.Products, records the tap with analytics and
 * asks the purchaser to buy that id.
 */
using UnityEngine;
using UnityEngine.EventSystems;



public class Btn_BuyGems : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private IAPType iapType;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (Core_Merge.TutorialManager.IsAllowedToUse(TutorialTag.Any))
        {
            string productId = string.Empty;
            int gems = 0;

            // Each case pairs a product id with its gem value from Core_IAP.Products; the purchase
            // call itself takes only the id.
            switch (iapType)
            {
                case IAPType.Gems_00:
                    productId = Core_IAP.Products.IdGems00;
                    gems = Core_IAP.Products.ValueGems00;
                    break;

                case IAPType.Gems_01:
                    productId = Core_IAP.Products.IdGems01;
                    gems = Core_IAP.Products.ValueGems01;
                    break;

                case IAPType.Gems_02:
                    productId = Core_IAP.Products.IdGems02;
                    gems = Core_IAP.Products.ValueGems02;
                    break;

                case IAPType.Gems_03:
                    productId = Core_IAP.Products.IdGems03;
                    gems = Core_IAP.Products.ValueGems03;
                    break;
            }

            Core_Analytics.AnalyticsManager.TappedGemPurchase(productId);

            Core_IAP.Purchaser.BuyProductID(productId);
        }
    }
}
