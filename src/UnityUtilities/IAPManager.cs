using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityUtilities.Models;

namespace UnityUtilities
{
    /// <summary>
    /// In-app purchases: sets up the store with the game's products, starts purchases and passes
    /// the store's answers on through its events. It lives on the Initializer object.
    /// </summary>
    public class IAPManager : MonoBehaviour, IStoreListener
    {
        private static IAPManager _instance;

        private StandInStore _store;

        public event Action<PurchaseEventArgs> OnProcessPurchase;
        public event Action OnPurchasingDisabled;
        public event Action<Product, PurchaseFailureReason> OnPurchaseFailed;

        public static IAPManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = Initializer.Instance.gameObject.AddComponent<IAPManager>();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Only the first call sets up the store. The store here is Google Play-like, so a product's
        /// store id is its own id.
        /// </summary>
        public void Initialize(MarketProduct[] products)
        {
            if (_store != null)
            {
                return;
            }
            ProductDefinition[] definitions = new ProductDefinition[products.Length];
            for (int i = 0; i < products.Length; i++)
            {
                definitions[i] = new ProductDefinition(products[i].Id, products[i].Id, products[i].Type);
            }
            _store = new StandInStore(definitions, this);
            Debugger.Debug("IAPManager initialized.");
        }

        /// <summary>
        /// Before Initialize there is no store, which is reported as purchasing disabled.
        /// </summary>
        public void Purchase(string id)
        {
            if (_store == null)
            {
                if (OnPurchasingDisabled != null)
                {
                    OnPurchasingDisabled();
                }
                return;
            }
            _store.InitiatePurchase(id);
        }

        public Product[] GetProducts()
        {
            return _store == null ? new Product[0] : _store.all;
        }

        void IStoreListener.ProcessPurchase(PurchaseEventArgs e)
        {
            if (OnProcessPurchase != null)
            {
                OnProcessPurchase(e);
            }
        }

        void IStoreListener.OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            if (OnPurchaseFailed != null)
            {
                OnPurchaseFailed(product, reason);
            }
        }
    }
}
