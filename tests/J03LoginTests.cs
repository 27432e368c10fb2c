/*
 * Logs in through the login window in four ways: a refused password, a password login with
 * remember-me, then guest and Facebook logins after restarts that keep stored data. Peers first
 * set up dave, erin and a message to dave, which the general window's counters later show. The
 * remembered name and password are checked right after the first restart, before the guest login.
 */
using SeldaLor;
using UnityEngine;
using Xunit;
using static SeldaLor.Constants;
using static Tests.Game;

namespace Tests
{
    /// <summary>J3: log in by name and password (remember me), guest and Facebook; a wrong password is refused; the general window shows balances, bonus and unread counters.</summary>
    public class J03LoginTests
    {
        [Fact]
        public void PasswordRememberGuestAndFacebook()
        {
            Start();
            using (Peer p = new Peer())
            {
                int dave = (int)p.Ask("user.register", new { username = "dave", password = "pw", email = "" })["id_user"];
                p.Ask("user.register", new { username = "erin", password = "pw", email = "" });
                p.Ask("user.login", new { username = "erin", password = "pw" });
                // This message from erin to dave is what the unread private message counter later
                // shows as 1.
                p.Ask("chat.send", new { id_receiver = dave, game_chat = 0, message = "hi", request_id = 0 });
            }
            LoginWindowController login = Window<LoginWindowController>(IWLogin);
            Assert.True(login.btnSocFacebook.gameObject.activeSelf && login.blockSocial.activeSelf);
            login.fieldUsername.text = "dave";
            login.fieldPassword.text = "wrong";
            login.ClickButtonLogin();
            Assert.Equal(Tr(EDLoginNotFound), Popup());
            CloseTop();
            Assert.False(Open(IWGeneral));

            // Remember-me is turned on before the successful login so that the restart below finds
            // the name and password already filled in.
            login.toggleRememberMe.isOn = true;
            login.OnToggleRemember();
            GeneralWindowController general = Login("dave", "pw");
            Until(() => Open(IWMoneyBonus));
            Assert.Equal(UIStr.Bonus(100), Window<PopupWindowController>(IWMoneyBonus).uiMessage.text);
            // The gold figure is waited for rather than asserted at once; the expected 1100 is
            // read after the bonus popup for 100 has opened.
            Until(() => general.digitAnimGolds.GetComponent<UnityEngine.UI.Text>().text == "1100");
            Assert.Equal("300", general.digitAnimDiamonds.GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal("1", general.unreadPmCounter.textTarget.text);
            Assert.True(general.unreadPmCounter.gameObject.activeSelf);
            Assert.Equal("3", general.unreadMissionCounter.textTarget.text);
            Assert.Equal("dave", PlayerPrefs.GetString("lastUsername"));

            Start(keepData: true);
            login = Window<LoginWindowController>(IWLogin);
            Assert.True(login.toggleRememberMe.isOn);
            Assert.Equal("dave", login.fieldUsername.text);
            Assert.Equal("pw", login.fieldPassword.text);

            login.ClickButtonLoginAsAnonym();
            Until(() => Open(IWGeneral));
            Assert.StartsWith("guest", Hlp.Session.GetUsername());
            // The guest login reports method 1 here, and the Facebook login below reports 2.
            Assert.Equal(1, Hlp.Session.GetLoginMethod());

            Start(keepData: true);
            Window<LoginWindowController>(IWLogin).ClickLoginWithFacebook();
            Until(() => Open(IWGeneral));
            Assert.StartsWith("facebook", Hlp.Session.GetUsername());
            Assert.StartsWith("facebook:", Hlp.Session.GetLastSocial());
            Assert.Equal(2, Hlp.Session.GetLoginMethod());
        }
    }
}
