// Stand-in for the game server: shop products (Data/products.json), purchases against the balance,
// VIP subscription, and payout orders with their history (each stays new: no back office handles payouts here).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using static SeldaLor.Constants;

namespace Server
{
    public partial class GameServer
    {
        protected readonly JArray products;
        protected int cashSeq;
        protected readonly HashSet<string> transactions = new HashSet<string>();
        protected bool creditStore;

        protected void RegisterShop()
        {
            On("shop.products", (c, r) => Reply(c, r, new { result = 0, data = products }));
            On("shop.purchase", Purchase);
            On("cash.order", (c, r) =>
            {
                User u = c.User;
                int amount = I(r, "amount");
                int result = amount < ACMinPayout ? ECNoData : amount > u.Diamonds ? ECNotEnoughFunds : 0;
                if (result == 0)
                {
                    u.Cash.Add(new CashOrder { Id = ++cashSeq, Amount = amount, Data = S(r, "data") });
                    Transfer(u, MTDiamond, -amount);
                }
                Reply(c, r, new { result, amount, diamond_count = u.Diamonds });
            });
            On("cash.list", (c, r) => Page(c, r, c.User.Cash.AsEnumerable().Reverse().Select(o => J(new
            {
                id = o.Id,
                amount = o.Amount.ToString(),
                money_amount = (o.Amount / 100m).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture),
                created = D(o.Created),
                status = 0
            }))));
        }

        /// <summary>
        /// An in-game product is paid from the balance of its price_type (1 gold, 2 emeralds; result
        /// 42 when short). An external one is refused: no store stands behind this server, unless
        /// creditStore (set only by the tests' own server) lets the store's receipt for it credit it, once
        /// per transaction (IAPManager sends it after the store's paid answer). Price and gold or emeralds arrive as
        /// user.transfer.response pushes before the reply, whose totals then match; a subscription is
        /// told by the reply alone.
        /// </summary>
        protected void Purchase(Conn c, JObject r)
        {
            User u = c.User;
            JObject p = products.OfType<JObject>().FirstOrDefault(x => (int)x["id"] == I(r, "id"));
            if (p == null || (int)p["is_external"] == 1 && !(creditStore && Receipted(r, (string)p["product_id"])))
            {
                Reply(c, r, new { result = ECNoData, id = I(r, "id") });
                return;
            }
            int type = (int)p["product_type"], count = (int)p["product_count"], priceType = (int)p["price_type"];
            int price = (int)p["is_external"] == 1 ? 0 : (int)Math.Ceiling((decimal)p["price_sum"]);
            if (price > 0 && Balance(u, priceType) < price)
            {
                Reply(c, r, new { result = ECNotEnoughFundsPurchase, id = I(r, "id") });
                return;
            }
            Transfer(u, priceType, -price);
            if (type == MTSubscribe)
            {
                u.VipUntil = (u.Vip ? u.VipUntil : DateTime.Now).AddMonths(count);
            }
            else
            {
                Transfer(u, type, count);
            }
            Reply(c, r, new { result = 0, id = I(r, "id"), product_type = type, product_count = count, gold_count = u.Gold, diamond_count = u.Diamonds, vip = u.Vip });
        }

        /// <summary>The request's receipt is the store's for this product, and its transaction is not credited yet.</summary>
        protected bool Receipted(JObject r, string productId)
        {
            JObject receipt;
            try
            {
                receipt = JObject.Parse(S(r, "receipt"));
            }
            catch (Newtonsoft.Json.JsonException)
            {
                return false;
            }
            string transaction = (string)receipt["TransactionID"];
            return (string)receipt["ProductId"] == productId && !string.IsNullOrEmpty(transaction) && transactions.Add(transaction);
        }
    }
}
