// Stand-in for Unity IAP's setup and store (UnityPurchasing, ConfigurationBuilder, StandardPurchasingModule, IStoreListener, IStoreController, IExtensionProvider): it answers unpaid.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests")]

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Receives the store's answers, as Unity IAP's listener does.
    /// </summary>
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider
    {
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    /// <summary>
    /// Collects the products to set up; a product's store id is its own id.
    /// </summary>
    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Answers on a later frame: OnInitialized with a store that knows the builder's products,
        /// or OnInitializeFailed when there are none.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Product[] products = builder.products.ConvertAll(d => new Product(d)).ToArray();
            SdkReply.Later(() =>
            {
                if (products.Length == 0)
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                    return;
                }
                StandInStore store = new StandInStore(products, listener);
                listener.OnInitialized(store, store);
            });
        }
    }

    /// <summary>
    /// The store controller (with no extensions): it answers each purchase on a later frame:
    /// declined (PaymentDeclined), unless a test has set PaysForTests, in which case it is paid and
    /// handed to the listener's ProcessPurchase.
    /// </summary>
    internal class StandInStore : IStoreController, IExtensionProvider
    {
        /// <summary>
        /// False by default; only a test sets it (internal, visible to the tests only), to have
        /// purchases paid.
        /// </summary>
        internal static bool PaysForTests;

        private readonly IStoreListener listener;
        private readonly ProductCollection collection;
        private Product pending;
        private int transactions;

        internal StandInStore(Product[] products, IStoreListener listener)
        {
            this.listener = listener;
            collection = new ProductCollection(products);
        }

        public ProductCollection products
        {
            get { return collection; }
        }

        public void InitiatePurchase(string productId)
        {
            Product product = Array.Find(collection.all, p => p.definition.id == productId);
            if (product == null)
            {
                SdkReply.Later(() => listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable));
                return;
            }
            if (pending != null)
            {
                SdkReply.Later(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending));
                return;
            }
            pending = product;
            SdkReply.Later(() =>
            {
                pending = null;
                if (PaysForTests)
                {
                    transactions++;
                    product.transactionID = "StandInStore." + transactions;
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            });
        }
    }
}
