// Stand-in for Unity's in-app purchasing (UnityEngine.Purchasing): a store that answers a little later and never takes payment.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PluginStandIns;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    /// <summary>
    /// Only Complete exists here, while Unity also has Pending for purchases that are confirmed
    /// later.
    /// </summary>
    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
        NoProductsAvailable
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    /// <summary>
    /// Store-specific product ids: { id, store } adds one.
    /// </summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> _storeIds = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (var store in stores)
            {
                _storeIds[store] = id;
            }
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => _storeIds.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }

        /// <summary>
        /// The store-specific ids are dropped here, so every store sees the plain id, whereas Unity
        /// maps the product to the id given for the store in use.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            return AddProduct(id, type);
        }
    }

    public class ProductDefinition
    {
        public string id { get; }
        public ProductType type { get; }

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        /// <summary>
        /// Always true here, whereas in Unity it depends on what the store reports for the product.
        /// </summary>
        public bool availableToPurchase => true;
        public bool hasReceipt { get; internal set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }

    public class ProductCollection
    {
        public Product[] all { get; }

        internal ProductCollection(Product[] all)
        {
            this.all = all;
        }

        public Product WithID(string id)
        {
            return all.FirstOrDefault(x => x.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    /// <summary>
    /// Empty here, whereas Unity's interface has GetExtension to reach store-specific extensions.
    /// </summary>
    public interface IExtensionProvider
    {
    }

    /// <summary>
    /// Only these two members exist here; Unity's controller also confirms pending purchases and
    /// fetches more products.
    /// </summary>
    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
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
        /// <summary>Seconds the store takes to answer.</summary>
        private const float AnswerDelay = 0.5f;

        /// <summary>
        /// Tests only: while set, purchases go through (ProcessPurchase, and the product has a
        /// receipt). Otherwise every purchase is declined.
        /// </summary>
        public static bool TestApprovePurchases;

        /// <summary>The store account: non-consumables and subscriptions bought, whose receipts come back at every Initialize.</summary>
        private static readonly HashSet<string> _owned = new HashSet<string>();

        static UnityPurchasing()
        {
            EngineHost.Resetting += Reset;
        }

        /// <summary>A fresh store account; also done when the engine resets.</summary>
        public static void Reset()
        {
            TestApprovePurchases = false;
            _owned.Clear();
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = builder.products.Select(x => new Product(x) { hasReceipt = _owned.Contains(x.id) }).ToArray();
            PluginHost.After(AnswerDelay, () =>
            {
                if (products.Length == 0)
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                    return;
                }

                listener.OnInitialized(new StoreController(listener, new ProductCollection(products)), new ExtensionProvider());
            });
        }

        private class ExtensionProvider : IExtensionProvider
        {
        }

        private class StoreController : IStoreController
        {
            private readonly IStoreListener _listener;

            public ProductCollection products { get; }

            public StoreController(IStoreListener listener, ProductCollection products)
            {
                _listener = listener;
                this.products = products;
            }

            public void InitiatePurchase(Product product)
            {
                var approved = TestApprovePurchases;
                PluginHost.After(AnswerDelay, () =>
                {
                    if (!approved)
                    {
                        _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                        return;
                    }

                    product.hasReceipt = true;
                    if (product.definition.type != ProductType.Consumable)
                    {
                        _owned.Add(product.definition.id);
                    }
                    // The result is ignored here; in Unity a Pending result leaves the purchase to
                    // be confirmed later.
                    _listener.ProcessPurchase(new PurchaseEventArgs(product));
                });
            }
        }
    }
}
