// Stand-in for the game server: accounts, sessions, profiles, options and feedback.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using static SeldaLor.Constants;

namespace Server
{
    public partial class GameServer
    {
        public const int DailyBonus = 100;
        protected readonly List<JObject> feedback = new List<JObject>();

        protected void RegisterAccounts()
        {
            On("user.register", Register, false);
            On("user.login", Login, false);
            On("user.logout", (c, r) =>
            {
                Detach(c);
                Reply(c, r, new { result = 0 });
            });
            On("user.profile", Profile);
            On("option.set", (c, r) =>
            {
                c.User.Options[S(r, "key")] = S(r, "value");
                Reply(c, r, new { result = 0, key = S(r, "key"), value = S(r, "value") });
            });
            On("option.get", (c, r) =>
            {
                string value;
                bool stored = c.User.Options.TryGetValue(S(r, "key"), out value);
                Reply(c, r, new { result = stored ? 0 : ECNoData, key = S(r, "key"), value = stored ? value : "0" });
            });
            On("feedback.append", (c, r) =>
            {
                feedback.Add(new JObject { ["id_user"] = c.User.Id, ["theme"] = S(r, "theme"), ["message"] = S(r, "message"), ["created"] = D(DateTime.Now) });
                Reply(c, r, new { result = 0 });
            });
        }

        protected User FindByName(string name)
        {
            return users.Find(u => string.Equals(u.Username, name, StringComparison.OrdinalIgnoreCase));
        }

        protected User NewUser(string name, string password, string email, string uid)
        {
            User u = new User { Id = users.Count + 1, Username = name, Password = password, Email = email, Uid = uid };
            users.Add(u);
            return u;
        }

        protected void Register(Conn c, JObject r)
        {
            string name = S(r, "username");
            if (name.Length == 0 || S(r, "password").Length == 0)
            {
                Reply(c, r, new { result = ECNoData });
            }
            else if (FindByName(name) != null)
            {
                Reply(c, r, new { result = ECRegistrationNotUnique });
            }
            else
            {
                User u = NewUser(name, (string)r["password"], S(r, "email"), null);
                Reply(c, r, new { result = 0, id_user = u.Id });
            }
        }

        /// <summary>
        /// By name and password, or by uid (device id for guests, the /api/oauth uid for social
        /// sign-in; the user is made on first use). A session elsewhere gets user.exit.
        /// </summary>
        protected void Login(Conn c, JObject r)
        {
            string uid = S(r, "uid");
            User u;
            if (uid.Length > 0)
            {
                u = users.Find(x => x.Uid == uid);
                if (u == null)
                {
                    int colon = uid.IndexOf(':');
                    u = NewUser((colon > 0 ? uid.Substring(0, colon) : "guest") + (users.Count + 1), string.Empty, string.Empty, uid);
                }
            }
            else
            {
                u = FindByName(S(r, "username"));
                if (u == null || u.Password != (string)r["password"])
                {
                    Reply(c, r, new { result = ECLoginNotFound });
                    return;
                }
            }
            if (c.User != null && c.User != u)
            {
                Detach(c);
            }
            if (u.Conn != null && u.Conn != c)
            {
                Conn old = u.Conn;
                Push(u, "user.exit", new { result = 0 });
                Detach(old);
            }
            u.Conn = c;
            c.User = u;
            u.LastSeen = DateTime.Now;
            int bonus = 0;
            if (u.LastBonus != DateTime.Today)
            {
                u.LastBonus = DateTime.Today;
                u.Gold += bonus = DailyBonus;
            }
            NewWeek(u);
            JObject o = ProfileOf(u, u);
            o["id_user"] = u.Id;
            o["gold_count"] = u.Gold;
            o["diamond_count"] = u.Diamonds;
            o["have_game"] = u.Game != null ? 1 : 0;
            o["gold_added"] = bonus;
            o["msg_count"] = messages.Count(m => m.To == u && !m.Read);
            o["mission_count"] = Missions.Count(m => !u.SeenMissions.Contains(m.id));
            Reply(c, r, o);
            if (u.Game != null)
            {
                Push(u, "chess.start", State(u.Game, u));
            }
        }

        protected JObject ProfileOf(User u, User viewer)
        {
            return Card(u, viewer, new { result = 0, name = u.Name, surname = u.Surname, about = u.About, birthday = u.Birthday, email = u.Email, male = u.Male });
        }

        /// <summary>Reads a profile by id_user (own when 0), or saves the own one when save is 1.</summary>
        protected void Profile(Conn c, JObject r)
        {
            User me = c.User;
            if (I(r, "save") == 1)
            {
                if (S(r, "avatar").Length > 0)
                {
                    me.Avatar = S(r, "avatar");
                }
                if (r["name"] != null)
                {
                    me.Name = S(r, "name");
                    me.Surname = S(r, "surname");
                    me.About = S(r, "about");
                    me.Birthday = S(r, "birthday");
                    me.Male = I(r, "male") == 1 ? 1 : 0;
                    me.CountryId = Country(I(r, "id_country")) != null ? I(r, "id_country") : 0;
                }
            }
            User u = I(r, "id_user") > 0 ? FindUser(I(r, "id_user")) : me;
            if (u == null)
            {
                Reply(c, r, new { result = ECNoData });
                return;
            }
            Reply(c, r, ProfileOf(u, me));
        }
    }
}
