// The harness of the job tests: the server stand-in in this process on 23000/80 (the hosts file points
// the game at it), the scene built by the host's SceneBuilder, frames run until a condition holds, and
// a second player speaking the protocol. One test class runs per process (the game's singletons are static).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Fenrelio;
using Host;
using Newtonsoft.Json.Linq;
using SeldaLor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SeldaLor.Constants;

namespace Tests
{
    /// <summary>The server stand-in with a look at its state for the checks.</summary>
    public class StandIn : Server.GameServer
    {
        public bool Online(int id)
        {
            lock (sync)
            {
                return FindUser(id)?.Online == true;
            }
        }

        public string Option(int id, string key)
        {
            lock (sync)
            {
                string v;
                return FindUser(id).Options.TryGetValue(key, out v) ? v : null;
            }
        }

        /// <summary>Lets the store's receipts credit store products (no store stands behind the server otherwise).</summary>
        public void LetStoreCredit(bool on)
        {
            lock (sync)
            {
                creditStore = on;
            }
        }

        public JObject LastFeedback()
        {
            lock (sync)
            {
                return feedback.LastOrDefault();
            }
        }
    }

    public static class Game
    {
        public static StandIn Backend { get; private set; }
        static int run;

        public static void StartServer()
        {
            if (Backend == null)
            {
                Backend = new StandIn();
                AppDomain.CurrentDomain.ProcessExit += (s, e) => Backend.Stop();
            }
            Backend.Start();
        }

        /// <summary>A new run of the app: a fresh scene (and, unless kept, a fresh data folder and device); waits for the login window.</summary>
        public static void Start(bool debug = false, bool server = true, bool login = true, bool keepData = false)
        {
            if (!keepData)
            {
                Environment.SetEnvironmentVariable("GAME_DATA", Path.Combine(Path.GetTempPath(), "chessbet-tests", Environment.ProcessId + "-" + run++));
                Environment.SetEnvironmentVariable("GAME_DEVICE", "device-" + Guid.NewGuid().ToString("N"));
            }
            if (server && Backend == null)
            {
                StartServer();
            }
            Engine.Reset();
            if (BioApplication.IsInstantiated())
            {
                BioApplication.Instance().GetEventManager().Reset();
            }
            SceneBuilder.Build(debug);
            if (login)
            {
                Until(() => Inspector.IsOpen(IWLogin) && Connected());
                Frames(2);
            }
        }

        /// <summary>The game's socket to the server is up.</summary>
        public static bool Connected()
        {
            object client = BioApplication.IsInstantiated() ? Field(BioApplication.Instance().GetNetwork(), "client") : null;
            return client != null && (bool)Field(client, "connected") && Field(client, "client") is Socket s && s.Connected;
        }

        static object Field(object o, string name)
        {
            return o.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);
        }

        public static void Frame()
        {
            Engine.Frame(1f / 30);
            Thread.Sleep(5);
        }

        /// <summary>Runs frames until the condition holds (at most the given real seconds).</summary>
        public static void Until(Func<bool> condition, double seconds = 15, [CallerArgumentExpression("condition")] string what = null)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(clock.Elapsed.TotalSeconds < seconds, "timed out: " + what + "\n" + Inspector.Show()
                    + string.Join("\n", Engine.Exceptions.Select(e => e.GetType().Name + ": " + e.Message)));
                Frame();
            }
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Frame();
            }
        }

        public static T Window<T>(string id) where T : WindowController
        {
            return (T)Hlp.GetController(id);
        }

        public static string Tr(string key)
        {
            return Hlp.i18n(key);
        }

        public static bool Open(string id)
        {
            return Inspector.IsOpen(id);
        }

        /// <summary>The popup's message once it is open.</summary>
        public static string Popup()
        {
            Until(() => Open(IWPopup));
            return Window<PopupWindowController>(IWPopup).uiMessage.text;
        }

        /// <summary>Closes the dialog on top, as its close button does.</summary>
        public static void CloseTop()
        {
            string top = Inspector.Top();
            Hlp.GetController(top).CloseWindow();
            Until(() => !Open(top));
        }

        /// <summary>A notice (FlashMessage) with this text is shown.</summary>
        public static bool Flashed(string text)
        {
            return Inspector.Live(typeof(FlashMessage)).Cast<FlashMessage>().Any(f => f.gameObject.activeInHierarchy && f.textMessage.text == text);
        }

        /// <summary>Logs in by name and password through the login window, up to the general window.</summary>
        public static GeneralWindowController Login(string name, string password)
        {
            LoginWindowController login = Window<LoginWindowController>(IWLogin);
            login.fieldUsername.text = name;
            login.fieldPassword.text = password;
            login.ClickButtonLogin();
            Until(() => Open(IWGeneral));
            return Window<GeneralWindowController>(IWGeneral);
        }

        /// <summary>Registers and logs in through the login window, up to the last login reply (the bets) with the daily-bonus dialog closed.</summary>
        public static GeneralWindowController Player(string name, string password = "pw")
        {
            using (Peer p = new Peer())
            {
                p.Ask("user.register", new { username = name, password, email = name + "@example.org" });
            }
            GeneralWindowController general = Login(name, password);
            Until(() => Open(IWMoneyBonus) && Hlp.Session.GetBets() != null);
            CloseTop();
            return general;
        }
    }

    /// <summary>Counts the messages it is given (listen with Hlp.Request.Listen).</summary>
    public class Counter : Fenrelio.Event.IEventListener
    {
        public volatile int Count;

        public void Receive(string action, JObject args)
        {
            Count++;
        }
    }

    /// <summary>A second player: a few lines speaking the protocol (4-byte little-endian length, then JSON).</summary>
    public class Peer : IDisposable
    {
        protected readonly TcpClient tcp = new TcpClient("127.0.0.1", 23000);
        protected readonly BlockingCollection<JObject> inbox = new BlockingCollection<JObject>();

        public Peer()
        {
            new Thread(Read) { IsBackground = true }.Start();
        }

        protected void Read()
        {
            try
            {
                Stream s = tcp.GetStream();
                byte[] head = new byte[4];
                while (true)
                {
                    s.ReadExactly(head);
                    byte[] body = new byte[BitConverter.ToInt32(head, 0)];
                    s.ReadExactly(body);
                    inbox.Add(JObject.Parse(Encoding.UTF8.GetString(body)));
                }
            }
            catch (Exception)
            {
            }
        }

        public void Send(string command, object body)
        {
            JObject o = JObject.FromObject(body);
            o["command"] = command;
            byte[] data = Encoding.UTF8.GetBytes(o.ToString());
            tcp.GetStream().Write(BitConverter.GetBytes(data.Length).Concat(data).ToArray());
        }

        /// <summary>The next message with this command (others are skipped).</summary>
        public JObject Wait(string command)
        {
            JObject o;
            while (inbox.TryTake(out o, TimeSpan.FromSeconds(10)))
            {
                if ((string)o["command"] == command)
                {
                    return o;
                }
            }
            throw new TimeoutException("no " + command);
        }

        public JObject Ask(string command, object body)
        {
            Send(command, body);
            return Wait(command + ".response");
        }

        public void Dispose()
        {
            tcp.Close();
        }
    }
}
