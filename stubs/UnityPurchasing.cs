// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service: the store answers unpaid.
// Initialize offers one available product per added id; every purchase is declined on the next
// frame unless a test's own call sets Store.pays, and then ProcessPurchase gets a receipt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Unity IAP reports initialization asynchronously, after asking the store; here Initialize
    /// calls the listener before returning, and every product has empty metadata and a zero price
    /// instead of the store's localized title and price.
    /// </summary>
    public enum ProductType
    {
        Consumable
    }

    public enum FakeStoreUIMode
    {
        StandardUser
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public class StandardPurchasingModule
    {
        public FakeStoreUIMode useFakeStoreUIMode;

        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> ids = new List<string>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            ids.Add(id);
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id;
    }

    public class ProductMetadata
    {
        public string localizedTitle = "", localizedDescription = "", isoCurrencyCode = "", localizedPriceString = "";
        public decimal localizedPrice;
    }

    public class Product
    {
        public ProductDefinition definition = new ProductDefinition();
        public ProductMetadata metadata = new ProductMetadata();
        public bool availableToPurchase = true;
        public string transactionID, receipt;
    }

    public class ProductCollection
    {
        public Product[] all;

        public Product WithID(string id)
        {
            return all.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product item, PurchaseFailureReason r);
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.ids.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            Store store = new GameObject("Store").AddComponent<Store>();
            store.listener = listener;
            store.products = new ProductCollection();
            store.products.all = builder.ids.Select(id => new Product { definition = new ProductDefinition { id = id } }).ToArray();
            listener.OnInitialized(store, store);
        }
    }

    public class Store : MonoBehaviour, IStoreController, IExtensionProvider
    {
        /// <summary>Only a test's own call sets it; the store declines every purchase otherwise.</summary>
        public static bool pays;
        internal IStoreListener listener;

        public ProductCollection products { get; internal set; }

        public void InitiatePurchase(string productId)
        {
            StartCoroutine(Answer(products.WithID(productId)));
        }

        IEnumerator Answer(Product product)
        {
            yield return null;
            if (!pays)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                yield break;
            }
            product.transactionID = Guid.NewGuid().ToString("N");
            product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"" + product.definition.id + "\"}";
            listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
        }
    }
}

namespace UnityEngine.Purchasing.Extension
{
    public interface IExtensionProvider
    {
    }
}
