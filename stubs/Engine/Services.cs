// Stand-in for Unity services: UnityEngine.Analytics (records the calls) and UnityEngine.Purchasing (the store).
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

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Calls.Add(("CustomEvent", customEventName, eventData == null ? null : new Dictionary<string, object>(eventData)));
        }
    }
}

namespace UnityEngine.Purchasing
{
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

    /// <summary>
    /// The store stand-in (this is not Unity IAP's API):
    /// - Initialize(catalogue): the store knows these (productId, price) pairs, priced "$0.99" style in USD; IsInitialized turns true.
    /// - GetProduct(id): the Product, or null when unknown.
    /// - Purchase(id, onPaid, onFailed): answers at once. Unknown id: onFailed(null, "ProductUnavailable"); otherwise
    ///   onFailed(product, "PaymentDeclined"), unless AnswerPaid (false by default; only a test's own code sets it) is true,
    ///   then onPaid(product) with a receipt.
    /// - RestorePurchases(done): nothing was ever bought, so done(false).
    /// </summary>
    public static class StoreStandIn
    {
        static readonly Dictionary<string, Product> products = new Dictionary<string, Product>();

        public static bool AnswerPaid;
        public static bool IsInitialized { get; private set; }

        public static void Initialize(IEnumerable<(string productId, decimal price)> catalogue)
        {
            foreach ((string id, decimal price) in catalogue)
            {
                products[id] = new Product
                {
                    definition = new ProductDefinition { id = id },
                    metadata = new ProductMetadata { localizedPriceString = "$" + price.ToString("0.00", CultureInfo.InvariantCulture) }
                };
            }
            IsInitialized = true;
        }

        public static Product GetProduct(string id) { return id != null && products.TryGetValue(id, out Product p) ? p : null; }

        public static void Purchase(string id, Action<Product> onPaid, Action<Product, string> onFailed)
        {
            Product p = GetProduct(id);
            if (p == null) { onFailed?.Invoke(null, "ProductUnavailable"); return; }
            if (!AnswerPaid) { onFailed?.Invoke(p, "PaymentDeclined"); return; }
            p.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + Guid.NewGuid().ToString("N") + "\",\"ProductId\":\"" + id + "\"}";
            onPaid?.Invoke(p);
        }

        public static void RestorePurchases(Action<bool> done) { done?.Invoke(false); }

        internal static void Clear() { products.Clear(); IsInitialized = false; }
    }
}
