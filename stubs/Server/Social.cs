// Stand-in for the game server: ratings, players and friends, private and in-game chat, community
// figures and weekly missions.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using static SeldaLor.Constants;

namespace Server
{
    public partial class GameServer
    {
        /// <summary>id, name (i18n key), counts wins only, target, bonus_type (1 gold, 2 emerald, 5 XP), bonus_amount.</summary>
        protected static readonly (int id, string name, bool win, int need, int type, int bonus)[] Missions =
        {
            (1, "id.str.mission.play", false, 3, MTGold, 100),
            (2, "id.str.mission.win", true, 2, MTDiamond, 10),
            (3, "id.str.mission.marathon", false, 10, MTExpirience, 50)
        };
        protected static readonly DateTime Monday = new DateTime(2024, 1, 1);
        protected readonly List<Message> messages = new List<Message>();
        protected int messageSeq;

        protected void RegisterSocial()
        {
            On("chess.rating", Rating);
            On("friends.list", (c, r) =>
            {
                bool friends = I(r, "request_id") >= IRFriendsPopup && I(r, "request_id") <= IRFriendsPM;
                Page(c, r, users.Where(u => u != c.User && (!friends || c.User.Friends.Contains(u.Id)) && Match(u, S(r, "text")))
                    .OrderByDescending(u => u.Rating).Select(u => Row(u, c.User)));
            });
            On("friends.append", (c, r) =>
            {
                User u = FindUser(I(r, "id_friend"));
                if (u != null && u != c.User && I(r, "status") == 1)
                {
                    c.User.Friends.Add(u.Id);
                }
                else if (u != null)
                {
                    c.User.Friends.Remove(u.Id);
                }
                Reply(c, r, new { result = u == null ? ECNoData : 0, id_friend = I(r, "id_friend"), status = I(r, "status") });
            });
            On("chat.send", ChatSend);
            On("chat.messages", (c, r) =>
            {
                List<Message> list = Dialogue(c.User, I(r, "id_receiver"), I(r, "id_game")).ToList();
                list.ForEach(m => m.Read |= m.To == c.User);
                int page = Math.Max(0, I(r, "page"));
                IEnumerable<Message> rows = list.AsEnumerable().Reverse().Skip(page * PageSize).Take(PageSize).Reverse();
                Reply(c, r, new JObject
                {
                    ["result"] = 0, ["item_cnt"] = PageSize, ["count"] = list.Count,
                    ["data"] = new JArray(rows.Select(m => J(new { id = m.Id, id_user = m.From.Id, username = m.From.Username, message = m.Text, created = D(m.Created) })))
                });
            });
            On("chat.list", (c, r) =>
            {
                User me = c.User;
                Page(c, r, messages.Where(m => m.GameId == 0 && (m.From == me || m.To == me))
                    .GroupBy(m => m.From == me ? m.To : m.From).OrderByDescending(d => d.Last().Id).Select(d => Card(d.Key, me, new
                    {
                        id_receiver = d.Key.Id, cnt_new = d.Count(m => m.To == me && !m.Read), message = d.Last().Text,
                        created = D(d.Last().Created), rating = d.Key.Rating.ToString()
                    })));
            });
            On("chat.clear", (c, r) =>
            {
                HashSet<Message> gone = new HashSet<Message>(Dialogue(c.User, I(r, "id_receiver"), I(r, "id_game")));
                messages.RemoveAll(gone.Contains);
                Reply(c, r, new { result = 0, id_receiver = I(r, "id_receiver") });
            });
            On("chess.community", (c, r) =>
            {
                JObject o = ProfileOf(users.OrderByDescending(u => u.Rating).ThenBy(u => u.Id).First(), c.User);
                o["online_cnt"] = users.Count(u => u.Online);
                o["games_cnt"] = games.Count;
                o["country_cnt"] = users.Where(u => u.CountryId > 0).Select(u => u.CountryId).Distinct().Count();
                Reply(c, r, o);
            });
            On("chess.missions", (c, r) =>
            {
                User u = c.User;
                NewWeek(u);
                long left = (long)(Monday.AddDays(7 * (u.MissionWeek + 1)) - DateTime.Now).TotalMilliseconds;
                u.SeenMissions.UnionWith(Missions.Select(m => m.id));
                Page(c, r, Missions.Select(m => J(new
                {
                    id = m.id, name = m.name, user_count = Progress(u, m.id), mission_count = m.need, time_left = left,
                    bonus_type = m.type, bonus_amount = m.bonus, image = Api + "/img/missions/" + m.id + ".png"
                })), Missions.Length);
            });
        }

        protected JObject Row(User u, User viewer)
        {
            return Card(u, viewer, new { id_receiver = u.Id });
        }

        /// <summary>Ratings: status 0 all time, 1/2/3 players seen in the last week/month/year; id_country 0 all; is_online -1 all, 0, 1.</summary>
        protected void Rating(Conn c, JObject r)
        {
            int status = I(r, "status"), country = I(r, "id_country"), online = r["is_online"] == null ? RSAll : I(r, "is_online");
            DateTime since = status == 1 ? DateTime.Now.AddDays(-7) : status == 2 ? DateTime.Now.AddMonths(-1) : status == 3 ? DateTime.Now.AddYears(-1) : DateTime.MinValue;
            Page(c, r, users.Where(u => u.LastSeen >= since && (country == 0 || u.CountryId == country)
                    && (online == RSAll || u.Online == (online == RSOnline)) && Match(u, S(r, "text")))
                .OrderByDescending(u => u.Rating).ThenBy(u => u.Id).Select(u => Row(u, c.User)));
        }

        /// <summary>Private messages between the two users, or the chat of a game when gameId is set.</summary>
        protected IEnumerable<Message> Dialogue(User me, int other, int gameId)
        {
            return messages.Where(m => (m.From == me && m.To.Id == other || m.To == me && m.From.Id == other) && m.GameId == gameId);
        }

        protected void ChatSend(Conn c, JObject r)
        {
            User me = c.User, to = FindUser(I(r, "id_receiver"));
            string text = S(r, "message");
            if (to == null || to == me || text.Length == 0)
            {
                Reply(c, r, new { result = ECNoData });
                return;
            }
            Game g = I(r, "game_chat") == 1 ? games.LastOrDefault(x => x.Has(me) && x.Has(to)) : null;
            Message m = new Message { Id = ++messageSeq, From = me, To = to, Text = text, GameId = g?.Id ?? 0 };
            messages.Add(m);
            JObject o = J(new
            {
                result = 0, id = m.Id, id_receiver = to.Id, game_chat = g == null ? 0 : 1, id_game = m.GameId,
                message = text, username = me.Username, avatar = me.Avatar, created = D(m.Created)
            });
            Reply(c, r, o);
            o.Remove("request_id");
            o["id_sender"] = me.Id;
            Push(to, "chat.send", o);
        }

        protected int Progress(User u, int mission)
        {
            int n;
            return u.Missions.TryGetValue(mission, out n) ? n : 0;
        }

        /// <summary>Missions run by the week; a new week starts them over.</summary>
        protected void NewWeek(User u)
        {
            int week = (int)((DateTime.Today - Monday).TotalDays / 7);
            if (u.MissionWeek != week)
            {
                u.MissionWeek = week;
                u.Missions.Clear();
                u.SeenMissions.Clear();
            }
        }

        /// <summary>After a game: each mission counts it (wins only where it says so) and pays its bonus when done.</summary>
        protected void Advance(User u, bool won)
        {
            NewWeek(u);
            foreach (var m in Missions.Where(x => (!x.win || won) && Progress(u, x.id) < x.need))
            {
                u.Missions[m.id] = Progress(u, m.id) + 1;
                u.SeenMissions.Remove(m.id);
                if (u.Missions[m.id] < m.need)
                {
                    continue;
                }
                if (m.type == MTExpirience)
                {
                    u.Xp += m.bonus;
                }
                else
                {
                    Transfer(u, m.type, m.bonus);
                }
            }
        }
    }
}
