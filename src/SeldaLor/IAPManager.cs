using System;
using System.Collections.Generic;
using Fenrelio.Event;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

namespace SeldaLor
{
    /// <summary>
    /// Shop products and the platform store. The product list is asked of the server once; when it
    /// arrives the store is set up with the external products (is_external 1: product_id at
    /// price_sum) and the callers waiting in InitIAP run. A paid store purchase is then bought on
    /// the server like any product (shop.purchase, with the store's receipt), and its answer reaches
    /// CallbackManager.
    /// </summary>
    public class IAPManager : MonoBehaviour, IEventListener
    {
        public static IAPManager Instance;

        protected JArray products;
        protected bool requested;
        protected readonly List<Action> waiting = new List<Action>();
        protected ProductModel lastPurchase;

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
            List<(string productId, decimal price)> external = new List<(string productId, decimal price)>();
            foreach (JToken product in products)
            {
                if (product.Value<int?>(Constants.RKIsExternal) == 1)
                {
                    external.Add((product.Value<string>(Constants.RKProductId), product.Value<decimal?>(Constants.RKPriceSum).GetValueOrDefault()));
                }
            }
            StoreStandIn.Initialize(external);

            Action[] ready = waiting.ToArray();
            waiting.Clear();
            foreach (Action onReady in ready)
            {
                onReady();
            }
        }

        /// <summary>
        /// The store is ready for purchases.
        /// </summary>
        public bool IsInitialized()
        {
            return products != null && StoreStandIn.IsInitialized;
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
            return IsInitialized() ? StoreStandIn.GetProduct(storeProductId) : null;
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
            StoreStandIn.Purchase(productId,
                paid => Hlp.Callback.Run(() => Paid(paid)),
                (product, reason) => Hlp.Callback.Run(() => Failed(productId, reason)));
        }

        // The server adds the goods of the product with this store id, shown the store's receipt.
        protected void Paid(Product paid)
        {
            foreach (JToken product in GetFetchedProducts())
            {
                if (product.Value<string>(Constants.RKProductId) == paid.definition.id)
                {
                    Hlp.Request.Listen("shop.purchase.response", Hlp.Callback);
                    Hlp.BioApp.GetNetwork().Send(new JObject { ["command"] = "shop.purchase", ["id"] = (int)product[Constants.RKId], ["receipt"] = paid.receipt });
                    return;
                }
            }
            Debuger.LogError("Paid for an unknown product " + paid.definition.id);
        }

        protected void Failed(string productId, string reason)
        {
            Debuger.Log("Purchase of " + productId + " failed: " + reason);
            string text = reason ?? string.Empty;
            if (text.IndexOf("declined", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                Errors.ErrorPopup(Hlp.i18n(Constants.ETPurchasePaymentDeclined), Hlp.i18n(Constants.EDPurchasePaymentDeclined));
            }
            else if (text.IndexOf("unavailable", StringComparison.OrdinalIgnoreCase) >= 0)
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
            StoreStandIn.RestorePurchases(done => Debuger.Log("Restore purchases: " + done));
        }
    }
}
