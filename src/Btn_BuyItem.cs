/*
 * Buy button for a character in the shop: Setup stores the character, shows its merge sprite if a
 * main image is assigned, and refreshes the price. The price comes from Core_Merge.ShopValues by
 * the character's level and is shown at half alpha when coins fall short. A click, gated by the
 * button's tutorial tag, buys only when a slot is empty and the cost is affordable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Numerics;


public class Btn_BuyItem : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private Text priceText;
    [SerializeField] private Image mainBuyButtonImage;
    [SerializeField] private Image buttonImage; // used to grey out button when can't afford item
    [SerializeField] private TutorialTag tutorialTag;

    private Character character; // this is the character that this buy button is buying

    public void Setup(Character thisCharacter)
    {
        character = thisCharacter;

        // mainBuyButtonImage is optional, so the sprite is set only when that reference is
        // assigned.
        if ((mainBuyButtonImage != null)) 
        {
            mainBuyButtonImage.sprite = character.MergeSprite;
        }

        UpdatePriceText();
    }

    public void UpdatePriceText()
    {
        BigInteger cost = Core_Merge.ShopValues.CostOfLevel(character.Level);

        priceText.text = NumberConverter.Convert(cost);

        if (cost > Core_Merge.PlayerCurrency.Money)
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
        if (Core_Merge.TutorialManager.IsAllowedToUse(tutorialTag))
        {
            // Slot space is checked before cost, so with no free slot the player sees NO EMPTY
            // SLOTS even if they also lack money.
            if (Core_Merge.SlotManager.IsEmptySlot())
            {
                if (Core_Merge.ShopValues.CostOfLevel(character.Level) <= Core_Merge.PlayerCurrency.Money)
                {
                    Core_Merge.ShopValues.BuyCharacter(character.Level);
                }
                else
                {
                    Core_Merge.InfoBarManager.ShowText("NOT ENOUGH MONEY");
                }
            }
            else
            {
                Core_Merge.InfoBarManager.ShowText("NO EMPTY SLOTS");
            }
        }
    }
}
