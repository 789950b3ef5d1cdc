// Stand-in for Unity IAP's Product, ProductDefinition, ProductType, PurchaseEventArgs and PurchaseFailureReason (the Unity IAP package is not here).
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
        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }

        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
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
}
