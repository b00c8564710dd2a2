// Stand-in for the Unity IAP store SDK (UnityEngine.Purchasing): products as the store lists them.
// No price is known here, so the metadata is empty.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type) { this.id = id; storeSpecificId = id; this.type = type; }
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; } = "";
        public string localizedTitle { get; } = "";
        public decimal localizedPrice { get; } = 0m;
        public string isoCurrencyCode { get; } = "";
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }
        public ProductDefinition definition { get; }
        public bool availableToPurchase { get; } = true;
        public ProductMetadata metadata { get; } = new ProductMetadata();
        /// <summary>Null until the product is paid for.</summary>
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        private readonly Product[] _all;
        internal ProductCollection(Product[] all) { _all = all; }
        public Product[] all => _all;
        /// <summary>The product with this id, or null if the store has none.</summary>
        public Product WithID(string id) => Array.Find(_all, p => p.definition.id == id);
    }
}
