// Stand-in for UnityEngine.Purchasing (Unity IAP): initialises with the configured products, holds no receipts and declines every purchase; only a test's own TestCompletePurchase call makes one succeed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using GooglePlayGames;
using Standins;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        /// <summary>
        /// Unity also has Pending, which keeps a purchase open until ConfirmPendingPurchase; only
        /// Complete exists here.
        /// </summary>
        Complete
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    /// <summary>
    /// Unity defines PurchasingUnavailable, NoProductsAvailable and AppNotKnown; this stub has no
    /// member, and Initialize never calls OnInitializeFailed.
    /// </summary>
    public enum InitializationFailureReason
    {
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public interface IGooglePlayConfiguration
    {
        void SetPublicKey(string key);
    }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> ids = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
                ids[store] = id;
        }

        internal string Get(string store)
        {
            string id;
            ids.TryGetValue(store, out id);
            return id;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return ids.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ids.GetEnumerator();
        }
    }

    public class ConfigurationBuilder
    {
        private class GooglePlayConfiguration : IGooglePlayConfiguration
        {
            public string publicKey;

            public void SetPublicKey(string key)
            {
                publicKey = key;
            }
        }

        private readonly GooglePlayConfiguration googlePlay = new GooglePlayConfiguration();
        internal readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            // Unity chooses the store from the given modules; this stub ignores them, and
            // AddProduct always takes the GooglePlay id.
            return new ConfigurationBuilder();
        }

        public T Configure<T>() where T : class
        {
            return googlePlay as T;
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeSpecificId = storeIDs == null ? null : storeIDs.Get("GooglePlay");
            products.Add(new Product(new ProductDefinition(id, storeSpecificId ?? id, type)));
            return this;
        }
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

    public class ProductMetadata
    {
        public decimal localizedPrice { get; internal set; }
        public string isoCurrencyCode { get; internal set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            // Unity fills metadata from the store's localized price, title and currency; here the
            // price stays 0 and the currency code empty.
            metadata = new ProductMetadata { localizedPrice = 0m, isoCurrencyCode = string.Empty };
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase
        {
            // Unity reports false for a product the store did not return; this stub offers every
            // configured product.
            get { return true; }
        }
        public string receipt { get; internal set; }
        public bool hasReceipt
        {
            get { return !string.IsNullOrEmpty(receipt); }
        }
    }

    public class ProductCollection
    {
        private readonly Product[] products;

        internal ProductCollection(List<Product> products)
        {
            this.products = products.ToArray();
        }

        public Product[] all
        {
            get { return products; }
        }

        public Product WithID(string id)
        {
            return Array.Find(products, (p) => p.definition.id == id);
        }

        public Product WithStoreSpecificID(string id)
        {
            return Array.Find(products, (p) => p.definition.storeSpecificId == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public static class UnityPurchasing
    {
        private class Store : IStoreController, IExtensionProvider
        {
            public IStoreListener listener;
            public ProductCollection products { get; set; }

            public void InitiatePurchase(Product product)
            {
                ServiceRunner.Post(0f, () => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
            }

            public void ConfirmPendingPurchase(Product product)
            {
                // Purchases are settled when processed; nothing stays pending in this store.
            }
        }

        private static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        private static Store store;
        private static int orders;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store created = new Store { listener = listener, products = new ProductCollection(builder.products) };
            store = created;
            ServiceRunner.Post(0f, () => listener.OnInitialized(created, created));
        }

        // Test-facing: the store accepts a purchase of productId (with a Google Play receipt) and hands it to ProcessPurchase.
        public static PurchaseProcessingResult TestCompletePurchase(string productId)
        {
            Product product = store.products.WithID(productId);
            orders++;
            string orderId = string.Format("GPA.{0:D4}-{1:D4}-{2:D4}-{3:D5}", 1234, 5678, 9012, orders);
            string json = JsonSerializer.Serialize<object>(new Dictionary<string, object>
            {
                { "orderId", orderId },
                { "productId", product.definition.storeSpecificId },
                { "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
                { "purchaseState", 0 },
                { "purchaseToken", Guid.NewGuid().ToString("N") }
            }, Json);
            string payload = JsonSerializer.Serialize<object>(new Dictionary<string, object>
            {
                { "json", json },
                { "signature", GoogleAccounts.SignPurchase(json) }
            }, Json);
            product.receipt = JsonSerializer.Serialize<object>(new Dictionary<string, object>
            {
                { "Store", "GooglePlay" },
                { "TransactionID", orderId },
                { "Payload", payload }
            }, Json);
            // Unity finishes the transaction when ProcessPurchase returns Complete and otherwise
            // leaves it pending; this stub only returns the listener's result.
            return store.listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
    }
}
