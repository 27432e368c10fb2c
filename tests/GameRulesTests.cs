/*
 * Runs end-to-end game checks: the app's real windows are driven frame by frame while a Rival, a
 * second client speaking the protocol, plays the other side. Rival logs in when constructed and
 * sends moves as board coordinates, and its static helpers tap, drag and read squares of the shown
 * board through the game's own view handlers. Begin takes a logged-in player through order, join
 * and confirm into a game as White. Play alternates sides by the move count and waits after each
 * move, so moves must be given in turn order.
 */
using System.Linq;
using Host;
using Newtonsoft.Json.Linq;
using SeldaLor;
using UnityEngine;
using VelveLia;
using Xunit;
using static SeldaLor.Constants;
using static Tests.Game;
using static Tests.Rival;

namespace Tests
{
    /// <summary>The other player of the game tests (a Peer logged in) and the board helpers.</summary>
    public class Rival : Peer
    {
        public readonly int Id;

        public Rival(string name)
        {
            // The constructor blocks on both replies; Wait throws if no message comes for 10
            // seconds, and the id is read from id_user.
            Ask("user.register", new { username = name, password = "pw", email = "" });
            Id = (int)Ask("user.login", new { username = name, password = "pw" })["id_user"];
        }

        public void Move(string from, string to)
        {
            // Square names become Position X and Y, sent as from and to coordinates followed by a
            // 0.
            ChessDotNet.Position a = new ChessDotNet.Position(from), b = new ChessDotNet.Position(to);
            Send("chess.move", new { move = new[] { a.X, a.Y, b.X, b.Y, 0 } });
        }

        /// <summary>A tap on a square of the shown board, through the board's own handler.</summary>
        public static void Tap(string square)
        {
            Inspector.Find<ProBoardView>().OnPointerClick(Inspector.Pointer(square));
        }

        /// <summary>A drag of the piece on a square to another, through the piece's own handlers.</summary>
        public static void Drag(string from, string to)
        {
            // The piece view is found by a name built from its square; begin, drag and end get
            // pointers on the squares, so the drop lands on "to".
            UIChessPiece piece = (UIChessPiece)Inspector.Target("UIChessPiece#" + from);
            piece.OnBeginDrag(Inspector.Pointer(from));
            piece.OnDrag(Inspector.Pointer(to));
            piece.OnEndDrag(Inspector.Pointer(to));
        }

        /// <summary>Moves from the current position, each waited for: White's (the player's) by two taps, Black's by the rival.</summary>
        public static void Play(Rival rival, params string[] moves)
        {
            foreach (string m in moves)
            {
                int n = Hlp.Chess.GetMovesCount();
                // An even count means White, the player, is to move, by tapping source then
                // target; odd means the rival moves, so a null rival works only for White moves.
                if (n % 2 == 0)
                {
                    Tap(m.Substring(0, 2));
                    Tap(m.Substring(2));
                }
                else
                {
                    rival.Move(m.Substring(0, 2), m.Substring(2));
                }
                // Waiting for the count to grow keeps the next move's parity right; a refused move
                // times out here.
                Until(() => Hlp.Chess.GetMovesCount() == n + 1);
            }
        }

        /// <summary>The piece a square of the shown board holds (FEN letter, '.' when empty).</summary>
        public static char Shown(ContentGamePlay play, string square)
        {
            // Piece views are named after their square, so no match means the square is empty.
            UIChessPiece view = play.boardView.figuresWrapper.GetComponentsInChildren<UIChessPiece>().FirstOrDefault(v => v.name == square);
            return view == null ? '.' : view.PieceModel.GetFenCharacter();
        }

        /// <summary>The player's order from the order window (10 gold), joined by the rival, both confirm: the game shown, the player White.</summary>
        public static ContentGamePlay Begin(GeneralWindowController general, Rival rival)
        {
            // Each step waits for what it opens: the new-game dialog, the search bar, the join
            // dialog, then gameplay with the join dialog gone.
            general.OnClickCreateGame();
            Until(() => Open(IWNewGame));
            Window<NewGameWindowController>(IWNewGame).ClickButtonGoBattle();
            Until(() => general.opponentSerachBar.activeSelf);
            // The rival joins with id_order set to the player's session id.
            rival.Send("chess.join", new { id_order = Hlp.Session.GetId() });
            Until(() => Open(IWJoin));
            Window<JoinConfirmWindowController>(IWJoin).ClickAcceptButton();
            rival.Send("chess.confirm", new { status = CTAccept });
            Until(() => Hlp.GeneralContentEquals(ICGameplay) && !Open(IWJoin));
            // Waiting for chess.start means the rival's side has begun before any move is sent.
            rival.Wait("chess.start");
            return (ContentGamePlay)general.GetContent(ICGameplay);
        }
    }

    /// <summary>Rules the game jobs rest on: lobby merging, the finish message, a watcher's board, answers to offers, drag, promotion.</summary>
    public class GameRulesTests
    {
        [Fact]
        public void LobbyMergesOrdersInAPoolOfEight()
        {
            Start();
            Counter orders = new Counter();
            // The order-list reply shows the lobby has loaded before the test pushes its own
            // updates.
            Hlp.Request.Listen("chess.orders.response", orders);
            ContentLobby lobby = (ContentLobby)Player("ann").GetContent(ICGame);
            Until(() => orders.Count > 0);
            Frames(2);
            System.Func<string> shown = () => string.Join(",", J06LobbyTests.Rows(lobby.orderList).Select(r => r.uiUsername.text).OrderBy(x => x));
            System.Func<string, bool> open = name => J06LobbyTests.Rows(lobby.orderList).First(r => r.uiUsername.text == name).btnPlay.interactable;
            System.Action<string, int[], int> push = (action, ids, status) =>
            {
                // Each push hands orders straight to the lobby's Receive, as a listen update
                // unless another action is given, then runs 30 frames.
                lobby.Receive(action ?? "chess.listen.response", new JObject { ["data"] = new JArray(ids.Select(id => new JObject { ["id"] = id, ["status"] = status, ["username"] = "u" + id,
                    ["rating"] = "1200", ["min_time"] = 5, ["bet"] = "10", ["bet_type"] = MTGold, ["reputation"] = 100 })) });
                Frames(30);
            };
            // The player's own order is not listed and the pool holds eight, so 109 waits; a
            // blocked update for unknown 110 adds nothing.
            push(null, new[] { Hlp.Session.GetId(), 101, 102, 103, 104, 105, 106, 107, 108, 109 }, OSNew);
            push(null, new[] { 110 }, OSBlocked);
            Assert.Equal("u101,u102,u103,u104,u105,u106,u107,u108", shown());
            // Blocking 109, 101 and 102, then unblocking 102, leaves 101's play button off and
            // 102's on.
            push(null, new[] { 109, 101, 102 }, OSBlocked);
            push(null, new[] { 102 }, OSUnblocked);
            Assert.Equal((false, true), (open("u101"), open("u102")));
            // Deleting 103 frees a slot, which 109 fills still blocked.
            push(null, new[] { 103 }, OSDeleted);
            Assert.Equal("u101,u102,u104,u105,u106,u107,u108,u109", shown());
            Assert.False(open("u109"));
            // A full orders reply replaces the list: without 103 and 109 only seven rows remain.
            push("chess.orders.response", new[] { 101, 102, 104, 105, 106, 107, 108 }, OSNew);
            Assert.Equal("u101,u102,u104,u105,u106,u107,u108", shown());

            ProOrderPooledView row = J06LobbyTests.Rows(lobby.orderList).First(r => r.uiUsername.text == "u104");
            float x = row.GetComponent<RectTransform>().anchoredPosition.x;
            JObject gone = new JObject { ["id"] = 104, ["status"] = OSDeleted };
            // The same delete sent twice mid-slide must leave the row at its original x once it
            // settles.
            row.Refresh(gone);
            Frames(5);
            row.Refresh(gone);
            Frames(60);
            Assert.Equal(x, row.GetComponent<RectTransform>().anchoredPosition.x);
        }

        [Fact]
        public void OrderRowReplacedAfterItsSlideAndRemovedAfterAReplace()
        {
            Start();
            ProOrderView view = new GameObject("order").AddComponent<ProOrderView>();
            System.Func<Component, Component> fill = null;
            // Recursively gives each public Component field a new GameObject's component, so the
            // view has every reference it uses without a prefab.
            fill = c =>
            {
                foreach (System.Reflection.FieldInfo f in c.GetType().GetFields().Where(f => typeof(Component).IsAssignableFrom(f.FieldType)))
                    f.SetValue(c, fill(new GameObject(f.Name).AddComponent(f.FieldType)));
                return c;
            };
            fill(view);
            view.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 50);
            view.ReplaceOrder(new JObject { ["id"] = 7, ["status"] = OSBlocked, ["username"] = "u7", ["rating"] = "1200", ["min_time"] = 5, ["bet"] = "10", ["bet_type"] = MTGold, ["reputation"] = 100 });
            // Closing destroys the row; Unity's == then treats the view as null while its text and
            // disabled play button can still be read.
            view.ClickOnClose();
            Until(() => view == null);
            Assert.Equal(("u7", false), (view.uiUsername.text, view.btnPlay.interactable));
        }

        [Fact]
        public void FinishMessageByWinnerAndStatus()
        {
            Start();
            Player("finn");
            int me = Hlp.Session.GetId();
            FinishWindowController finish = Window<FinishWindowController>(IWFinish);
            string win = Tr("id.str.you.are.win"), lose = Tr("id.str.you.are.lose");
            // Cases of winner, status and text: the winner picks win or lose, the status adds a
            // reason, a cancel shows the loss alone and a draw with winner 0 the draw text.
            foreach (var (winner, status, text) in new[] { (me, FSCheckMate, win + ". " + Tr(R_CHECKMATED)), (me, FSResigned, win + ". " + Tr("id.str.resigned.enemy")),
                (99, FSTimeOut, lose + ". " + Tr(R_TIME_IS_LOST)), (99, FSResigned, lose + ". " + Tr("id.str.resigned.you")), (99, FSCanceled, lose), (0, FSDraw, Tr(R_DRAW)) })
            {
                // Two cards, opponent 99 and a copy carrying the player's id, so Populate has both
                // sides.
                JObject card = JObject.Parse("{id:99,username:'x',rating:1,level:1,age:0,reputation:1,vip:false,country_str:'',rank:'',country_flag:'',avatar:''}");
                finish.Populate(JObject.FromObject(new { id_game = 1, id_opponent = 99, data = new[] { card, new JObject(card) { ["id"] = me } }, winner, status,
                    d_rating = 0, bet = 10, bet_type = MTGold, winner_bonus = 0, d_xp = 10, wh_wins = 0, bl_wins = 0 }));
                Assert.Equal(text, finish.textResultMsg.text);
            }
        }

        [Fact]
        public void WatcherFollowsMovesTakeBackAndFinish()
        {
            Start();
            Rival bob = new Rival("walt"), carl = new Rival("will");
            ContentGamePlay play = (ContentGamePlay)Player("wendy").GetContent(ICGameplay);
            // The player watches as a spectator a game between two rivals opened with e2e4.
            int game = PeerGames.Start(bob, carl, "e2e4");
            Hlp.Request.DoGetSpectatorView(Hlp.Callback, game);
            Until(() => Hlp.GeneralContentEquals(ICGameplay) && Hlp.Chess.GetMovesCount() == 1);
            carl.Move("e7", "e5");
            Until(() => Hlp.Chess.GetMovesCount() == 2);
            // A take-back: carl asks, bob sees the request and agrees, and the watcher's board
            // returns to one move.
            carl.Send("chess.abort", new { status = ACRequestSend });
            bob.Wait("chess.abort.response");
            bob.Send("chess.abort", new { status = ACRequestAgree });
            Until(() => Hlp.Chess.GetMovesCount() == 1);
            // e5 empty, the black pawn back on e7 and the white pawn still on e4.
            Assert.Equal(('.', 'p', 'P'), (Shown(play, "e5"), Shown(play, "e7"), Shown(play, "e4")));
            // A resignation seen by a watcher sets the status text but opens no finish window.
            bob.Send("chess.resign", new { });
            Until(() => play.textStatus.text == Tr(R_BLACK_WON) + ". " + Tr(R_RESIGNED));
            Assert.False(Open(IWFinish));
        }

        [Fact]
        public void AnswersDragAndPromotion()
        {
            Start();
            Rival bob = new Rival("pete");
            ContentGamePlay play = Begin(Player("pam"), bob);
            ConfirmWindowController confirm = Window<ConfirmWindowController>(IWConfirmAction);
            Play(bob, "e2e4");
            // A declined draw offer reaches the rival as a cancel status.
            bob.Send("chess.draw", new { status = ACRequestSend });
            Until(() => Open(IWConfirmAction));
            Assert.Equal(Tr(R_REQUEST_DRAW_CLI), confirm.uiTitle.text);
            confirm.OnClickDisagree();
            Assert.Equal(ACRequestCancel, (int)bob.Wait("chess.draw.response")["status"]);
            // The second offer is answered only after the rival moves again.
            bob.Send("chess.draw", new { status = ACRequestSend });
            Until(() => Open(IWConfirmAction));
            Play(bob, "d7d5");
            confirm.OnClickAgree();
            Frames(30);
            Assert.False(Open(IWConfirmAction)); // an answer to an offer a move dropped is refused: no new offer
            Play(bob, "e4d5", "c7c6");
            // The capture on c6 is made by drag instead of taps.
            Drag("d5", "c6");
            Until(() => Hlp.Chess.GetMovesCount() == 5);
            Play(bob, "g8f6", "c6b7", "e7e6");
            // The ninth move, b7 to a8, is a promotion; the window opens and a knight is chosen.
            Tap("b7");
            Tap("a8");
            Until(() => Open(IWPromotion));
            Window<PromotionWindowController>(IWPromotion).OnClick(UIPromotionCode.Knight);
            Until(() => Hlp.Chess.GetMovesCount() == 9);
            Frames(1);
            Assert.Equal('N', Shown(play, "a8"));

            // With promotion to queen set, a position loaded as an offline game promotes b7b8
            // straight to a queen without the window; Play gets no rival because only the player
            // moves.
            Hlp.Session.SetOptPromotionToQueen(true);
            int[] cells = new int[64];
            (cells[4], cells[49], cells[60]) = (16, 11, 26);
            play.InitGame(new JObject { ["board"] = new JArray(cells), ["turn"] = 1 }, ChessBoardState.OfflineGame);
            Play(null, "b7b8");
            Frames(1);
            Assert.Equal(('Q', false), (Shown(play, "b8"), Open(IWPromotion)));
        }
    }
}
