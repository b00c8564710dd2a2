/*
 * Buy button for a boost: it shows the gem price, dims itself when gems fall short, and on click
 * trades gems for a coin amount set earlier by UpdatePrice. Setup must come first, since both
 * later methods read the stored boost.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Btn_BuyBoost : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private Text priceText;
    [SerializeField] private Image buttonImage;

    private Boost boost;

    private System.Numerics.BigInteger coinsToAward;

    public void Setup(Boost associatedBoost)
    {
        boost = associatedBoost;
    }

    public void UpdatePrice(System.Numerics.BigInteger value)
    {
        priceText.text = boost.Price.ToString();
        // The coin reward is cached here and is what a later click pays out, so it keeps its last
        // value until UpdatePrice runs again.
        coinsToAward = value;

        if (boost.Price > Core_Merge.PlayerCurrency.Gems)
        {
            buttonImage.color = new Color(buttonImage.color.r, buttonImage.color.g, buttonImage.color.b, 0.5f);
        }
        else
        {
            buttonImage.color = new Color(buttonImage.color.r, buttonImage.color.g, buttonImage.color.b, 1.0f);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (Core_Merge.TutorialManager.IsAllowedToUse(TutorialTag.Any))
        {
            if (Core_Merge.PlayerCurrency.Gems >= boost.Price)
            {
                Core_Merge.PlayerCurrency.SubtractGems(boost.Price);
                Core_Merge.PlayerCurrency.AddBigMoney(coinsToAward);
                Core_Merge.ShopManager.Close();
            }
            else
            {
                Core_Merge.InfoBarManager.ShowText("NOT ENOUGH GEMS");
            }
        }
    }
}
