/*
 * Connects the game to Unity IAP: it registers four consumable gem packs and one subscription,
 * starts the store once, and serves as the listener the store calls back. On initialisation it
 * hands the controller to the shop buttons and the subscription, and rechecks any subscription
 * receipt to end or renew the subscription. Each completed purchase is first matched against the
 * product list received from the commerce service and, where it matches, its receipt is repacked
 * and sent for verification; then gems or the subscription are granted, analytics is recorded and
 * the shop is closed.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Newtonsoft.Json;
using DavinciConnector;
using com.adjust.sdk;

/// <summary>
/// Unity IAP calls the IStoreListener methods below: OnInitialized or OnInitializeFailed after
/// Initialize, then ProcessPurchase or OnPurchaseFailed for each purchase started through
/// InitiatePurchase.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener {

    /// <summary>
    /// Static, so the controller outlives this component, and a later Start on a new instance does
    /// not initialise the store again.
    /// </summary>
    private static IStoreController _storeController;
    private static IExtensionProvider _storeExtensionProvider;

    /// <summary>
    /// Taken in Awake from the commerce singleton; used both to receive the product list and to
    /// send purchases for verification.
    /// </summary>
    private SpitfireApi.CommerceMethods commerceMethods;

    /// <summary>
    /// Filled by HandleProducts; while it is empty, no purchase is reported for verification.
    /// </summary>
    private System.Collections.Generic.List<CommerceProduct> commerceProductList =
        new System.Collections.Generic.List<CommerceProduct>();

    private void Start() {
        if (_storeController == null) {
            InitializePurchasing();
        }
    }

    /// <summary>
    /// Both references are assigned only in OnInitialized, so this stays false until the store has
    /// answered successfully.
    /// </summary>
    private bool IsInitialized() {
        return (_storeController != null && _storeExtensionProvider != null);
    }

    public void InitializePurchasing() {
        if (IsInitialized()) {
            return;
        }

        // The standard module selects the store that matches the build platform.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add Products
        builder.AddProduct(Core_IAP.Products.IdGems00, ProductType.Consumable);
        builder.AddProduct(Core_IAP.Products.IdGems01, ProductType.Consumable);
        builder.AddProduct(Core_IAP.Products.IdGems02, ProductType.Consumable);
        builder.AddProduct(Core_IAP.Products.IdGems03, ProductType.Consumable);

        // The subscription ID comes from the Subscription component's serialized field.
        builder.AddProduct(Core_IAP.Subscription.SubscriptionId, ProductType.Subscription);

        // Initialisation is asynchronous: the result arrives in OnInitialized or
        // OnInitializeFailed, and purchases cannot start before then.
        UnityPurchasing.Initialize(this, builder);

    }


    /// <summary>
    /// Before initialisation this returns without doing anything; after it, the outcome arrives
    /// later through ProcessPurchase or OnPurchaseFailed rather than as a return value.
    /// </summary>
    public void BuyProductID(string productId) {
        // If Purchasing has been initialized

        if (IsInitialized()) {
            // WithID gives null for an ID that InitializePurchasing did not register.
            Product product = _storeController.products.WithID(productId);

            // If the product exists and is available for purchase
            if (product != null && product.availableToPurchase) {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                _storeController.InitiatePurchase(product);
            }
            else {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
    }

    /// <summary>
    /// Only checks initialisation and logs; no restore request is sent to the store.
    /// </summary>
    public void RestorePurchase() {
        if (!IsInitialized()) {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        Debug.Log("No work is necessary to restore purchases on Google Play");
    }


    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        Debug.Log("OnInitialized: PASS");
        _storeController = controller;
        _storeExtensionProvider = extensions;

        // Shop buttons get the controller first; the subscription learns of it only after the
        // receipt scan below.
        Core_IAP.Products.SetupButtons(_storeController);

        // The introductory price dictionary comes from the Apple extension and is looked up per
        // subscription by store-specific ID; a missing dictionary or entry passes null intro data
        // to SubscriptionManager.
        var apple = extensions.GetExtension<IAppleExtensions>();

        System.Collections.Generic.Dictionary<string, string> introductory_info_dict = apple.GetIntroductoryPriceDictionary();

        Debug.Log("Controller products: " + controller.products.all.Length);

        // Only products that hold a receipt and are of subscription type are examined; other
        // products are just logged.
        foreach (Product p in controller.products.all) {
            Debug.Log(p.definition.id + " - has receipt? " + (p.receipt != null));

            if (p.receipt != null) {
                if (p.definition.type == ProductType.Subscription) {
                    string intro_json = (introductory_info_dict == null || !introductory_info_dict.ContainsKey(p.definition.storeSpecificId)) ? null : introductory_info_dict[p.definition.storeSpecificId];
                    SubscriptionManager subscriptionManager = new SubscriptionManager(p, intro_json);
                    SubscriptionInfo info = subscriptionManager.getSubscriptionInfo();

                    Debug.Log("Subscription expiry date = " + info.getExpireDate());
                    Debug.Log("Subscription is subscribed = " + info.isSubscribed());
                    Debug.Log("Subscription is expired = " + info.isExpired());
                    Debug.Log("Subscription is cancelled = " + info.isCancelled());
                    Debug.Log("Subscription remaining time = " + info.getRemainingTime());
                    Debug.Log("Subscription is FREE trial = " + info.isFreeTrial());

                    // Result has more than two values, so only a definite True ends the
                    // subscription; otherwise more than one second left revalidates it through
                    // BuySubscription without the confirmation popup. A subscription not marked
                    // expired with one second or less left changes nothing here.
                    if (info.isExpired()==Result.True) {
                        Core_IAP.Subscription.SubscriptionEnded();
                    }
                    else if (info.getRemainingTime().TotalSeconds > 1) {
                        Core_IAP.Subscription.ReValidateSubscription();
                    }
                }
            }
        }

        // Runs after the scan whether or not any receipt was found.
        Core_IAP.Subscription.SetAsAvailable(_storeController);

    }


    /// <summary>
    /// Passing null tells both components that the store is unavailable; Subscription marks its
    /// store connection invalid.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error) {
        Core_IAP.Products.SetupButtons(null);
        Core_IAP.Subscription.SetAsAvailable(null);
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason) {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, reason));
    }


    /// <summary>
    /// Called by Unity IAP for each purchase the store reports as paid.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {

        // Reporting runs first and does not change what is granted below; its verification
        // finishes later through a callback.
        TryToReportTransactionWithDaVinci(args);

        // IDs are compared ordinally, so case must match exactly; each gem pack adds its
        // configured amount and sends the localized price and currency code to analytics.
        if (string.Equals(args.purchasedProduct.definition.id, Core_IAP.Products.IdGems00, System.StringComparison.Ordinal)) {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            Core_Merge.PlayerCurrency.AddGems(Core_IAP.Products.ValueGems00);
            Core_Analytics.AnalyticsManager.PurchaseIAP(Core_IAP.Products.IdGems00, args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, Core_IAP.Products.IdGems01, System.StringComparison.Ordinal)) {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            Core_Merge.PlayerCurrency.AddGems(Core_IAP.Products.ValueGems01);
            Core_Analytics.AnalyticsManager.PurchaseIAP(Core_IAP.Products.IdGems01, args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, Core_IAP.Products.IdGems02, System.StringComparison.Ordinal)) {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            Core_Merge.PlayerCurrency.AddGems(Core_IAP.Products.ValueGems02);
            Core_Analytics.AnalyticsManager.PurchaseIAP(Core_IAP.Products.IdGems02, args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, Core_IAP.Products.IdGems03, System.StringComparison.Ordinal)) {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            Core_Merge.PlayerCurrency.AddGems(Core_IAP.Products.ValueGems03);
            Core_Analytics.AnalyticsManager.PurchaseIAP(Core_IAP.Products.IdGems03, args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, Core_IAP.Subscription.SubscriptionId, System.StringComparison.Ordinal)) {
            // true shows the confirmation popup, unlike the start-up revalidation path.
            Core_IAP.Subscription.BuySubscription(true);
            Core_Analytics.AnalyticsManager.PurchaseSubscription(Core_IAP.Subscription.SubscriptionId, args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode);
        }
        else {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // The shop closes after every purchase, including an unrecognised product.
        Core_IAP.Shop.CloseShop();

        // Complete tells Unity IAP the purchase is finished, so the store does not deliver it
        // again; this is returned for unrecognised products too.
        return PurchaseProcessingResult.Complete;
    }



    /// <summary>
    /// The handler is attached in Awake, so any product list delivered after this point is
    /// collected.
    /// </summary>
    private void Awake() {
        commerceMethods = ZalviZo.Singleton<SpitfireApi.Spitfire>.Instance.Commerce;
        commerceMethods.OnProductsReceived += HandleProducts;
    }

    /// <summary>
    /// Appends every received product to the list, so products from repeated deliveries accumulate.
    /// </summary>
    private void HandleProducts(DavinciConnector.CommerceDetails details) {
        for (int i = 0; i < details.products.Count; i++) {
            commerceProductList.Add(details.products[i]);
        }
    }


    /// <summary>
    /// Matches the store product ID against each commerce product's foreignId. For each match it
    /// unpacks the receipt, rebuilds it in the form the verifier takes and sends it with the
    /// transaction ID, price, currency code and player level. Nothing is sent when the ID is empty
    /// or no commerce products have arrived.
    /// </summary>
    public void TryToReportTransactionWithDaVinci(PurchaseEventArgs args) {
        string productId = args.purchasedProduct.definition.id;

        if (string.IsNullOrEmpty(productId) == false &&
            commerceProductList.Count > 0) {
            for (int i = 0; i < commerceProductList.Count; ++i) {
                CommerceProduct product = commerceProductList[i];
                if (product.foreignId == productId) {
                    Debug.LogFormat("Purchase product receipt: {0}", args.purchasedProduct.receipt);
                    // The purchase receipt is Unity IAP's unified JSON, whose Payload field holds
                    // the store's own receipt as a string.
                    UnifiedReceipt unifiedReceipt = JsonConvert.DeserializeObject<UnifiedReceipt>(args.purchasedProduct.receipt);

                    string payload = unifiedReceipt.Payload;

                    Debug.LogFormat("Purchase product payload: {0}", payload);

                    // A payload that is not this JSON (another store's, a test store's) is reported no
                    // further, and the purchase is still granted.
                    ReceiptPayload receiptPayload;
                    try {
                        receiptPayload = JsonConvert.DeserializeObject<ReceiptPayload>(payload);
                    }
                    catch (JsonException) {
                        continue;
                    }

                    // The payload's json and signature fields are combined into one base64 string
                    // by GetVerificationString.
                    string verifiedReceipt = GetVerificationString(receiptPayload.json, receiptPayload.signature);

                    // The price is cast to int, dropping the fraction, so a localized price of
                    // 4.99 is sent as 4. The verified product comes back through Then and goes to
                    // analytics together with the base64 receipt.
                    commerceMethods.VerifyPurchase(
                        product,
                        verifiedReceipt,
                        args.purchasedProduct.transactionID,
                        (int)args.purchasedProduct.metadata.localizedPrice,
                        args.purchasedProduct.metadata.isoCurrencyCode,
                        Core_Merge.XPManager.CurrentLevel,
                        SpitfireApi.SpitfireConfig.CurrencyId.IAP).Then(prod => {
                            HandleDaVinciProductPurchased(prod, args.purchasedProduct, verifiedReceipt);
                            return;
                        });
                }
            }
        }
    }

    /// <summary>
    /// Wraps the signed data and the signature in a two-key JSON object and returns that text's
    /// UTF-8 bytes encoded in base64.
    /// </summary>
    private string GetVerificationString(string originalJson, string signature) {
        JSONNode n = new JSONClass();
        n["SKPaymentTransactionReceiptSignedData"] = originalJson;
        n["SKPaymentTransactionReceiptSignature"] = signature;

        var bytes = System.Text.Encoding.UTF8.GetBytes(n.ToString());
        var encoded = System.Convert.ToBase64String(bytes);
        return encoded;
    }

    /// <summary>
    /// Forwards a verified purchase to analytics with the commerce product, the store product and
    /// the base64 receipt string.
    /// </summary>
    public void HandleDaVinciProductPurchased(
        CommerceProduct purchasedProduct,
        Product p,
        string receipt) {
        Core_Analytics.AnalyticsManager.DaVinciPurchase(purchasedProduct, p, receipt);
    }
}

/// <summary>
/// Shape of the payload inside the unified receipt; Newtonsoft fills json and signature by matching
/// the payload's property names.
/// </summary>
[System.Serializable]
public class ReceiptPayload {
    public string json;
    public string signature;
}
