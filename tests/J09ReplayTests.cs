using System.Linq;
using SeldaLor;
using Xunit;
using static SeldaLor.Constants;
using static Tests.Game;

namespace Tests
{
    /// <summary>Games between Peers: start one from an order, play moves given as "e2e4", read what the board shows.</summary>
    public static class PeerGames
    {
        /// <summary>White's order joined by Black, both accept; the game id.</summary>
        public static int Start(Rival white, Rival black, params string[] moves)
        {
            white.Ask("chess.create", new { bet = 10, bet_type = MTGold, min_time = 5, max_time = 5, min_rating = 0, max_rating = 5000 });
            black.Send("chess.join", new { id_order = white.Id });
            white.Wait("chess.join.response");
            black.Wait("chess.join.response");
            white.Send("chess.confirm", new { status = CTAccept });
            black.Send("chess.confirm", new { status = CTAccept });
            white.Wait("chess.start");
            int id = (int)black.Wait("chess.start")["id_game"];
            for (int i = 0; i < moves.Length; i++)
            {
                (i % 2 == 0 ? white : black).Move(moves[i].Substring(0, 2), moves[i].Substring(2, 2));
                white.Wait("chess.move.response");
                black.Wait("chess.move.response");
            }
            return id;
        }

        /// <summary>The FEN letter of the piece the board shows on a square, '.' for none (after a frame has run the destroys).</summary>
        public static char At(string square)
        {
            Frame();
            return Rival.Shown(Gameplay(), square);
        }

        public static ContentGamePlay Gameplay()
        {
            return (ContentGamePlay)Window<GeneralWindowController>(IWGeneral).GetContent(ICGameplay);
        }
    }

    /// <summary>J9: a player's past games from the profile, open one and step through its moves.</summary>
    public class J09ReplayTests
    {
        [Fact]
        public void OpenAnotherPlayersReplayAndStep()
        {
            Start();
            Rival amy = new Rival("amy"), bob = new Rival("bob");
            using (amy)
            using (bob)
            {
                PeerGames.Start(amy, bob, "f2f3", "e7e5", "g2g4", "d8h4");
            }
            GeneralWindowController general = Player("cleo");
            ContentEnemyProfile enemy = (ContentEnemyProfile)general.GetContent(ICEnemyProfile);
            enemy.GetProfileView().Init(bob.Id, 2);
            general.SetContent(ICEnemyProfile);
            enemy.OnClickReplays();
            ProReplaysListView list = ((ContentReplays)general.GetContent(ICReplays)).replaysListView;
            Until(() => list.GetComponentsInChildren<ProReplayModel>().Length == 1);
            ProReplayModel row = list.GetComponentInChildren<ProReplayModel>();
            Assert.Equal("amy — bob  0-1", row.textFirstLine.text);

            row.OnClickItemButton();
            Until(() => Hlp.GeneralContentEquals(ICGameplay) && Hlp.Chess.IsReplay());
            ContentGamePlay play = PeerGames.Gameplay();
            Assert.Equal(Tr(R_BLACK_WON) + ". " + Tr(R_CHECKMATED), play.textStatus.text);
            Assert.Equal('q', PeerGames.At("h4"));
            string clock = play.playerBar.textTimer.text;

            play.OnClickActions();
            Until(() => Open(IWReplayActions));
            play.ReplayFirst();
            Assert.Equal("P.", PeerGames.At("f2") + "" + PeerGames.At("f3"));
            Frames(40);
            Assert.Equal(clock, play.playerBar.textTimer.text);

            ProfileBoxWindowController box = Window<ProfileBoxWindowController>(IWProfileBox);
            box.GetProfileView().Init(amy.Id);
            Assert.True(box.GetProfileView().btnFight.interactable);
        }

        /// <summary>Each step shows the position after that many moves with its captured pieces and turn; first and last clamp.</summary>
        [Fact]
        public void StepsBackAndForthWithClamps()
        {
            Start();
            int game;
            using (Rival dan = new Rival("dan"), edna = new Rival("edna"))
            {
                game = PeerGames.Start(dan, edna, "e2e4", "d7d5", "e4d5", "d8d5");
                dan.Send("chess.resign", new { });
                dan.Wait("chess.finish");
            }
            Player("fred");
            Hlp.Request.DoGetReplayInfo(Hlp.Callback, game);
            Until(() => Hlp.Chess.IsReplay() && Hlp.GeneralContentEquals(ICGameplay));
            ContentGamePlay play = PeerGames.Gameplay();
            Assert.Equal("..q.. 1 1", Shown(play));
            play.ReplayNext();
            Assert.Equal("..q.. 1 1", Shown(play));
            play.ReplayPrev();
            Assert.Equal("..P.q 0 1", Shown(play));
            Assert.True(play.enemyBar.imageTurnMarker.gameObject.activeSelf);
            play.ReplayFirst();
            play.ReplayPrev();
            Assert.Equal("P..pq 0 0", Shown(play));
            Assert.True(play.playerBar.imageTurnMarker.gameObject.activeSelf);
            play.ReplayNext();
            Assert.Equal(".P.pq 0 0", Shown(play));
            play.ReplayLast();
            Assert.Equal("..q.. 1 1", Shown(play));
        }

        /// <summary>What the board shows on e2, e4, d5, d7, d8, then the groups of captured white and black pieces.</summary>
        static string Shown(ContentGamePlay play)
        {
            return string.Concat(new[] { "e2", "e4", "d5", "d7", "d8" }.Select(PeerGames.At))
                + " " + play.whiteDeadPool.transform.childCount + " " + play.blackDeadPool.transform.childCount;
        }
    }
}
