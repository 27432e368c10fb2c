/*
 * Watches a game between two peers from a third client and checks the spectator list, the moves, a
 * take-back, leaving and coming back, and the end of the game. A second test checks that the
 * watcher's own game starting ends the watching. Watch opens the live games tab and the first row
 * in it. WaitWatchers reads a player's watcher counts until the expected one arrives, so counts
 * sent on the way are skipped.
 */
using SeldaLor;
using Xunit;
using static SeldaLor.Constants;
using static Tests.Game;

namespace Tests
{
    /// <summary>J10: the live games list, watch one with its moves and spectators, leave, watch again, the finish.</summary>
    public class J10LiveTests
    {
        [Fact]
        public void WatchLeaveAndSeeTheFinish()
        {
            Start();
            using (Rival amy = new Rival("amy"), bob = new Rival("bob"))
            {
                PeerGames.Start(amy, bob);
                GeneralWindowController general = Player("cleo");
                ContentGamePlay play = PeerGames.Gameplay();
                Assert.Equal("amy (1200) — bob (1200)", Watch(general));
                WaitWatchers(amy, 1);
                Until(() => play.spectatorsView.IsClosed() && play.spectatorsView.list.transform.childCount == 1);
                Assert.Equal(Hlp.i18n("id.str.total.viewers", "1"), play.spectatorsView.textCounter.text);
                // A spectator is in neither a game nor a replay, and amy cannot be challenged
                // while she is playing.
                Assert.False(Hlp.Chess.IsGame() || Hlp.Chess.IsReplay());
                Window<ProfileBoxWindowController>(IWProfileBox).profileView.Init(amy.Id);
                Assert.False(Window<ProfileBoxWindowController>(IWProfileBox).profileView.btnFight.interactable);

                play.spectatorsView.Open();
                Until(() => !play.spectatorsView.IsClosed());
                Assert.Equal("cleo", play.spectatorsView.GetComponentInChildren<ProSpectatorModel>().username.text);
                play.spectatorsView.Close();
                Until(() => !play.spectatorsView.gameObject.activeSelf);

                amy.Move("e2", "e4");
                Until(() => PeerGames.At("e4") == 'P');
                Assert.True(play.enemyBar.imageTurnMarker.gameObject.activeSelf);
                // amy asks for a take-back and bob agrees, which must return e2 and e4 on the
                // watched board to the start position.
                amy.Send("chess.abort", new { status = ACRequestSend });
                bob.Wait("chess.abort.response");
                bob.Send("chess.abort", new { status = ACRequestAgree });
                Until(() => PeerGames.At("e2") == 'P' && PeerGames.At("e4") == '.');
                amy.Move("d2", "d4");
                Until(() => PeerGames.At("d4") == 'P');

                // Switching away from the gameplay content leaves the game, which drops amy's
                // watcher count to 0.
                general.SetContent(ICGame);
                WaitWatchers(amy, 0);
                Watch(general);
                // On watching again the board already shows amy's d4, so the current position is
                // loaded when cleo rejoins.
                Until(() => PeerGames.At("d4") == 'P');
                WaitWatchers(amy, 1);
                bob.Send("chess.resign", new { });
                Until(() => play.textStatus.text == Tr(R_WHITE_WON) + ". " + Tr(R_RESIGNED));
                string clock = play.enemyBar.textTimer.text;
                // Forty frames after the finish the enemy's clock must not have moved.
                Frames(40);
                Assert.Equal(clock, play.enemyBar.textTimer.text);

                // The status is cleared before the spectator view is requested again, so the
                // finished state it shows must come from that request.
                play.textStatus.text = "";
                Hlp.Request.DoGetSpectatorView(Hlp.Callback, Hlp.Chess.GetGameId());
                Until(() => play.textStatus.text == Tr(R_WHITE_WON) + ". " + Tr(R_RESIGNED));
                Assert.True(Hlp.Chess.IsEndGame());
            }
        }

        [Fact]
        public void OwnGameStartingEndsWatching()
        {
            Start();
            using (Rival eve = new Rival("eve"), fay = new Rival("fay"), gus = new Rival("gus"))
            {
                PeerGames.Start(eve, fay);
                GeneralWindowController general = Player("hal");
                general.OnClickCreateGame();
                Until(() => Open(IWNewGame));
                Window<NewGameWindowController>(IWNewGame).ClickButtonGoBattle();
                Until(() => general.opponentSerachBar.activeSelf);
                Watch(general);
                WaitWatchers(eve, 1);

                // gus joins hal's order, which takes hal's user id as its order id.
                gus.Send("chess.join", new { id_order = Hlp.Session.GetId() });
                Until(() => Open(IWJoin));
                Window<JoinConfirmWindowController>(IWJoin).ClickAcceptButton();
                gus.Send("chess.confirm", new { status = CTAccept });
                Until(() => Hlp.Chess.IsGame());
                // Once hal's own game starts, eve is told that hal no longer watches.
                WaitWatchers(eve, 0);
            }
        }

        /// <summary>The live games tab (its list loads when shown), then the first row.</summary>
        static string Watch(GeneralWindowController general)
        {
            general.SetContent(ICOnlineGames);
            ProOnlineGameModel row = null;
            // row is set inside the condition, so the row found on the passing check is the one
            // clicked.
            Until(() => (row = general.GetComponentInChildren<ProOnlineGameModel>()) != null);
            row.OnClickItemButton();
            Until(() => Hlp.GeneralContentEquals(ICGameplay) && Hlp.Chess.IsValidGame());
            return row.textFirstLine.text;
        }

        static void WaitWatchers(Peer player, int count)
        {
            // Each pass takes the next watchers response from player; earlier counts are read and
            // dropped until one equals count.
            while ((int)player.Wait("chess.watchers.response")["users_count"] != count)
            {
            }
        }
    }
}
