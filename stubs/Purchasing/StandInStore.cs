// Stand-in for Unity IAP's store (UnityPurchasing with its IStoreListener and store controller): it answers unpaid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Receives the store's answers, as Unity IAP's listener does.
    /// </summary>
    public interface IStoreListener
    {
        void ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    /// <summary>
    /// A store that knows the given products and answers each purchase on a later frame: declined
    /// (PaymentDeclined), unless a test has set PaysForTests, in which case it is paid and handed to
    /// the listener's ProcessPurchase.
    /// </summary>
    public class StandInStore
    {
        /// <summary>
        /// False by default; only a test sets it, to have purchases paid.
        /// </summary>
        public static bool PaysForTests;

        private readonly IStoreListener listener;
        private readonly Product[] products;
        private Product pending;
        private int transactions;

        public StandInStore(IEnumerable<ProductDefinition> definitions, IStoreListener listener)
        {
            this.listener = listener;
            List<Product> list = new List<Product>();
            foreach (ProductDefinition definition in definitions)
            {
                list.Add(new Product(definition));
            }
            products = list.ToArray();
        }

        public Product[] all
        {
            get { return products; }
        }

        public void InitiatePurchase(string productId)
        {
            Product product = Array.Find(products, p => p.definition.id == productId);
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
