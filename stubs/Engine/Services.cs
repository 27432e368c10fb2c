// Stand-in for Unity services: UnityEngine.Analytics (records the calls) and UnityEngine.Purchasing (Unity IAP's
// interface over a stand-in app store that owns a small price list and answers every purchase unpaid).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.Analytics
{
    public enum Gender { Male, Female, Unknown }

    /// <summary>Every call is recorded in Calls: (method, value) with the user id, the gender, or the event name and data.</summary>
    public static class Analytics
    {
        public static readonly List<(string method, object value, IDictionary<string, object> data)> Calls =
            new List<(string method, object value, IDictionary<string, object> data)>();

        public static void SetUserGender(Gender gender) { Calls.Add(("SetUserGender", gender, null)); }
        public static void SetUserId(string userId) { Calls.Add(("SetUserId", userId, null)); }

        /// <summary>
        /// Returns nothing in this stub, whereas Unity's Analytics.CustomEvent returns an
        /// AnalyticsResult.
        /// </summary>
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Calls.Add(("CustomEvent", customEventName, eventData == null ? null : new Dictionary<string, object>(eventData)));
        }
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, Subscription }

    public enum PurchaseProcessingResult { Complete }

    public enum InitializationFailureReason { NoProductsAvailable }

    public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, PaymentDeclined }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        public string receipt { get; internal set; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IStoreExtension { }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class ProductCollection
    {
        internal readonly Dictionary<string, Product> byId = new Dictionary<string, Product>();

        public Product WithID(string id) { return id != null && byId.TryGetValue(id, out Product p) ? p : null; }
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> products = new List<string>();

        public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }

        /// <summary>
        /// The product type is dropped here; only the id is kept for Initialize, unlike Unity IAP,
        /// which keeps the type in the product definition.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(id);
            return this;
        }
    }

    /// <summary>
    /// The store stand-in: Initialize answers OnInitialized with the configured products that its own
    /// catalogue prices (OnInitializeFailed(NoProductsAvailable) when none). A purchase answers
    /// OnPurchaseFailed(product, PaymentDeclined), unless AnswerPaid (stand-in only, false; only a test's
    /// own code sets it), then ProcessPurchase with a receipt; an unknown product ProductUnavailable.
    /// A restore answers false: nothing was ever bought.
    /// </summary>
    public static class UnityPurchasing
    {
        static readonly Dictionary<string, decimal> catalogue = new Dictionary<string, decimal> { ["chess.emerald.500"] = 4.99m, ["chess.vip.3"] = 9.99m };

        public static bool AnswerPaid;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store(listener);
            foreach (string id in builder.products)
            {
                if (catalogue.TryGetValue(id, out decimal price))
                {
                    store.products.byId[id] = new Product
                    {
                        definition = new ProductDefinition { id = id },
                        metadata = new ProductMetadata { localizedPriceString = "$" + price.ToString("0.00", CultureInfo.InvariantCulture) }
                    };
                }
            }
            // The listener is answered synchronously, before Initialize returns, and
            // InitiatePurchase below answers the same way. Unity IAP delivers these callbacks
            // later.
            if (store.products.byId.Count == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
            else listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;

            internal Store(IStoreListener listener) { this.listener = listener; }

            public ProductCollection products { get; } = new ProductCollection();

            public void InitiatePurchase(string productId)
            {
                Product p = products.WithID(productId);
                if (p == null) { listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable); return; }
                if (!AnswerPaid) { listener.OnPurchaseFailed(p, PurchaseFailureReason.PaymentDeclined); return; }
                p.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + Guid.NewGuid().ToString("N") + "\",\"ProductId\":\"" + productId + "\"}";
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = p });
            }

            public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

            public void RestoreTransactions(Action<bool> callback) { callback(false); }
        }
    }
}
