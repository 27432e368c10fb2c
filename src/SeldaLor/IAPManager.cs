using System;
using System.Collections.Generic;
using Fenrelio.Event;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

namespace SeldaLor
{
    /// <summary>
    /// Shop products and the platform store (Unity IAP). The product list is asked of the server
    /// once; when it arrives the store is set up with the external products (is_external 1:
    /// product_id) and the callers waiting in InitIAP run. A paid store purchase is then bought on
    /// the server like any product (shop.purchase, with the store's receipt), and its answer reaches
    /// CallbackManager.
    /// </summary>
    public class IAPManager : MonoBehaviour, IEventListener, IStoreListener
    {
        public static IAPManager Instance;

        protected JArray products;
        protected bool requested;
        protected readonly List<Action> waiting = new List<Action>();
        protected ProductModel lastPurchase;
        protected IStoreController controller;
        protected IExtensionProvider extensions;

        void Awake()
        {
            if (Instance != null)
            {
                Debuger.LogError("Multiple instances of IAPManager!");
            }
            Instance = this;
        }

        /// <summary>
        /// True when the products are already fetched; otherwise onReady (may be null) runs on the
        /// main thread once they are.
        /// </summary>
        public bool InitIAP(Action onReady)
        {
            if (products != null)
            {
                return true;
            }
            if (onReady != null)
            {
                waiting.Add(onReady);
            }
            if (!requested)
            {
                requested = true;
                Hlp.Request.DoShopProducts(this);
            }
            return false;
        }

        public void Receive(string action, JObject args)
        {
            if (action == "shop.products.response")
            {
                Hlp.Callback.Run(() => ProductsFetched(args));
            }
        }

        protected void ProductsFetched(JObject args)
        {
            products = args[Constants.RKData] as JArray ?? new JArray();
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (JToken product in products)
            {
                if (product.Value<int?>(Constants.RKIsExternal) == 1)
                {
                    builder.AddProduct(product.Value<string>(Constants.RKProductId),
                        product.Value<int?>(Constants.RKProductType) == Constants.MTSubscribe ? ProductType.Subscription : ProductType.Consumable);
                }
            }
            UnityPurchasing.Initialize(this, builder);

            Action[] ready = waiting.ToArray();
            waiting.Clear();
            foreach (Action onReady in ready)
            {
                onReady();
            }
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            this.controller = controller;
            this.extensions = extensions;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debuger.Log("Store initialization failed: " + error);
        }

        /// <summary>
        /// The store is ready for purchases.
        /// </summary>
        public bool IsInitialized()
        {
            return products != null && controller != null;
        }

        public JArray GetFetchedProducts()
        {
            return products ?? new JArray();
        }

        /// <summary>
        /// The store's product for a store id (product_id), or null.
        /// </summary>
        public Product GetProduct(string storeProductId)
        {
            return IsInitialized() ? controller.products.WithID(storeProductId) : null;
        }

        public void SetLastPurchase(ProductModel product)
        {
            lastPurchase = product;
        }

        public ProductModel GetLastPurchase()
        {
            return lastPurchase;
        }

        public void Purchase(string productId)
        {
            if (!IsInitialized())
            {
                Errors.ErrorPopup(Hlp.i18n(Constants.ETProductUnavailable), Hlp.i18n(Constants.EDProductUnavailable));
                return;
            }
            controller.InitiatePurchase(productId);
        }

        /// <summary>
        /// The server adds the goods of the product with this store id, shown the store's receipt.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            Product paid = e.purchasedProduct;
            foreach (JToken product in GetFetchedProducts())
            {
                if (product.Value<string>(Constants.RKProductId) == paid.definition.id)
                {
                    Hlp.Request.Listen("shop.purchase.response", Hlp.Callback);
                    Hlp.BioApp.GetNetwork().Send(new JObject { ["command"] = "shop.purchase", ["id"] = (int)product[Constants.RKId], ["receipt"] = paid.receipt });
                    return PurchaseProcessingResult.Complete;
                }
            }
            Debuger.LogError("Paid for an unknown product " + paid.definition.id);
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            Debuger.Log("Purchase of " + (product == null ? "an unknown product" : product.definition.id) + " failed: " + reason);
            if (reason == PurchaseFailureReason.PaymentDeclined)
            {
                Errors.ErrorPopup(Hlp.i18n(Constants.ETPurchasePaymentDeclined), Hlp.i18n(Constants.EDPurchasePaymentDeclined));
            }
            else if (reason == PurchaseFailureReason.ProductUnavailable || reason == PurchaseFailureReason.PurchasingUnavailable)
            {
                Errors.ErrorPopup(Hlp.i18n(Constants.ETProductUnavailable), Hlp.i18n(Constants.EDProductUnavailable));
            }
            else
            {
                Errors.ErrorPopup(Hlp.i18n(Constants.ETPurchase), Hlp.i18n(Constants.EDPurchase));
            }
        }

        public void RestorePurchases()
        {
            if (!IsInitialized())
            {
                return;
            }
            extensions.GetExtension<IAppleExtensions>().RestoreTransactions(done => Debuger.Log("Restore purchases: " + done));
        }
    }
}
