/*
 * Fills the end-of-game window from a server result object and handles its buttons. Populate
 * stores the game and opponent ids, fills the two player cards, the grade, summary table and
 * analysis views, and picks the result text through SummaryMessage. The attack and rate controls
 * appear only for a viewer who played in the game, and rating is hidden again when
 * Hlp.Chess.IsGame() is false. The revenge and analysis buttons reuse the stored gameId, so
 * Populate must run before them.
 */
using VelveLia;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace SeldaLor
{
    public class FinishWindowController : WindowController
    {
        public Text textResultMsg;
        public Text textScoreLabel;

        public ProPlayerCardView whiteCardView;
        public ProPlayerCardView blackCardView;
        public ProGradeView gradeView;
        public ProSummaryTableView summaryTableView;
        public ProAnalyzeView analyzeView;

        public Button btnAttack;
        public GameObject gameObjectRate;

        /// <summary>
        /// Set by Populate and read by GetGameId, ClickOnRevenge and ClickOnViewAnalyze.
        /// </summary>
        protected int gameId;
        protected int enemyId;

        public int GetGameId()
        {
            return gameId;
        }

        public void Populate(JObject args)
        {
            gameId = (int) args["id_game"];
            enemyId = (int) args["id_opponent"];
            // The data array is read by position: index 0 is taken as white and index 1 as black.
            var playerArray = (JArray) args["data"];
            var white = (JObject) playerArray[0];
            var black = (JObject) playerArray[1];

            var whiteId = (int) white["id"];
            var blackId = (int) black["id"];

            var winnerId = (int) args["winner"];
            var status = (int) args["status"];

            // A viewer whose session id matches neither player is a spectator and gets neither
            // control.
            if (Hlp.Session.GetId() == whiteId || Hlp.Session.GetId() == blackId)
            {
                btnAttack.gameObject.SetActive(true);
                gameObjectRate.SetActive(true);
            }
            else
            {
                btnAttack.gameObject.SetActive(false);
                gameObjectRate.SetActive(false);
            }

            if (!Hlp.Chess.IsGame())
            {
                gameObjectRate.SetActive(false);
            }

            whiteCardView.Init(white);
            blackCardView.Init(black);
            gradeView.Init(enemyId, gameId);
            summaryTableView.Init(args);
            analyzeView.Init(args.Property("marks"));
            SummaryMessage(winnerId, status);
            textScoreLabel.text = UIStr.Score((int) args["wh_wins"], (int) args["bl_wins"]);
        }

        protected void SummaryMessage(int winnerId, int status)
        {
            // story is simple.
            // if our player wins the game - it's perfect. But even if our player's lose,
            // we must show him losing status.
            // we don't care about white or black looses.

            var message = string.Empty;

            // Any winner id other than the session id or 0 takes the losing branch, so a spectator
            // also sees the losing text. For example, winner 0 with any status gives only the draw
            // text in the default button colour. A win with FSCheckMate gives the win text, then a
            // period and a space, then the checkmate text.
            if (winnerId == Hlp.Session.GetId())
            {
                message = Hlp.i18n("id.str.you.are.win");
                if (status == Constants.FSCheckMate)
                {
                    message = message + ". " + Hlp.i18n("id.str.checkmated");
                }
                else if (status == Constants.FSTimeOut)
                {
                    message = message + ". " + Hlp.i18n("id.str.time.is.lost");
                }
                else if (status == Constants.FSResigned)
                {
                    message = message + ". " + Hlp.i18n("id.str.resigned.enemy");
                }

                textResultMsg.text = message;
                textResultMsg.color = Hlp.Color(ColorName.Apply);
            }
            else if (winnerId == 0)
            {
                message = Hlp.i18n("id.str.draw");
                textResultMsg.text = message;
                textResultMsg.color = Hlp.Color(ColorName.DefaultButton);
            }
            else
            {
                message = Hlp.i18n("id.str.you.are.lose");
                if (status == Constants.FSCheckMate)
                {
                    message = message + ". " + Hlp.i18n("id.str.checkmated");
                }
                else if (status == Constants.FSTimeOut)
                {
                    message = message + ". " + Hlp.i18n("id.str.time.is.lost");
                }
                else if (status == Constants.FSResigned)
                {
                    // The resignation wording depends on the side: id.str.resigned.you here and
                    // id.str.resigned.enemy on a win. A status outside the three listed adds no
                    // suffix.
                    message = message + ". " + Hlp.i18n("id.str.resigned.you");
                }

                textResultMsg.text = message;
                textResultMsg.color = Hlp.Color(ColorName.Cancel);
            }
        }

        public void ClickOnCloseGame()
        {
            CloseWindow();
            // The general window goes back to id.content.game only while a game session is still
            // active.
            if (Hlp.Chess.IsGame())
            {
                var controller = (GeneralWindowController) Hlp.GetController("id.window.general");
                controller.SetContent("id.content.game");
            }
        }

        public void ClickOnRevenge()
        {
            var controller = (GeneralWindowController) Hlp.GetController("id.window.general");
            // The general window is passed to the request; it is the listener whose Receive
            // handles chess.create.response.
            Hlp.Request.DoCreateRevengeGame(controller, gameId);
        }

        public void ClickOnViewAnalyze()
        {
            CloseWindow();
            Hlp.Request.DoGetReplayInfo(Hlp.Callback, gameId);
        }
    }
}
