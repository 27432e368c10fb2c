/*
 * Checks that after the server restarts, each player logs in again by the method last used. A
 * guest uses method 1 and a Facebook player method 2, keeping the same social uid. Reconnect holds
 * the shared steps: stopping the server, waiting for the reconnect window, restarting, and waiting
 * until the same user id is back online.
 */
using SeldaLor;
using Xunit;
using static SeldaLor.Constants;
using static Tests.Game;

namespace Tests
{
    /// <summary>SceneManager.Connected with LoginWindowController: after a reconnect the guest logs in again by device id and the Facebook player by the social uid.</summary>
    public class LoginRetryTests
    {
        static void Reconnect(int id)
        {
            // The money bonus window shown after login is closed first.
            Until(() => Open(IWMoneyBonus));
            CloseTop();
            Backend.Stop();
            Until(() => Open(IWAutoEnter));
            StartServer();
            Until(() => !Open(IWAutoEnter) && Backend.Online(id));
            // The user must be the same account, not a new one.
            Assert.Equal(id, Hlp.Session.GetId());
        }

        [Fact]
        public void GuestAndFacebookLogInAgainByTheirMethod()
        {
            Start();
            Window<LoginWindowController>(IWLogin).ClickButtonLoginAsAnonym();
            Until(() => Open(IWGeneral));
            Reconnect(Hlp.Session.GetId());
            Assert.Equal(1, Hlp.Session.GetLoginMethod());

            // The game restarts with keepData set for the Facebook login.
            Start(keepData: true);
            Window<LoginWindowController>(IWLogin).ClickLoginWithFacebook();
            Until(() => Open(IWGeneral));
            string uid = Hlp.Session.GetLastSocial();
            Reconnect(Hlp.Session.GetId());
            Assert.Equal(2, Hlp.Session.GetLoginMethod());
            // The Facebook player logs in again with the same social uid.
            Assert.Equal(uid, Hlp.Session.GetLastSocial());
        }
    }
}
