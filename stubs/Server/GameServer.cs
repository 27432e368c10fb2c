// Stand-in for the game server: TCP 23000 (the client's protocol) and HTTP 80 (the web API), with
// every answer computed from the state kept in memory. Start it in-process with
// new GameServer().Start() and end it with Stop().
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json.Linq;
using static SeldaLor.Constants;

namespace Server
{
    public partial class GameServer
    {
        public const string Api = "http://game-api.example";
        public const string Blank = Api + "/img/blank.png";
        public const int PageSize = 20;

        /// <summary>Prints every frame in and out.</summary>
        public bool Verbose;

        protected readonly int tcpPort, httpPort;
        protected readonly object sync = new object();
        protected readonly Dictionary<string, Action<Conn, JObject>> handlers = new Dictionary<string, Action<Conn, JObject>>();
        protected readonly List<Conn> conns = new List<Conn>();
        protected readonly List<User> users = new List<User>();
        protected readonly List<(DateTime at, Action act)> later = new List<(DateTime, Action)>();
        protected readonly string dataDir;
        protected TcpListener tcp;
        protected Timer timer;
        protected volatile bool running;

        public GameServer(int tcpPort = 23000, int httpPort = 80)
        {
            this.tcpPort = tcpPort;
            this.httpPort = httpPort;
            dataDir = Path.Combine(Path.GetDirectoryName(typeof(GameServer).Assembly.Location) ?? AppContext.BaseDirectory, "Data");
            if (!Directory.Exists(dataDir))
            {
                dataDir = Path.Combine(AppContext.BaseDirectory, "Data");
            }
            products = (JArray)JToken.Parse(File.ReadAllText(Path.Combine(dataDir, "products.json")));
            countries = (JArray)JToken.Parse(File.ReadAllText(Path.Combine(dataDir, "countries.json")));
            RegisterAccounts();
            RegisterOrders();
            RegisterGames();
            RegisterSocial();
            RegisterShop();
        }

        public void Start()
        {
            running = true;
            tcp = new TcpListener(IPAddress.Loopback, tcpPort);
            tcp.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            tcp.Start();
            new Thread(Accept) { IsBackground = true }.Start();
            StartHttp();
            timer = new Timer(_ => Tick(), null, 100, 100);
        }

        public void Stop()
        {
            running = false;
            timer?.Dispose();
            tcp?.Stop();
            StopHttp();
            lock (sync)
            {
                foreach (Conn c in conns.ToList())
                {
                    c.Close();
                }
            }
        }

        protected void Accept()
        {
            while (running)
            {
                TcpClient client;
                try
                {
                    client = tcp.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                Conn c = new Conn(client);
                lock (sync)
                {
                    conns.Add(c);
                }
                c.Start(OnFrame, OnClose);
            }
        }

        protected void OnFrame(Conn c, JObject req)
        {
            Log("<- ", req);
            lock (sync)
            {
                Action<Conn, JObject> handler;
                string cmd = req["command"] as JValue == null ? null : req["command"].ToString();
                if (cmd == null || !handlers.TryGetValue(cmd, out handler))
                {
                    return;
                }
                try
                {
                    handler(c, req);
                }
                catch (Exception e)
                {
                    Console.WriteLine("[server] " + cmd + ": " + e);
                    Reply(c, req, new { result = ECDatabaseError });
                }
            }
        }

        protected void OnClose(Conn c)
        {
            lock (sync)
            {
                Detach(c);
                conns.Remove(c);
            }
        }

        /// <summary>Ends the session of a connection: its orders, order subscription and watching.</summary>
        protected void Detach(Conn c)
        {
            User u = c.User;
            if (u != null && u.Conn == c)
            {
                u.Conn = null;
                DropOrders(u);
            }
            c.User = null;
            listeners.Remove(c);
            Unwatch(c);
        }

        protected void Tick()
        {
            lock (sync)
            {
                try
                {
                    foreach (Game g in games.Where(x => !x.Finished && x.Left(x.Turn) <= 0).ToList())
                    {
                        Finish(g, g.Other(g.Side(g.Turn)).Id, FSTimeOut);
                    }
                    DateTime now = DateTime.UtcNow;
                    var due = later.Where(x => x.at <= now).ToList();
                    later.RemoveAll(x => x.at <= now);
                    foreach (var d in due)
                    {
                        d.act();
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("[server] tick: " + e);
                }
            }
        }

        protected void Later(double ms, Action act)
        {
            later.Add((DateTime.UtcNow.AddMilliseconds(ms), act));
        }

        /// <summary>Registers a command; with auth, a connection without a session gets result 6.</summary>
        protected void On(string command, Action<Conn, JObject> handler, bool auth = true)
        {
            handlers[command] = (c, r) =>
            {
                if (auth && c.User == null)
                {
                    Reply(c, r, new { result = ECNoData });
                    return;
                }
                handler(c, r);
            };
        }

        /// <summary>Answers a request as "&lt;command&gt;.response" (or the given command), echoing request_id.</summary>
        protected void Reply(Conn c, JObject req, object body, string command = null)
        {
            JObject o = J(body);
            if (o["request_id"] == null)
            {
                o["request_id"] = req["request_id"] ?? 0;
            }
            Send(c, command ?? (string)req["command"] + ".response", o);
        }

        protected void Push(User u, string command, object body)
        {
            if (u != null && u.Conn != null)
            {
                Send(u.Conn, command, J(body));
            }
        }

        protected void Send(Conn c, string command, JObject o)
        {
            o["command"] = command;
            if (o["request_id"] == null)
            {
                o["request_id"] = 0;
            }
            Log("-> ", o);
            c.Send(o);
        }

        protected void Log(string dir, JObject o)
        {
            if (Verbose)
            {
                string s = o.ToString(Newtonsoft.Json.Formatting.None);
                Console.WriteLine(dir + (s.Length > 400 ? s.Substring(0, 400) + "..." : s));
            }
        }

        /// <summary>A list page: {data, item_cnt (page size), count (all rows)} for the zero-based "page".</summary>
        protected void Page(Conn c, JObject req, IEnumerable<JObject> rows, int size = PageSize)
        {
            List<JObject> all = rows.ToList();
            int page = Math.Max(0, I(req, "page"));
            Reply(c, req, new JObject { ["result"] = 0, ["data"] = new JArray(all.Skip(page * size).Take(size)), ["item_cnt"] = size, ["count"] = all.Count });
        }

        protected static JObject J(object body)
        {
            return body as JObject ?? JObject.FromObject(body);
        }

        protected static int I(JObject o, string key)
        {
            JToken t = o[key];
            return t == null || t.Type == JTokenType.Null ? 0 : (int)t;
        }

        protected static string S(JObject o, string key)
        {
            return ((string)o[key] ?? string.Empty).Trim();
        }

        protected static string D(DateTime d)
        {
            return d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        protected static bool Match(User u, string text)
        {
            return text.Length == 0 || u.Username.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        protected User FindUser(int id)
        {
            return users.Find(u => u.Id == id);
        }

        protected int Balance(User u, int type)
        {
            return type == MTDiamond ? u.Diamonds : u.Gold;
        }

        /// <summary>Changes a balance (1 gold, 2 emeralds) and pushes user.transfer.response.</summary>
        protected void Transfer(User u, int type, int amount)
        {
            if (amount == 0)
            {
                return;
            }
            if (type == MTDiamond)
            {
                u.Diamonds += amount;
            }
            else
            {
                type = MTGold;
                u.Gold += amount;
            }
            Push(u, "user.transfer.response", new { result = 0, amount, amount_type = type });
        }

        /// <summary>The player card every list, game and profile uses, with the extra fields merged in.</summary>
        protected JObject Card(User u, User viewer = null, object extra = null)
        {
            JObject country = Country(u.CountryId);
            JObject card = J(new
            {
                id = u.Id,
                username = u.Username,
                rating = u.Rating,
                level = u.Level,
                age = u.Age,
                avatar = u.Avatar,
                country_flag = country == null ? Blank : Api + "/img/flags/" + (string)country["code"] + ".png",
                country_str = country == null ? string.Empty : (string)country["title"],
                id_country = u.CountryId,
                reputation = u.Reputation,
                vip = u.Vip,
                rank = u.Rating < 1300 ? "id.str.rank.novice" : u.Rating < 1600 ? "id.str.rank.amateur" : u.Rating < 2000 ? "id.str.rank.expert" : "id.str.rank.master",
                wins = u.Wins,
                loses = u.Loses,
                draws = u.Draws,
                is_friend = viewer != null && viewer.Friends.Contains(u.Id) ? 1 : 0
            });
            if (extra != null)
            {
                card.Merge(J(extra));
            }
            return card;
        }

        protected JObject Country(int id)
        {
            return countries.OfType<JObject>().FirstOrDefault(x => (int)x["id"] == id);
        }
    }
}
