/*
 * Fills the gem shop's four packs. Each pack pairs an inspector gem amount and store product id
 * with a price text and an amount text. SetupButtons shows each pack's localized price by its id,
 * or "UNAVAILABLE" for all four when the controller is null, and then always writes the gem
 * amounts. The ids and amounts are read-only properties for code that handles purchases.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class IAPProducts : MonoBehaviour
{
    [SerializeField] private int _valueGems00;
    [SerializeField] private int _valueGems01;
    [SerializeField] private int _valueGems02;
    [SerializeField] private int _valueGems03;

    [SerializeField] private Text priceTextGems00 = null;
    [SerializeField] private Text priceTextGems01 = null;
    [SerializeField] private Text priceTextGems02 = null;
    [SerializeField] private Text priceTextGems03 = null;

    [SerializeField] private Text valueTextGems00 = null;
    [SerializeField] private Text valueTextGems01 = null;
    [SerializeField] private Text valueTextGems02 = null;
    [SerializeField] private Text valueTextGems03 = null;

    [SerializeField] private string _idGems00 = "TODO";
    [SerializeField] private string _idGems01 = "TODO";
    [SerializeField] private string _idGems02 = "TODO";
    [SerializeField] private string _idGems03 = "TODO";

    public int ValueGems00 { get => _valueGems00; }
    public int ValueGems01 { get => _valueGems01; }
    public int ValueGems02 { get => _valueGems02; }
    public int ValueGems03 { get => _valueGems03; }

    public string IdGems00 { get => _idGems00; }
    public string IdGems01 { get => _idGems01; }
    public string IdGems02 { get => _idGems02; }
    public string IdGems03 { get => _idGems03; }

    public void SetupButtons(IStoreController controller)
    {
        // With a null controller no store prices can be read, so every price shows the placeholder
        // while the gem amounts still appear.
        if (controller == null)
        {
            priceTextGems00.text = "UNAVAILABLE";
            priceTextGems01.text = "UNAVAILABLE";
            priceTextGems02.text = "UNAVAILABLE";
            priceTextGems03.text = "UNAVAILABLE";
        }
        else
        {
            // Prices come from store metadata that is already formatted with the currency for the
            // player's locale.
            priceTextGems00.text = controller.products.WithID(IdGems00).metadata.localizedPriceString;
            priceTextGems01.text = controller.products.WithID(IdGems01).metadata.localizedPriceString;
            priceTextGems02.text = controller.products.WithID(IdGems02).metadata.localizedPriceString;
            priceTextGems03.text = controller.products.WithID(IdGems03).metadata.localizedPriceString;
        }

        valueTextGems00.text = ValueGems00.ToString();
        valueTextGems01.text = ValueGems01.ToString();
        valueTextGems02.text = ValueGems02.ToString();
        valueTextGems03.text = ValueGems03.ToString();
    }
}
