/*
 * Fills one shop row from a Boost asset and hands the same asset to its buy button; Setup must run
 * before UpdatePriceAndRevenue, which reads Boost.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoostItem : MonoBehaviour
{
    [SerializeField] private Text nameText;
    [SerializeField] private Text descriptionText;
    [SerializeField] private Image iconImage;

    [SerializeField] private Text revenueText;
    [SerializeField] private Btn_BuyBoost buyButton;

    public Boost Boost { get; private set; }

    public void Setup(Boost associatedBoost)
    {
        Boost = associatedBoost;

        nameText.text = Boost.BoostName;
        descriptionText.text = Boost.Description;
        iconImage.sprite = Boost.IconSprite;

        buyButton.Setup(Boost);
    }
    public void UpdatePriceAndRevenue(System.Numerics.BigInteger revPerMinute)
    {
        // Coins shown and awarded are the per-minute revenue times the boost's minutes, e.g. 250
        // per minute for 30 minutes gives 7500.
        System.Numerics.BigInteger rev = System.Numerics.BigInteger.Multiply(revPerMinute, Boost.MinutesOfBoost);
        revenueText.text = NumberConverter.Convert(rev);
        buyButton.UpdatePrice(rev);
    }
}
