/*
 * Makes sure the Facebook SDK is initialised and activates the app at startup and again on every
 * resume. LogEvent and LogPurchase pass events and purchases straight to the SDK.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

public class FacebookManager : MonoBehaviour
{
    private void Awake()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            // ActivateApp runs in the Init callback because it needs the SDK to finish
            // initialising.
            FB.Init(delegate
            {
                FB.ActivateApp();
            });
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // Pausing is ignored; the app is activated again only on resume, when pauseStatus is
        // false.
        if (!pauseStatus)
        {
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                FB.Init(delegate
                {
                    FB.ActivateApp();
                });
            }
        }
    }

    public void LogEvent(string eventName, int value)
    {
        // Sends the count with no extra parameters.
        FB.LogAppEvent(
            eventName,
            value,
            null
        );
    }

    public void LogPurchase(float amount, string currency, string productId)
    {
        var parameters = new Dictionary<string, object>();
        // The product id is attached as a parameter, so it is reported with the purchase amount
        // and currency.
        parameters["product_id"] = productId;
        FB.LogPurchase(
            amount,
            currency: currency,
            parameters: parameters
        );
    }
}
