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

        private bool _initializing;
        private IStoreController _controller;
        private IExtensionProvider _extensions;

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
        /// Only the first call sets up the store; the store answers on a later frame with
        /// OnInitialized or OnInitializeFailed. A product's store id is its own id.
        /// </summary>
        public void Initialize(MarketProduct[] products)
        {
            if (_initializing)
            {
                return;
            }
            _initializing = true;
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (MarketProduct product in products)
            {
                builder.AddProduct(product.Id, product.Type);
            }
            UnityPurchasing.Initialize(this, builder);
        }

        /// <summary>
        /// Until the store has answered OnInitialized there is no controller, which is reported as
        /// purchasing disabled.
        /// </summary>
        public void Purchase(string id)
        {
            if (_controller == null)
            {
                if (OnPurchasingDisabled != null)
                {
                    OnPurchasingDisabled();
                }
                return;
            }
            _controller.InitiatePurchase(id);
        }

        public Product[] GetProducts()
        {
            return _controller == null ? new Product[0] : _controller.products.all;
        }

        void IStoreListener.OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            _controller = controller;
            _extensions = extensions;
            Debugger.Debug("IAPManager initialized.");
        }

        void IStoreListener.OnInitializeFailed(InitializationFailureReason error)
        {
            Debugger.Warn("IAPManager initialization failed: " + error);
        }

        PurchaseProcessingResult IStoreListener.ProcessPurchase(PurchaseEventArgs e)
        {
            if (OnProcessPurchase != null)
            {
                OnProcessPurchase(e);
            }
            return PurchaseProcessingResult.Complete;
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
