// Stand-in for the publisher's Spitfire SDK (SpitfireApi): the scene component that hands out
// Davinci event logging and commerce. The publisher's commerce server is not here: no products
// are ever received and no purchase is ever verified.
using System;
using System.Collections.Generic;
using DavinciConnector;
using UnityEngine;

namespace SpitfireApi
{
    public class Spitfire : MonoBehaviour
    {
        public DavinciEvents DavinciEvents { get; } = new DavinciEvents();
        public CommerceMethods Commerce { get; } = new CommerceMethods();
    }

    public static class SpitfireConfig
    {
        public enum CurrencyId { IAP }
    }

    public class CommerceMethods
    {
        // Raised when the commerce server sends its product list; with no server here, never.
#pragma warning disable CS0067
        public event Action<CommerceDetails> OnProductsReceived;
#pragma warning restore CS0067

        /// <summary>
        /// Asks the commerce server to verify a purchase. There is no server here, so the returned
        /// promise never resolves and its Then callback is never called.
        /// </summary>
        public CommercePromise VerifyPurchase(CommerceProduct product, string receipt, string transactionId,
            int price, string currency, int level, SpitfireConfig.CurrencyId currencyId)
        {
            Debug.Log("Davinci: VerifyPurchase " + product.foreignId + " transaction " + transactionId + ", "
                      + price + " " + currency + ", level " + level + ", " + currencyId + " (no commerce server: never verified)");
            return new CommercePromise();
        }
    }

    /// <summary>A pending answer from the commerce server; here it never resolves.</summary>
    public class CommercePromise
    {
        private readonly List<Action<CommerceProduct>> callbacks = new List<Action<CommerceProduct>>();

        public CommercePromise Then(Action<CommerceProduct> onVerified)
        {
            callbacks.Add(onVerified);
            return this;
        }
    }
}
