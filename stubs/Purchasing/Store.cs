// Stand-in for the Unity IAP store SDK (UnityEngine.Purchasing): an app store with the products
// the builder names. A purchase is answered unpaid (OnPurchaseFailed, PaymentDeclined) unless a
// test has called UnityPurchasing.PayNextPurchaseForTest(); then the product gets a receipt and
// ProcessPurchase is called.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() => instance;
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        private ConfigurationBuilder() { }
        /// <summary>
        /// The module argument is ignored here; Unity IAP configures the builder from it.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            // One product per id: naming an id again replaces its type.
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        private static bool payNextPurchase;

        /// <summary>
        /// TEST-ONLY: the next purchase is paid, then purchases are unpaid again. Only tests may
        /// call this; no start, setting, save or console command calls it.
        /// </summary>
        public static void PayNextPurchaseForTest() => payNextPurchase = true;

        internal static bool TakePayment()
        {
            bool paid = payNextPurchase;
            payNextPurchase = false;
            return paid;
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                Debug.Log("Store: initialize failed, no products");
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            var products = builder.products.ConvertAll(d => new Product(d)).ToArray();
            Debug.Log("Store: initialized with " + products.Length + " products");
            // The listener is answered before Initialize returns, unlike Unity IAP, which answers
            // only once the store replies.
            listener.OnInitialized(new StoreController(listener, new ProductCollection(products)), new ExtensionProvider());
        }
    }

    internal class StoreController : IStoreController
    {
        private readonly IStoreListener listener;
        public StoreController(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }
        public ProductCollection products { get; }

        public void InitiatePurchase(Product product)
        {
            if (product == null || products.WithID(product.definition.id) != product)
            {
                Debug.Log("Store: purchase failed, product unavailable: " + product?.definition.id);
                listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            if (!UnityPurchasing.TakePayment())
            {
                Debug.Log("Store: purchase of " + product.definition.id + " not paid (PaymentDeclined)");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            string transactionId = Guid.NewGuid().ToString("N");
            product.transactionID = transactionId;
            product.receipt = StoreReceipt.Write(product.definition, transactionId, DateTime.UtcNow);
            Debug.Log("Store: purchase of " + product.definition.id + " paid, transaction " + transactionId);
            // The returned PurchaseProcessingResult is ignored, so Pending has no effect here;
            // Unity IAP holds a pending purchase until it is confirmed.
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
    }

    internal class ExtensionProvider : IExtensionProvider
    {
        private readonly IStoreExtension[] extensions = { new AppleExtensions() };
        public T GetExtension<T>() where T : IStoreExtension
        {
            foreach (var e in extensions) if (e is T t) return t;
            return default;
        }
    }

    internal class AppleExtensions : IAppleExtensions
    {
        public Dictionary<string, string> GetIntroductoryPriceDictionary() => new Dictionary<string, string>();
    }
}
