/*
 * Checks the client's framing, routing, event, window-stack, plural and validation rules, mostly
 * at unit level; tests that need the app's singletons first rebuild the scene with Scene(). A
 * FakeClient captures what Network sends and holds the receiver Network installs, so a test can
 * push raw reply bytes straight into the routing path. A Listener records each delivered event as
 * "action:n" so order can be compared. Private members such as TCP's ParsePacket and
 * LocalesManager's locale code are reached by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Fenrelio;
using Fenrelio.Event;
using Fenrelio.Net;
using Fenrelio.Net.Client;
using Fenrelio.Net.Routing;
using Host;
using Newtonsoft.Json.Linq;
using SeldaLor;
using UnityEngine;
using Xunit;

// The rules that the network and the navigation rest on: framing, routing, events, the window
// stack, plural forms, i18n tokens and validation.
public class CoreRulesTests
{
    /// <summary>
    /// Keeps every array handed to Send and the callback given to SetReceiver, so a test can
    /// inspect outgoing frames and call the receiver as if bytes had arrived.
    /// </summary>
    class FakeClient : IClient
    {
        public List<byte[]> Sent = new List<byte[]>();
        public Func<byte[], bool> Receiver;
        public void Connect() { }
        public void Disconnect() { }
        public void Send(byte[] bytes) { Sent.Add(bytes); }
        public void SetReceiver(Func<byte[], bool> dataCallback = null) { Receiver = dataCallback; }
    }

    class Listener : IEventListener
    {
        public List<string> Got = new List<string>();
        /// <summary>
        /// Records the action with the args' "n" value, so assertions check both which events
        /// arrived and in what order.
        /// </summary>
        public void Receive(string action, JObject args) { Got.Add(action + ":" + args["n"]); }
    }

    /// <summary>
    /// Builds one wire frame, a 4-byte BitConverter length of the UTF-8 body and then the body; for
    /// {"n":1} the body is 7 bytes and the frame 11.
    /// </summary>
    static byte[] Frame(string json)
    {
        byte[] body = Encoding.UTF8.GetBytes(json);
        byte[] frame = new byte[4 + body.Length];
        BitConverter.GetBytes(body.Length).CopyTo(frame, 0);
        body.CopyTo(frame, 4);
        return frame;
    }

    static SceneBuilder Scene()
    {
        // Resetting the engine before building gives each test a fresh scene instead of one left
        // by an earlier test.
        Engine.Reset();
        return SceneBuilder.Build();
    }

    [Fact]
    public void SendFramesTheBodyWithItsLittleEndianLengthAndKeepsThePassword()
    {
        Scene();
        var client = new FakeClient();
        // The non-ASCII character makes the prefix count matter: "päss" is 4 characters but 5
        // UTF-8 bytes.
        new Network(client, new Router()).Send(new JObject { ["command"] = "user.login", ["password"] = "päss" });

        byte[] sent = Assert.Single(client.Sent);
        string body = Encoding.UTF8.GetString(sent, 4, sent.Length - 4);
        // The prefix must equal the bytes after the 4-byte header, and the body must be compact
        // JSON with keys in insertion order.
        Assert.Equal(sent.Length - 4, BitConverter.ToInt32(sent, 0));
        Assert.Equal("{\"command\":\"user.login\",\"password\":\"päss\"}", body);
    }

    [Fact]
    public void TcpParsesFramesSplitAnywhereAndGoesOnWithoutAReceiver()
    {
        var tcp = new TCP();
        var got = new List<string>();
        tcp.SetReceiver(b => { got.Add(Encoding.UTF8.GetString(b)); return true; });
        // ParsePacket is private, so it is invoked by reflection with a (length, buffer) pair as
        // one socket read would give.
        MethodInfo parse = typeof(TCP).GetMethod("ParsePacket", BindingFlags.NonPublic | BindingFlags.Instance);

        // a is 11 bytes and b is 12; both are put in one buffer, and that one read must yield two
        // messages in order.
        byte[] a = Frame("{\"n\":1}"), b = Frame("{\"n\":22}");
        byte[] both = new byte[a.Length + b.Length];
        a.CopyTo(both, 0);
        b.CopyTo(both, a.Length);
        parse.Invoke(tcp, new object[] { both.Length, both });
        Assert.Equal(new[] { "{\"n\":1}", "{\"n\":22}" }, got);

        got.Clear();
        byte[] c = Frame("{\"n\":333}");
        // c is 13 bytes; the first 6 hold the header and 2 body bytes, so nothing may be delivered
        // until the other 7 arrive.
        byte[] first = c[..6], second = c[6..];
        parse.Invoke(tcp, new object[] { first.Length, first });
        Assert.Empty(got);
        parse.Invoke(tcp, new object[] { second.Length, second });
        Assert.Equal("{\"n\":333}", Assert.Single(got));

        got.Clear();
        // A whole frame followed by only 2 bytes of c's header: the split falls inside the length
        // prefix, which must be kept until the rest comes.
        byte[] d = a.Concat(c[..2]).ToArray();
        parse.Invoke(tcp, new object[] { d.Length, d });
        parse.Invoke(tcp, new object[] { c.Length - 2, c[2..] });
        Assert.Equal(new[] { "{\"n\":1}", "{\"n\":333}" }, got);

        got.Clear();
        // With the receiver cleared, frame a must be dropped without upsetting parsing, so b is
        // the only message the new receiver sees.
        tcp.SetReceiver();
        parse.Invoke(tcp, new object[] { a.Length, a });
        tcp.SetReceiver(m => { got.Add(Encoding.UTF8.GetString(m)); return true; });
        parse.Invoke(tcp, new object[] { b.Length, b });
        Assert.Equal("{\"n\":22}", Assert.Single(got));
    }

    [Fact]
    public void RouterParsesAndDispatchesAReplyToItsCommandActionAndEvent()
    {
        Scene();
        var router = new Router();
        // Only the first letter of the first two parts is capitalised (getgame becomes Getgame),
        // the last part stays as given, and a one-part command throws.
        Assert.Equal(new[] { "Chess", "Getgame", "response" }, router.Parse("chess.getgame.response"));
        Assert.Throws<Exception>(() => router.Parse("chess"));

        router.Register("chess.move");
        var client = new FakeClient();
        // Building Network is what installs the receiver on the client; the instance itself is not
        // kept.
        new Network(client, router);
        var listener = new Listener();
        BioApplication.Instance().GetEventManager().Add("chess.move.response", listener);

        // Only the registered command's reply reaches the listener; unregistered and unknown
        // commands still return true, and a message without a command returns false.
        Assert.True(client.Receiver(Encoding.UTF8.GetBytes("{\"command\":\"chess.move.response\",\"n\":5}")));
        Assert.True(client.Receiver(Encoding.UTF8.GetBytes("{\"command\":\"shop.move\",\"n\":6}")));
        Assert.True(client.Receiver(Encoding.UTF8.GetBytes("{\"command\":\"chess.nothing\",\"n\":7}")));
        Assert.False(client.Receiver(Encoding.UTF8.GetBytes("{\"n\":8}")));
        Assert.Equal(new[] { "chess.move.response:5" }, listener.Got);
    }

    [Fact]
    public void EventManagerAddsOnceRemovesAndResets()
    {
        var events = new EventManager();
        var a = new Listener();
        var b = new Listener();
        events.Add("x", a);
        // Adding the same listener twice must not double delivery: a gets x:1 once.
        events.Add("x", a);
        events.Add("x", b);
        events.Add("y", b);
        events.Send("x", new JObject { ["n"] = 1 });
        // After b is removed from x it hears no more x events, and an event with no listeners is
        // ignored.
        events.Remove("x", b);
        events.Send("x", new JObject { ["n"] = 2 });
        events.Send("nobody", new JObject { ["n"] = 3 });
        Assert.Equal(new[] { "x:1", "x:2" }, a.Got);
        Assert.Equal(new[] { "x:1" }, b.Got);

        // Reset drops every subscription, so the counts stay at 2 for a and 1 for b.
        events.Reset();
        events.Send("x", new JObject { ["n"] = 4 });
        events.Send("y", new JObject { ["n"] = 5 });
        Assert.Equal(2, a.Got.Count);
        Assert.Single(b.Got);
    }

    [Fact]
    public void WindowStackKeepsTheWindowUnderADialogAndSetRootClearsTheHistory()
    {
        Scene();
        SceneManager scene = SceneManager.Instance;
        scene.SetWindow("id.window.login");
        GameObject login = Hlp.GetController("id.window.login").gameObject;

        // A full window hides the one under it, while the popup dialog below opens over
        // registration and leaves it visible.
        scene.OpenWindow("id.window.registration");
        GameObject registration = Hlp.GetController("id.window.registration").gameObject;
        Assert.False(login.activeSelf);
        Assert.True(registration.activeSelf);

        scene.OpenWindow("id.window.popup");
        GameObject popup = Hlp.GetController("id.window.popup").gameObject;
        Assert.True(registration.activeSelf);
        Assert.True(popup.activeSelf);

        // Each close pops one level: first the popup goes, then login comes back and registration
        // hides.
        scene.CloseWindow();
        Assert.False(popup.activeSelf);
        Assert.True(registration.activeSelf);

        scene.CloseWindow();
        Assert.True(login.activeSelf);
        Assert.False(registration.activeSelf);

        scene.OpenWindow("id.window.registration");
        // SetWindow after a push clears the history, so closing leaves general shown and does not
        // bring login back.
        scene.SetWindow("id.window.general");
        Assert.False(registration.activeSelf);
        scene.CloseWindow();
        Assert.True(Hlp.GetController("id.window.general").gameObject.activeSelf);
        Assert.False(login.activeSelf);
    }

    [Fact]
    public void PluralFormsFollowTheLocaleAndTokensFillPlaceholders()
    {
        Scene();
        LocalesManager locales = LocalesManager.Instance;
        string[] forms = { "zero", "one", "few", "many", "rare" };
        // Expected ru forms: 1 and 21 differ (21 gives the fifth form), 11, 111 and 112 give
        // "many", 3 and 22 give "few".
        var ru = new Dictionary<int, string> { [0] = "zero", [1] = "one", [3] = "few", [5] = "many", [11] = "many", [21] = "rare", [22] = "few", [111] = "many", [112] = "many" };
        // Setting the private locale code switches the plural rule without loading a locale.
        typeof(LocalesManager).GetField("localeCode", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(locales, "ru");
        foreach (var pair in ru)
        {
            Assert.Equal(pair.Value, locales.Plural(pair.Key, forms));
        }
        // Under ru, 5 selects "many", which a three-form array lacks, so the call throws.
        Assert.Throws<Exception>(() => locales.Plural(5, new[] { "zero", "one", "few" }));

        typeof(LocalesManager).GetField("localeCode", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(locales, "en");
        // Under en, 7 gives the third form and 1 gives "one".
        Assert.Equal("few", locales.Plural(7, new[] { "zero", "one", "few" }));
        Assert.Equal("one", locales.Plural(1, forms));

        // Placeholders are filled by index from the array, and an unknown key comes back
        // unchanged.
        Assert.Equal("Wins: 5 of 9", locales.i18n("Wins: {0} of {1}", new[] { "5", "9" }));
        Assert.Equal("id.missing.key", locales.i18n("id.missing.key"));
    }

    [Fact]
    public void ValidationListsEmptyAndMismatchedFieldsAndDetectReturnsTheCode()
    {
        Scene();
        var errors = new List<string>();
        // Values are trimmed first, so blank input is empty while " a " passes and " secret"
        // matches "secret "; only failures add their message.
        Errors.ValidateEmpty("   ", "empty", errors);
        Errors.ValidateEmpty(" a ", "not listed", errors);
        Errors.ValidateMatch(" secret", "secret ", "not listed", errors);
        Errors.ValidateMatch("secret", "secret2", "mismatch", errors);
        Assert.Equal(new[] { "empty", "mismatch" }, errors);

        Assert.Equal(0, Errors.Detect(new JObject { ["result"] = 0 }));
        Assert.Equal(5, Errors.Detect(new JObject { ["result"] = 5 }));
        // A few 0.03-second frames let the popup open before it is checked.
        for (int i = 0; i < 3; i++)
        {
            Engine.Frame(0.03f);
        }
        Assert.True(Hlp.GetController("id.window.popup").gameObject.activeSelf);
        // A reply without "result" throws ArgumentNullException.
        Assert.Throws<ArgumentNullException>(() => Errors.Detect(new JObject()));
    }
}
