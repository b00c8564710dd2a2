using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Numerics;

using Core_Merge;
using Core_Track;

public class Btn_BuyTrackUpgrade : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private Text priceText;
    [SerializeField] private Image buttonImage;

    private TrackUpgrade trackUpgrade;

    public void Setup(TrackUpgrade upgrade)
    {
        trackUpgrade = upgrade;

        UpdatePriceText();
    }

    public void UpdatePriceText()
    {
        // Price is in gems and is compared against the gem balance, not money.
        BigInteger cost = (BigInteger)trackUpgrade.Price;

        priceText.text = NumberConverter.Convert(cost);

        if (cost > PlayerCurrency.Gems)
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
        if (TutorialManager.IsAllowedToUse(TutorialTag.Any))
        {
            // The true flag is passed to UnlockUpgrade with the upgrade; gems are not deducted in
            // this class.
            if (PlayerCurrency.Gems >= trackUpgrade.Price)
            {
                TrackUpgrades.UnlockUpgrade(trackUpgrade, true);
            }
            else
            {
                InfoBarManager.ShowText("NOT ENOUGH GEMS");
            }
        }
    }
}
