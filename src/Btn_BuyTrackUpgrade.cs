/*
 * Buy button for a track upgrade priced in gems: Setup stores the upgrade and shows its price,
 * dimming the button to half alpha when the player has fewer gems. A click, allowed in any
 * tutorial state, unlocks the upgrade through Core_Track.TrackUpgrades only when gems cover the
 * price.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Numerics;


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
        BigInteger cost = trackUpgrade.Price;

        priceText.text = NumberConverter.Convert(cost);

        if (cost > Core_Merge.PlayerCurrency.Gems)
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
            if (Core_Merge.PlayerCurrency.Gems >= trackUpgrade.Price)
            {
                // No gems are subtracted here; the upgrade and the true flag are handed to
                // UnlockUpgrade.
                Core_Track.TrackUpgrades.UnlockUpgrade(trackUpgrade, true);
            }
            else
            {
                Core_Merge.InfoBarManager.ShowText("NOT ENOUGH GEMS");
            }
        }
    }
}
