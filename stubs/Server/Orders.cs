// Stand-in for the game server: the bets table and game orders (create, list, subscribe, join,
// confirm, cancel) up to chess.start.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using static SeldaLor.Constants;

namespace Server
{
    public partial class GameServer
    {
        /// <summary>bet, fee, fee_vip; bets above 500 are open to VIP players only.</summary>
        protected static readonly int[][] Bets = { new[] { 10, 1, 0 }, new[] { 50, 5, 2 }, new[] { 100, 10, 5 }, new[] { 500, 50, 25 }, new[] { 1000, 100, 50 } };
        protected readonly List<Order> orders = new List<Order>();
        protected readonly HashSet<Conn> listeners = new HashSet<Conn>();

        protected void RegisterOrders()
        {
            On("chess.getbets", (c, r) => Reply(c, r, new
            {
                result = 0,
                data = Bets.Select(b => new { bet = b[0], is_avaible = b[0] <= 500 || c.User.Vip ? 1 : 0, fee = b[1], fee_vip = b[2] })
            }));
            On("chess.create", Create);
            On("chess.cancel", (c, r) =>
            {
                DropOrders(c.User);
                Reply(c, r, new { result = 0 });
            });
            On("chess.orders", (c, r) => Reply(c, r, new { result = 0, data = OrderRows() }));
            On("chess.listen", (c, r) =>
            {
                if (I(r, "status") == ACListenOn)
                {
                    listeners.Add(c);
                }
                else
                {
                    listeners.Remove(c);
                }
                Reply(c, r, new { result = 0, data = listeners.Contains(c) ? OrderRows() : new JArray() });
            });
            On("chess.join", JoinRequest);
            On("chess.confirm", Confirm);
        }

        protected int Fee(int bet, bool vip)
        {
            int[] row = Bets.FirstOrDefault(b => b[0] == bet);
            return row == null ? bet / 10 : vip ? row[2] : row[1];
        }

        protected bool Busy(User u)
        {
            return u.Game != null || orders.Any(o => o.Blocked && (o.Owner == u || o.Joiner == u));
        }

        /// <summary>
        /// A public order, a challenge (id_user, order type 1) or a revenge (id_game, type 2). A
        /// challenge or revenge goes straight to both players as chess.join.response.
        /// </summary>
        protected void Create(Conn c, JObject r)
        {
            User u = c.User;
            Order o = new Order
            {
                Owner = u, Bet = Math.Max(0, I(r, "bet")), BetType = I(r, "bet_type") == MTDiamond ? MTDiamond : MTGold,
                MinTime = I(r, "min_time"), MaxTime = I(r, "max_time"), MinRating = I(r, "min_rating"), MaxRating = I(r, "max_rating")
            };
            int result = 0;
            if (I(r, "id_user") > 0)
            {
                o.Type = OTOffer;
                o.Target = FindUser(I(r, "id_user"));
                result = o.Target == null ? ECNoData : 0;
            }
            else if (I(r, "id_game") > 0)
            {
                Game g = games.Find(x => x.Id == I(r, "id_game"));
                if (g == null || !g.Has(u))
                {
                    result = ECNoData;
                }
                else
                {
                    o.Type = OTRevenge;
                    o.Target = g.Other(u);
                    o.Bet = g.Bet;
                    o.BetType = g.BetType;
                    o.MinTime = o.MaxTime = g.Minutes;
                }
            }
            o.MinTime = Math.Min(NCMaxTime, Math.Max(NCMinTime, o.MinTime == 0 ? 10 : o.MinTime));
            if (result == 0 && !Bets.Any(b => b[0] == o.Bet && (b[0] <= 500 || u.Vip)))
            {
                result = ECNoData; // a bet off the list, or one the list shows "denied"
            }
            else if (result == 0 && Busy(u))
            {
                result = ECUserBusy;
            }
            else if (result == 0 && Balance(u, o.BetType) < o.Bet)
            {
                result = ECNotEnoughFunds;
            }
            else if (result == 0 && o.Target != null && (o.Target == u || !o.Target.Online || Busy(o.Target) || Balance(o.Target, o.BetType) < o.Bet))
            {
                result = ECUserBusy;
            }
            if (result != 0)
            {
                Reply(c, r, new { result });
                return;
            }
            DropOrders(u);
            orders.Add(o);
            if (o.Target == null)
            {
                Reply(c, r, new { result = 0, users_count = users.Count(x => x.Online && x.Game == null) });
                Broadcast(OrderRow(o, OSNew));
                return;
            }
            // id_game present: the client shows no search bar; the joins follow once it listens for them.
            Reply(c, r, new { result = 0, id_game = I(r, "id_game"), users_count = 2 });
            Later(300, () =>
            {
                if (orders.Contains(o) && !o.Blocked && o.Target.Online && !Busy(o.Target))
                {
                    DropOrders(o.Target);
                    Join(o, o.Target);
                }
                else
                {
                    RemoveOrder(o);
                }
            });
        }

        protected void JoinRequest(Conn c, JObject r)
        {
            User u = c.User;
            Order o = orders.Find(x => x.Id == I(r, "id_order") && x.Target == null);
            int result = o == null || o.Owner == u ? ECNoData : o.Blocked || Busy(u) ? ECUserBusy : Balance(u, o.BetType) < o.Bet ? ECNotEnoughFunds : 0;
            if (result != 0)
            {
                Reply(c, r, new { result });
                return;
            }
            DropOrders(u);
            Join(o, u);
        }

        /// <summary>Blocks the order and shows each player the other's card and the order.</summary>
        protected void Join(Order o, User joiner)
        {
            o.Joiner = joiner;
            o.Accepted.Clear();
            if (o.Target == null)
            {
                Broadcast(OrderRow(o, OSBlocked));
            }
            Push(joiner, "chess.join.response", JoinInfo(o, o.Owner));
            Push(o.Owner, "chess.join.response", JoinInfo(o, joiner));
        }

        protected JObject JoinInfo(Order o, User other)
        {
            return Card(other, null, new { result = 0, order_type = o.Type, bet = o.Bet, bet_type = o.BetType, time = o.MinTime });
        }

        /// <summary>Both players get {id_user, status}; two accepts start the game, a decline unblocks the order.</summary>
        protected void Confirm(Conn c, JObject r)
        {
            User u = c.User;
            Order o = orders.Find(x => x.Blocked && (x.Owner == u || x.Joiner == u));
            int status = I(r, "status") == CTAccept ? CTAccept : CTCancel;
            if (o == null)
            {
                Reply(c, r, new { result = ECNoData, id_user = u.Id, status = CTCancel });
                return;
            }
            var msg = new { result = 0, id_user = u.Id, status };
            Push(o.Owner, "chess.confirm.response", msg);
            Push(o.Joiner, "chess.confirm.response", msg);
            if (status == CTCancel)
            {
                Unblock(o);
            }
            else if (o.Accepted.Add(u.Id) && o.Accepted.Count == 2)
            {
                StartGame(o);
            }
        }

        protected void Unblock(Order o)
        {
            if (o.Target != null)
            {
                RemoveOrder(o);
                return;
            }
            o.Joiner = null;
            o.Accepted.Clear();
            Broadcast(OrderRow(o, OSUnblocked));
        }

        /// <summary>Removes the user's own order and frees an order the user joined; the other side of a pending confirm gets a decline.</summary>
        protected void DropOrders(User u)
        {
            foreach (Order o in orders.Where(x => x.Owner == u || x.Joiner == u).ToList())
            {
                if (o.Blocked)
                {
                    Push(o.Owner == u ? o.Joiner : o.Owner, "chess.confirm.response", new { result = 0, id_user = u.Id, status = CTCancel });
                }
                if (o.Owner == u)
                {
                    RemoveOrder(o);
                }
                else
                {
                    Unblock(o);
                }
            }
        }

        protected void RemoveOrder(Order o)
        {
            if (orders.Remove(o) && o.Target == null)
            {
                Broadcast(OrderRow(o, OSDeleted));
            }
        }

        protected JObject OrderRow(Order o, int status)
        {
            return Card(o.Owner, null, new
            {
                id = o.Id, status, order_type = o.Type, bet = o.Bet, bet_type = o.BetType,
                min_time = o.MinTime, max_time = o.MaxTime, min_rating = o.MinRating, max_rating = o.MaxRating
            });
        }

        /// <summary>Open orders as rows with status 1, a blocked one followed by its status 2 row.</summary>
        protected JArray OrderRows()
        {
            JArray rows = new JArray();
            foreach (Order o in orders.Where(x => x.Target == null))
            {
                rows.Add(OrderRow(o, OSNew));
                if (o.Blocked)
                {
                    rows.Add(OrderRow(o, OSBlocked));
                }
            }
            return rows;
        }

        /// <summary>One order row to the chess.listen subscribers as chess.listen.response (chess.orders.response is the full list).</summary>
        protected void Broadcast(JObject row)
        {
            foreach (Conn c in listeners)
            {
                Send(c, "chess.listen.response", new JObject { ["result"] = 0, ["data"] = new JArray(row) });
            }
        }

        protected void StartGame(Order o)
        {
            RemoveOrder(o);
            Game g = new Game { Id = games.Count + 1, White = o.Owner, Black = o.Joiner, Bet = o.Bet, BetType = o.BetType, Minutes = o.MinTime };
            g.Rest[0] = g.Rest[1] = o.MinTime * 60000.0;
            games.Add(g);
            g.White.Game = g.Black.Game = g;
            foreach (User p in g.Players)
            {
                Push(p, "chess.start", State(g, p));
            }
        }
    }
}
