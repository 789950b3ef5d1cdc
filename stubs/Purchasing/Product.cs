// Stand-in for Unity IAP's Product, ProductCollection, ProductDefinition, ProductType, PurchaseEventArgs, PurchaseProcessingResult, PurchaseFailureReason and InitializationFailureReason (the Unity IAP package is not here).
namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }

        internal string id { get; private set; }
        public string storeSpecificId { get; private set; }
        internal ProductType type { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; private set; }

        /// <summary>
        /// The store's id of the last purchase of this product; null until one is paid.
        /// </summary>
        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all)
        {
            this.all = all;
        }

        public Product[] all { get; private set; }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        PaymentDeclined
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum InitializationFailureReason
    {
        NoProductsAvailable
    }
}
