/*
 * Places game orders from the new game window and follows them from a second client: a refused
 * bet, a searched order with chosen settings and its cancel, a direct offer from a profile, and a
 * revenge after a resigned game. bob listens for orders before ann orders, so each of ann's orders
 * reaches him as a chess.listen or chess.join response that the test reads. The same new game and
 * join windows are reused across the three orders.
 */
using Newtonsoft.Json.Linq;
using SeldaLor;
using Xunit;
using static SeldaLor.Constants;
using static Tests.Game;

namespace Tests
{
    /// <summary>J5: an order from the server's bets, the search bar, cancel; a challenge from a profile; a revenge after a game.</summary>
    public class J05OrderTests
    {
        [Fact]
        public void OrderCancelChallengeAndRevenge()
        {
            Start();
            Rival bob = new Rival("bob");
            bob.Ask("chess.listen", new { status = ACListenOn });
            GeneralWindowController general = Player("ann");
            general.OnClickCreateGame();
            NewGameWindowController order = Window<NewGameWindowController>(IWNewGame);
            Assert.Equal(new[] { "10", "50", "100", "500", "1000 - " + Tr("id.str.denied") }, order.dropdownBets.options.ConvertAll(o => o.text));
            // Index 4 is the fifth option, the 1000 bet marked as denied, and submitting it brings
            // an error popup instead of an order.
            order.dropdownBets.value = 4;
            order.ClickButtonGoBattle();
            Assert.Equal(Tr(EDUnknown), Popup());
            CloseTop();
            order.dropdownBets.value = 1;
            order.toggleDiamond.isOn = true;
            order.OnTimeMinClick(5);
            order.OnRatingMaxClick(-5);
            order.ClickButtonGoBattle();
            Until(() => general.opponentSerachBar.activeSelf && !Open(IWNewGame));
            Assert.Equal(UIStr.EnemySearch(1), general.opponentSearchBarText.text);
            JObject row = (JObject)bob.Wait("chess.listen.response")["data"][0];
            // The row reflects every choice made above: index 1 gives bet 50, the diamond toggle
            // gives MTDiamond, OnTimeMinClick(5) yields min_time 10 and OnRatingMaxClick(-5)
            // yields max_rating 2500.
            Assert.Equal((50, MTDiamond, 10, 2500), ((int)row["bet"], (int)row["bet_type"], (int)row["min_time"], (int)row["max_rating"]));
            ((ContentLobby)general.GetContent(ICGame)).OnClickCancelOrder();
            Until(() => !general.opponentSerachBar.activeSelf);
            Assert.Equal(OSDeleted, (int)bob.Wait("chess.listen.response")["data"][0]["status"]);

            ProProfileView profile = ((ContentEnemyProfile)general.GetContent(ICEnemyProfile)).profileView;
            profile.Init(bob.Id);
            profile.OnClickAttack();
            order.ClickButtonGoBattle();
            Assert.Equal(OTOffer, (int)bob.Wait("chess.join.response")["order_type"]);
            Until(() => Open(IWJoin));
            JoinConfirmWindowController join = Window<JoinConfirmWindowController>(IWJoin);
            Assert.Equal(Tr("id.str.offer"), join.textTitle.text);
            join.ClickCancelButton();
            Until(() => !Open(IWJoin));

            // The revenge checked below needs a finished game, so one is started with bob and
            // resigned here.
            Rival.Begin(general, bob).OnClickResign();
            Window<ConfirmWindowController>(IWConfirmAction).OnClickAgree();
            Until(() => Open(IWFinish));
            Window<FinishWindowController>(IWFinish).ClickOnRevenge();
            JObject revenge = bob.Wait("chess.join.response");
            Assert.Equal((OTRevenge, 10, 10), ((int)revenge["order_type"], (int)revenge["bet"], (int)revenge["time"]));
            Until(() => Open(IWJoin));
            Assert.Equal(Tr("id.str.revenge"), join.textTitle.text);
        }
    }
}
