/*
 * Checks server pushes to a logged-in player, paul. Paul plays rival quinn, who resigns. The gold
 * transfer, the analysis-ready notice and the finish window arrive, and the general window's gold
 * shows the new sum. quinn's connection then logs in as paul, which ends paul's session with a
 * disconnect popup and returns to login.
 */
using SeldaLor;
using UnityEngine.UI;
using Xunit;
using static SeldaLor.Constants;
using static Tests.Game;

namespace Tests
{
    /// <summary>J22: server pushes: a balance transfer (the bet won), the analysis-ready notice, and the session ended by a login elsewhere.</summary>
    public class J22PushTests
    {
        [Fact]
        public void TransferDiagramAndExit()
        {
            Start();
            GeneralWindowController general = Player("paul");
            using (Rival quinn = new Rival("quinn"))
            {
                Rival.Begin(general, quinn);
                quinn.Send("chess.resign", new { });
                // The won bet's transfer sets the session gold to 1109 before the finish window
                // closes.
                Until(() => Hlp.Session.GetGoldCount() == 1109);
                Until(() => Flashed(Tr(R_DIAGRAM_READY)));
                Until(() => Open(IWFinish));
                Window<FinishWindowController>(IWFinish).ClickOnCloseGame();
                Until(() => general.digitAnimGolds.GetComponent<Text>().text == "1109");

                // A second login as paul from another connection ends this session.
                quinn.Ask("user.login", new { username = "paul", password = "pw" });
                Assert.Equal(Tr(R_TOO_MANY_LOGINS), Popup());
                Assert.Equal(Tr(R_DISCONNECTED), Window<PopupWindowController>(IWPopup).uiTitle.text);
                Assert.True(Open(IWLogin));
                Assert.False(Open(IWGeneral));
                // Paul is left logged out, with the login window shown and the general window
                // closed.
                Assert.False(Hlp.Session.IsLogin());
            }
        }
    }
}
