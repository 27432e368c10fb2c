/*
 * Drives the registration window through four submissions: all fields empty, passwords that
 * differ, a name already taken and a valid one. A peer registers "taken" beforehand so the third
 * submission meets a real duplicate. Field values carry over between submissions, so each step
 * sets only the fields it changes. Each refusal's popup is closed before the next submission.
 */
using SeldaLor;
using Xunit;
using static SeldaLor.Constants;
using static Tests.Game;

namespace Tests
{
    /// <summary>J2: registration lists empty fields and mismatched passwords in a popup, refuses a taken name, then logs in.</summary>
    public class J02RegisterTests
    {
        const string Prefix = "id.error.description.client.registration.";

        [Fact]
        public void ValidatesRefusesTakenNameThenLogsIn()
        {
            Start();
            using (Peer p = new Peer())
            {
                Assert.Equal(0, (int)p.Ask("user.register", new { username = "taken", password = "x", email = "t@example.org" })["result"]);
            }
            Window<LoginWindowController>(IWLogin).OpenWindow(IWRegistration);
            Until(() => Open(IWRegistration));
            RegistrationWindowController reg = Window<RegistrationWindowController>(IWRegistration);

            reg.ClickButtonRegister();
            string message = Popup();
            // All four empty-field messages come together in one popup, so each one is looked for
            // inside the whole text.
            foreach (string key in new[] { "username.empty", "email.empty", "password.empty", "password.confirm.empty" })
            {
                Assert.Contains(Tr(Prefix + key), message);
            }
            Assert.Equal(Tr(ETRegistration), Window<PopupWindowController>(IWPopup).uiTitle.text);
            CloseTop();

            reg.fieldUsername.text = "carol";
            reg.fieldEmail.text = "carol@example.org";
            reg.fieldPassword.text = "one";
            reg.fieldPasswordConfirm.text = "two";
            reg.ClickButtonRegister();
            // Only the mismatch is left, so the popup holds that message alone, ending in a
            // newline.
            Assert.Equal(Tr(Prefix + "password.confirm.not.match") + "\n", Popup());
            CloseTop();

            reg.fieldPasswordConfirm.text = "one";
            // The passwords now match, so the only fault left is the name the peer registered.
            reg.fieldUsername.text = "taken";
            reg.ClickButtonRegister();
            Assert.Equal(Tr(EDRegistrationNotUnique), Popup());
            CloseTop();
            Assert.False(Open(IWGeneral));

            reg.fieldUsername.text = "carol";
            reg.ClickButtonRegister();
            Until(() => Open(IWGeneral));
            Assert.Equal("carol", Hlp.Session.GetUsername());
            // A successful registration also empties the form.
            Assert.Equal(string.Empty, reg.fieldUsername.text);
            Assert.Equal(string.Empty, reg.fieldPassword.text);
        }
    }
}
