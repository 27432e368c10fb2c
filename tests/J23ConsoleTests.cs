/*
 * Checks the developer console in debug mode. After logging in, the console log shows raw packets
 * with the password masked. A test command, a raw JSON request and "exit" are then sent from the
 * bar.
 */
using Host;
using SeldaLor;
using Xunit;
using static SeldaLor.Constants;
using static Tests.Game;

namespace Tests
{
    /// <summary>J23: in debug mode the developer console shows the raw packets and runs test commands and raw requests.</summary>
    public class J23ConsoleTests
    {
        [Fact]
        public void TestCommandsAndRawPackets()
        {
            Start(debug: true);
            DeveloperBar bar = Inspector.Find<DeveloperBar>();
            Assert.True(bar.gameObject.activeInHierarchy);
            using (Peer p = new Peer())
            {
                // vera is registered through a separate connection, closed before the client logs
                // in.
                p.Ask("user.register", new { username = "vera", password = "secret-pw", email = "" });
            }
            UnityEngine.UI.Text log = Hlp.Scene.textDevMsg;
            Login("vera", "secret-pw");
            Assert.Contains("\"user.login\"", log.text);
            Assert.Contains("***", log.text);
            // The login packet appears in the log with the password masked as "***".
            Assert.DoesNotContain("secret-pw", log.text);
            // The bets must load before commands are sent.
            Until(() => Hlp.Session.GetBets() != null);

            bar.inputField.text = "test.gold";
            bar.SendButtonClick();
            // The "test.gold" command sets the gold to 1000.
            Until(() => Hlp.Session.GetGoldCount() == 1000);

            // Raw JSON is sent as a request, and its response shows in the log.
            bar.inputField.text = "{\"command\":\"chess.getbets\"}";
            bar.SendButtonClick();
            Until(() => log.text.Contains("chess.getbets.response"));

            bar.inputField.text = "exit";
            bar.SendButtonClick();
            // "exit" ends the session with the same popup as a login elsewhere.
            Assert.Equal(Tr(R_TOO_MANY_LOGINS), Popup());
            Assert.True(Open(IWLogin));
        }
    }
}
