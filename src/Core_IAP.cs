/*
 * Finds the scene's purchase-related components in Awake and holds them in static fields for
 * global access; each stays null if no active instance exists.
 */
using UnityEngine;

public class Core_IAP : MonoBehaviour
{
    public static IAPProducts Products;
    public static Purchaser Purchaser;
    public static IAPShop Shop;
    public static Subscription Subscription;

    void Awake()
    {
        Products = (IAPProducts)FindObjectOfType(typeof(IAPProducts));
        Purchaser = (Purchaser)FindObjectOfType(typeof(Purchaser));
        Shop = (IAPShop)FindObjectOfType(typeof(IAPShop));
        Subscription = (Subscription)FindObjectOfType(typeof(Subscription));
    }
}
