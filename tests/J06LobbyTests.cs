/*
 * Shows orders placed by other clients in ann's lobby list and joins one of them through the
 * confirmation window. Rows counts only the pooled row views that are in use, so free views kept
 * in the pool never add to the lobby's size. The test waits on each change a peer causes, because
 * every change starts on another client.
 */
using System.Collections.Generic;
using System.Linq;
using SeldaLor;
using Xunit;
using static SeldaLor.Constants;
using static Tests.Game;

namespace Tests
{
    /// <summary>J6: other players' orders come, block and go in the lobby; join one; the owner declines once, then both confirm.</summary>
    public class J06LobbyTests
    {
        /// <summary>The rows the lobby shows (pool views in use).</summary>
        public static List<ProOrderPooledView> Rows(ProOrderListView list)
        {
            return list.GetComponentsInChildren<ProOrderPooledView>().Where(v => !v.IsFree()).ToList();
        }

        [Fact]
        public void OrdersComeBlockGoJoinAndConfirm()
        {
            Start();
            Rival bob = new Rival("bob"), carl = new Rival("carl");
            ProOrderListView list = ((ContentLobby)Player("ann").GetContent(ICGame)).orderList;
            bob.Ask("chess.create", new { bet = 50, bet_type = MTGold, min_time = 10 });
            Until(() => Rows(list).Count == 1);
            ProOrderPooledView row = Rows(list)[0];
            Assert.Equal(("bob", "1200", UIStr.ShortTime(10), "50"), (row.uiUsername.text, row.uiRating.text, row.uiTime.text, row.uiBet.text));
            // carl joins bob's order, which is addressed by bob's user id, and this disables Play
            // on that row until carl cancels his confirmation.
            carl.Send("chess.join", new { id_order = bob.Id });
            Until(() => !row.btnPlay.interactable);
            carl.Send("chess.confirm", new { status = CTCancel });
            Until(() => row.btnPlay.interactable);
            carl.Ask("chess.create", new { bet = 10, bet_type = MTDiamond, min_time = 5 });
            Until(() => Rows(list).Count == 2);
            // Cancelling carl's own order removes only his row. bob's row, still held in row,
            // stays for the join below.
            carl.Ask("chess.cancel", new { });
            Until(() => Rows(list).Count == 1);

            row.OnClickPlay();
            Until(() => Open(IWJoin));
            JoinConfirmWindowController join = Window<JoinConfirmWindowController>(IWJoin);
            Assert.Equal(("bob", Tr("id.str.normal.attack")), (join.enemyCardView.textUsername.text, join.textTitle.text));
            bob.Send("chess.confirm", new { status = CTCancel });
            // A cancel from the owner shows first on the enemy state and then closes the window.
            // After that the same row can be played again.
            Until(() => join.enemyStateView.stateCancel.activeSelf);
            Until(() => !Open(IWJoin));
            row.OnClickPlay();
            Until(() => Open(IWJoin));
            join.ClickAcceptButton();
            Until(() => join.playerStateView.stateApply.activeSelf);
            bob.Send("chess.confirm", new { status = CTAccept });
            Until(() => Hlp.GeneralContentEquals(ICGameplay) && !Open(IWJoin));
            Assert.Equal((bob.Id, ChessDotNet.Player.Black), (Hlp.Chess.GetEnemyId(), Hlp.Chess.GetSide()));
        }
    }
}
