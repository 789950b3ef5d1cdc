using UnityEngine.Purchasing;

namespace UnityUtilities.Models
{
    /// <summary>
    /// A store product as IAPHelper lists it: its id and the ids it has in the other stores.
    /// </summary>
    public class MarketProduct
    {
        public string Id { get; set; }

        public string WindowsStoreProductId { get; set; }

        public string IosStoreProductId { get; set; }

        public ProductType Type { get; set; }
    }
}
