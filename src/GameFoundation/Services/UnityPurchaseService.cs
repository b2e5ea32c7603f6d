/*
 * Wraps Unity IAP behind IPurchaseService. Init loads the Android product lists, registers them
 * with a ConfigurationBuilder and starts UnityPurchasing, which later calls back into the
 * IStoreListener methods here. Results go to ActionResult callbacks: null means success and a
 * string carries the error. Buy stores one callback per product id, and ProcessPurchase or
 * OnPurchaseFailed invokes that callback and removes it. HaveProduct and Buy work only after
 * OnInitialized has stored the controller and extensions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;

namespace GameFoundation.Services
{
    public class UnityPurchaseService : MonoBehaviour, IPurchaseService, IStoreListener
    {
        [Serializable]
        private struct ProductConfig
        {
            public string[] consumableProducts;
            public string[] nonconsumableProducts;
            public string[] subscriptionProducts;
            public string productNameSubscription;
        }

        [SerializeField] private ProductConfig _androidProductConfig;

        [SerializeField] private ProductConfig _iosProductConfig;

        // Unity IAP objects
        private IStoreController _storeController;
        private IExtensionProvider _storeExtensionProvider;
        private ActionResult _initResultCb;
        /// <summary>
        /// Pending purchase callbacks keyed by product id, with at most one per id. A second Buy
        /// for the same id before the first one finishes replaces the earlier callback.
        /// </summary>
        private readonly Dictionary<string, ActionResult> _purchases = new Dictionary<string, ActionResult>();

        #region Implement IPurchaseService

        /// <summary>
        /// True only after OnInitialized, because nothing else assigns these two fields.
        /// </summary>
        public bool IsReady => _storeController != null && _storeExtensionProvider != null;
        private ProductConfig _curProductConfig;
        private string _idsPlatformName;

        public void Init(ActionResult resultCb)
        {
            // The Add* helpers read _curProductConfig and _idsPlatformName, so both must be set
            // before the builder is filled.
            _curProductConfig = _androidProductConfig;
            _idsPlatformName = GooglePlay.Name;
            // Stored before Initialize because the store reports back through OnInitialized or
            // OnInitializeFailed, and both of them invoke this callback.
            _initResultCb = resultCb;
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            AddConsumableProducts(builder);
            AddNonConsumableProducts(builder);
            AddSubscriptProducts(builder);
            UnityPurchasing.Initialize(this, builder);
        }

        private void AddSubscriptProducts(ConfigurationBuilder builder)
        {
            // The id list and the store-specific name are both required; if either is null, no
            // subscription is added.
            if (_curProductConfig.subscriptionProducts == null || _curProductConfig.productNameSubscription == null)
            {
                return;
            }

            foreach (var subProduct in _curProductConfig.subscriptionProducts)
            {
                // Each subscription id gets the same store-specific id, productNameSubscription,
                // under the store named by _idsPlatformName.
                builder.AddProduct(subProduct, ProductType.Subscription, new IDs
                {
                    {_curProductConfig.productNameSubscription, _idsPlatformName}
                });
            }
        }

        private void AddNonConsumableProducts(ConfigurationBuilder builder)
        {
            Debug.Log(_curProductConfig.nonconsumableProducts.Length);
            if (_curProductConfig.nonconsumableProducts == null)
            {
                return;
            }

            foreach (var csProduct in _curProductConfig.nonconsumableProducts)
            {
                builder.AddProduct(csProduct, ProductType.NonConsumable);
            }
        }

        private void AddConsumableProducts(ConfigurationBuilder builder)
        {
            if (_curProductConfig.consumableProducts == null)
            {
                return;
            }

            foreach (var csProduct in _curProductConfig.consumableProducts)
            {
                builder.AddProduct(csProduct, ProductType.Consumable);
            }
        }

        public bool HaveProduct(string id)
        {
            if (!IsReady)
            {
                return false;
            }

            // Returns true for the first product whose id matches and that carries a receipt; if
            // nothing matches, it falls through to false.
            foreach (var item in _storeController.products.all)
            {
                if (item.definition.id == id && item.hasReceipt)
                {
                    return true;
                }
            }

            return false;
        }

        public void Buy(string id, ActionResult resultCb)
        {
            if (!IsReady)
            {
                resultCb("Purchaser not ready!");
                return;
            }

            var product = _storeController.products.WithID(id);
            // WithID gives null for an unknown id. That case and an unpurchasable product are both
            // reported through the callback without starting a purchase.
            if (product == null || !product.availableToPurchase)
            {
                resultCb("Product not available!");
                return;
            }

            // Registered before InitiatePurchase so that the result callbacks below can find it.
            _purchases[id] = resultCb;
            _storeController.InitiatePurchase(product);
        }

        public void Restore(RestoreResult resultCb)
        {
            resultCb(true);
        }

        #endregion

        #region Implement IStoreListener

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            _initResultCb(error.ToString());
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            var id = args.purchasedProduct.definition.id;
            ActionResult resultCb;
            // A purchase with no recorded callback, meaning one not started through Buy on this
            // instance, is still returned as Complete.
            if (!_purchases.TryGetValue(id, out resultCb))
            {
                return PurchaseProcessingResult.Complete;
            }

            // Null signals success, and removing the entry means each callback runs at most once.
            resultCb(null);
            _purchases.Remove(id);

            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            var id = product.definition.id;
            ActionResult resultCb;
            if (!_purchases.TryGetValue(id, out resultCb))
            {
                return;
            }

            // The enum name of the failure reason is passed as the error message.
            resultCb(failureReason.ToString());
            _purchases.Remove(id);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            _storeController = controller;
            _storeExtensionProvider = extensions;
            _initResultCb(null);
        }

        #endregion
    }
}
