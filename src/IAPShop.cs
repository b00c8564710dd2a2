/*
 * Opens and closes the in-app purchase shop by toggling its panel GameObject.
 */
using UnityEngine;

public class IAPShop : MonoBehaviour
{
    [SerializeField] private GameObject iapShopObject = null;

    public void OpenShop()
    {
        iapShopObject.SetActive(true);
    }

    public void CloseShop()
    {
        iapShopObject.SetActive(false);
    }
}
