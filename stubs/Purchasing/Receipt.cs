// Stand-in for the Unity IAP store SDK (UnityEngine.Purchasing): the receipt this stand-in store
// writes for a paid purchase, and UnifiedReceipt, SubscriptionManager and SubscriptionInfo that
// read it. Receipt: {"Store", "TransactionID", "Payload"}; Payload: {"json", "signature"}, where
// json holds the product id, purchase date and, for a subscription, the expiry date a month
// later. The stand-in store does not sign: signature is empty.
using System;
using Newtonsoft.Json;

namespace UnityEngine.Purchasing
{
    public class UnifiedReceipt
    {
        public string Store;
        public string TransactionID;
        public string Payload;
    }

    internal class StorePayload
    {
        public string json;
        public string signature;
    }

    internal class StorePurchaseData
    {
        public string productId;
        public DateTime purchaseDate;
        public DateTime? expiryDate;
        public bool autoRenewing;
    }

    internal static class StoreReceipt
    {
        public const string StoreName = "StandInStore";

        public static string Write(ProductDefinition product, string transactionId, DateTime purchaseDateUtc)
        {
            bool subscription = product.type == ProductType.Subscription;
            var data = new StorePurchaseData
            {
                productId = product.id,
                purchaseDate = purchaseDateUtc,
                expiryDate = subscription ? purchaseDateUtc.AddMonths(1) : (DateTime?)null,
                autoRenewing = subscription,
            };
            var payload = new StorePayload { json = JsonConvert.SerializeObject(data), signature = "" };
            return JsonConvert.SerializeObject(new UnifiedReceipt
            {
                Store = StoreName,
                TransactionID = transactionId,
                Payload = JsonConvert.SerializeObject(payload),
            });
        }

        public static StorePurchaseData Read(string receipt)
        {
            var unified = JsonConvert.DeserializeObject<UnifiedReceipt>(receipt);
            var payload = JsonConvert.DeserializeObject<StorePayload>(unified.Payload);
            return JsonConvert.DeserializeObject<StorePurchaseData>(payload.json);
        }
    }

    public enum Result { True, False, Unsupported }

    public class SubscriptionManager
    {
        private readonly Product product;
        private readonly string introJson;

        public SubscriptionManager(Product p, string introJson) { product = p; this.introJson = introJson; }

        /// <summary>
        /// Failures throw InvalidOperationException here, where Unity IAP throws its own exception
        /// types, such as for a null receipt or a product that is not a subscription.
        /// </summary>
        public SubscriptionInfo getSubscriptionInfo()
        {
            if (product.definition.type != ProductType.Subscription)
                throw new InvalidOperationException(product.definition.id + " is not a subscription");
            if (string.IsNullOrEmpty(product.receipt))
                throw new InvalidOperationException(product.definition.id + " has no receipt");
            var data = StoreReceipt.Read(product.receipt);
            if (data.expiryDate == null)
                throw new InvalidOperationException(product.definition.id + ": receipt has no expiry date");
            return new SubscriptionInfo(data.purchaseDate, data.expiryDate.Value, data.autoRenewing, introJson != null);
        }
    }

    public class SubscriptionInfo
    {
        private readonly DateTime purchaseDate;
        private readonly DateTime expireDate;
        private readonly bool autoRenewing;
        private readonly bool hasIntroductoryOffer;

        internal SubscriptionInfo(DateTime purchaseDate, DateTime expireDate, bool autoRenewing, bool hasIntroductoryOffer)
        {
            this.purchaseDate = purchaseDate;
            this.expireDate = expireDate;
            this.autoRenewing = autoRenewing;
            this.hasIntroductoryOffer = hasIntroductoryOffer;
        }

        public DateTime getExpireDate() => expireDate;
        public Result isExpired() => DateTime.UtcNow >= expireDate ? Result.True : Result.False;
        public Result isSubscribed() => isExpired() == Result.True ? Result.False : Result.True;
        public Result isCancelled() => autoRenewing ? Result.False : Result.True;
        // This store sells no free trials; a trial could only come with an introductory offer.
        public Result isFreeTrial() => hasIntroductoryOffer ? Result.Unsupported : Result.False;

        public TimeSpan getRemainingTime()
        {
            var left = expireDate - DateTime.UtcNow;
            return left > TimeSpan.Zero ? left : TimeSpan.Zero;
        }
    }
}
