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
            int paul = Hlp.Session.GetId();
            using (Peer quinn = new Peer())
            {
                quinn.Ask("user.register", new { username = "quinn", password = "pw", email = "" });
                quinn.Ask("user.login", new { username = "quinn", password = "pw" });

                general.OnClickCreateGame();
                Until(() => Open(IWNewGame));
                Window<NewGameWindowController>(IWNewGame).ClickButtonGoBattle();
                Until(() => general.opponentSerachBar.activeSelf);
                quinn.Send("chess.join", new { id_order = paul });
                Until(() => Open(IWJoin));
                Window<JoinConfirmWindowController>(IWJoin).ClickAcceptButton();
                quinn.Send("chess.confirm", new { status = CTAccept });
                Until(() => Hlp.GeneralContentEquals(ICGameplay));

                quinn.Send("chess.resign", new { });
                Until(() => Hlp.Session.GetGoldCount() == 1109);
                Until(() => Flashed(Tr(R_DIAGRAM_READY)));
                Until(() => Open(IWFinish));
                Window<FinishWindowController>(IWFinish).ClickOnCloseGame();
                Until(() => general.digitAnimGolds.GetComponent<Text>().text == "1109");

                quinn.Ask("user.login", new { username = "paul", password = "pw" });
                Assert.Equal(Tr(R_TOO_MANY_LOGINS), Popup());
                Assert.Equal(Tr(R_DISCONNECTED), Window<PopupWindowController>(IWPopup).uiTitle.text);
                Assert.True(Open(IWLogin));
                Assert.False(Open(IWGeneral));
                Assert.False(Hlp.Session.IsLogin());
            }
        }
    }
}
