/*
 * Plays a seven-move mate won by ann against bob and checks the finish window. It covers the
 * result and score, the summary figures, the analysis that becomes viewable after the
 * diagram-ready message flashes, the vote, and the replay opened from the window.
 */
using SeldaLor;
using Xunit;
using static SeldaLor.Constants;
using static Tests.Game;
using static Tests.Rival;

namespace Tests
{
    /// <summary>J8: the finish window after a mate: result, score, rating, bet, profit, experience, the analysis once ready, the vote, the analysis viewed.</summary>
    public class J08FinishTests
    {
        [Fact]
        public void MateSummaryAnalysisVoteAndView()
        {
            Start();
            Rival bob = new Rival("bob");
            GeneralWindowController general = Player("ann");
            ContentGamePlay play = Begin(general, bob);
            Play(bob, "e2e4", "e7e5", "f1c4", "b8c6", "d1h5", "g8f6", "h5f7");
            Until(() => Open(IWFinish));
            FinishWindowController finish = Window<FinishWindowController>(IWFinish);
            Assert.Equal(Tr("id.str.you.are.win") + ". " + Tr("id.str.checkmated"), finish.textResultMsg.text);
            Assert.Equal("1 : 0", finish.textScoreLabel.text);
            ProSummaryTableView sum = finish.summaryTableView;
            Assert.Equal(("+25", "-10", "+19", "+30"), (sum.textRating.text, sum.textBet.text, sum.textProfit.text, sum.textExp.text));
            Assert.Equal(Tr(R_WHITE_WON) + ". " + Tr(R_CHECKMATED), play.textStatus.text);
            Assert.Equal(Tr("id.str.calc.result"), finish.analyzeView.textMsg.text);
            // While the analysis is not ready its view button stays disabled, which the wait below
            // relies on.
            Assert.False(finish.analyzeView.btnView.interactable);
            Until(() => Flashed(Tr(R_DIAGRAM_READY)) && finish.analyzeView.btnView.interactable);
            Assert.DoesNotContain("id.str", finish.analyzeView.textMsg.text);
            Assert.Equal((Hlp.i18n("id.str.moves.best", "1"), Hlp.i18n("id.str.moves.weak", "3")), (finish.analyzeView.textBest.text, finish.analyzeView.textWeak.text));

            finish.gradeView.OnClickGrade(1);
            // The vote also hides the grade view; comparing the translation with its key makes
            // sure the flashed text is a real translation.
            Assert.Equal((false, true), (finish.gradeView.gameObject.activeSelf, Flashed(Tr(R_VOTE_ACCEPTED)) && Tr(R_VOTE_ACCEPTED) != R_VOTE_ACCEPTED));
            // bob's own reputation query shows that the vote was counted on the server.
            Until(() => (int)bob.Ask("chess.getrep", new { id_user = bob.Id })["votes"] == 1);

            finish.ClickOnViewAnalyze();
            Until(() => Hlp.Chess.IsReplay() && !Open(IWFinish));
            // The replay holds all seven moves and keeps the same final status.
            Assert.Equal((7, Tr(R_WHITE_WON) + ". " + Tr(R_CHECKMATED)), (Hlp.Chess.GetMovesCount(), play.textStatus.text));
        }
    }
}
