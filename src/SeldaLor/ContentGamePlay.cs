using System;
using ChessDotNet;
using Fenrelio.Event;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using VelveLia;

namespace SeldaLor
{
    /// <summary>
    /// The game panel: one game in one of the four board states (own online game, replay, live
    /// stream, offline), with the players' bars and clocks, captured pieces, draw / take-back /
    /// resign negotiation, the spectators panel, the in-game chat counter and the game end.
    /// </summary>
    public class ContentGamePlay : WindowContent, IEventListener
    {
        public ProNotifyCounterView unreadPMCounter;
        public ProBoardView boardView;
        public ProDeadPoolView whiteDeadPool;
        public ProDeadPoolView blackDeadPool;
        // Bottom bar: the receiver's side (White for watchers and replays); top bar: the other side.
        public ProPlayerBattleView playerBar;
        public ProPlayerBattleView enemyBar;
        public ProSpectatorsView spectatorsView;
        public Text textStatus;

        protected ChessBoardState state;
        protected int gameId;
        protected int whiteId;
        protected JArray users;
        protected bool actionsOpened;

        /// <summary>
        /// Shows a game from the game-state payload (chess.start or chess.getgame.response).
        /// </summary>
        public void InitGame(JObject args, ChessBoardState state)
        {
            // A game started while a live one is shown replaces it without OnHide: stop watching here.
            if (this.state == ChessBoardState.LiveStream && gameObject.activeInHierarchy)
                Hlp.Request.DoGetSpectatorUnsubscribe();
            this.state = state;
            gameId = UIChessManager.ReadInt(args, Constants.RKIdGame);
            users = args == null ? null : args[Constants.RKUsers] as JArray;
            whiteId = users == null ? 0 : (int)users[0][Constants.RKId];
            Hlp.Chess.StartGame(args, state, boardView, whiteDeadPool, blackDeadPool);

            Player side = Hlp.Chess.GetSide();
            int total = Mathf.Max(1, UIChessManager.ReadInt(args, Constants.RKGameTime) * 60);
            InitBar(playerBar, side, total);
            InitBar(enemyBar, side == Player.White ? Player.Black : Player.White, total);
            unreadPMCounter.Clear();
            // A replay, or a live game that ended before it was opened, shows its result; the latter stops.
            bool finished = state != ChessBoardState.OnlineGame && args[Constants.RKWinner] != null;
            textStatus.text = finished ?
                ResultText(UIChessManager.ReadInt(args, Constants.RKWinner), UIChessManager.ReadInt(args, Constants.RKStatus)) : "";
            if (finished && state == ChessBoardState.LiveStream)
            {
                Hlp.Chess.StopGame();
            }

            Hlp.Request.ListenDrawRequest(this);
            Hlp.Request.ListenAbortRequest(this);
            Hlp.Request.ListenResignRequest(this);
            Hlp.Request.ListenMoveAction(this);
            if (state == ChessBoardState.OnlineGame || state == ChessBoardState.LiveStream)
                Hlp.Request.DoGetWatchers(this, gameId);
        }

        protected void InitBar(ProPlayerBattleView bar, Player owner, int total)
        {
            bar.gameObject.SetActive(users != null);
            if (users == null)
                return;
            JObject card = (JObject)users[owner == Player.White ? 0 : 1];
            bar.Init(owner, (string)card[Constants.RKUsername], (string)card[Constants.RKAvatar], (int)card[Constants.RKLevel],
                (int)card[Constants.RKRating], (int)card[Constants.RKTime], total);
            bar.SetTurn(Hlp.Chess.GetCurrentTurn());
        }

        /// <summary>
        /// Clock times from `users` [{id, time}] (white, black) when present, and the turn marker.
        /// </summary>
        protected void UpdateBars(JArray times)
        {
            foreach (ProPlayerBattleView bar in new[] { playerBar, enemyBar })
            {
                if (times != null)
                {
                    bar.SetTime((int)times[bar.GetOwner() == Player.White ? 0 : 1][Constants.RKTime]);
                    bar.RenderTime();
                }
                bar.SetTurn(Hlp.Chess.GetCurrentTurn());
            }
        }

        public override void OnShow()
        {
            base.OnShow();
            spectatorsView.OnContentGamePlayShow();
            Hlp.Chess.Redraw();
        }

        /// <summary>
        /// Leaving a live game ends the subscription to it.
        /// </summary>
        public override void OnHide()
        {
            base.OnHide();
            spectatorsView.OnContentGamePlayHide();
            if (state == ChessBoardState.LiveStream && Hlp.Chess.IsValidGame())
            {
                Hlp.Request.DoGetSpectatorUnsubscribe();
                Hlp.Chess.StopGame();
            }
        }

        #region Buttons
        /// <summary>
        /// Opens the battle actions (own game) or the replay actions window.
        /// </summary>
        public void OnClickActions()
        {
            actionsOpened = state != ChessBoardState.ReplayView;
            Hlp.Scene.OpenWindow(actionsOpened ? Constants.IWBattleActions : Constants.IWReplayActions);
        }

        public void OnClickDraw()
        {
            Request(Constants.R_REQUEST_DRAW, Constants.R_REQUEST_DRAW_QUERY, () => Hlp.Request.DoDrawRequest(Constants.ACRequestSend));
        }

        public void OnClickAbort()
        {
            Request(Constants.R_REQUEST_ABORT, Constants.R_REQUEST_ABORT_QUERY, () => Hlp.Request.DoAbortRequest(Constants.ACRequestSend));
        }

        public void OnClickResign()
        {
            Request(Constants.R_REQUEST_RESIGN, Constants.R_REQUEST_RESIGN_QUERY, () => Hlp.Request.DoResignRequest());
        }

        protected void Request(string title, string query, Action send)
        {
            if (actionsOpened && Hlp.GetController(Constants.IWBattleActions).gameObject.activeInHierarchy)
                Hlp.Scene.CloseWindow();
            actionsOpened = false;
            if (Hlp.Chess.IsGame() && !Hlp.Chess.IsEndGame())
                Hlp.Scene.Confirm(Hlp.i18n(title), Hlp.i18n(query), send);
        }

        public void OnClickChat()
        {
            unreadPMCounter.Clear();
            ((GeneralWindowController)Hlp.GetController(Constants.IWGeneral)).OnClickGameChat();
        }

        public void ReplayFirst()
        {
            ReplayStep(0);
        }

        public void ReplayPrev()
        {
            ReplayStep(Hlp.Chess.GetShownMove() - 1);
        }

        public void ReplayNext()
        {
            ReplayStep(Hlp.Chess.GetShownMove() + 1);
        }

        public void ReplayLast()
        {
            ReplayStep(Hlp.Chess.GetMovesCount());
        }

        protected void ReplayStep(int index)
        {
            Hlp.Chess.ShowMove(index);
            UpdateBars(null);
        }
        #endregion

        /// <summary>
        /// Game end (chess.finish, main thread): clocks stop; a player then gets chess.result in
        /// the finish window, a watcher the result text.
        /// </summary>
        public void FinishGame(JObject args)
        {
            if (!Hlp.Chess.IsValidGame() || Hlp.Chess.IsReplay() || UIChessManager.ReadInt(args, Constants.RKIdGame) != gameId)
                return;
            Hlp.Chess.StopGame();
            int winner = UIChessManager.ReadInt(args, Constants.RKWinner);
            int status = UIChessManager.ReadInt(args, Constants.RKStatus);
            textStatus.text = ResultText(winner, status);
            if (state == ChessBoardState.OnlineGame)
            {
                Hlp.VFX.PlayFinishSound(status, winner);
                Hlp.Request.Listen("chess.diagram.response", this);
                Hlp.Request.DoGetFinishInfo(this, gameId);
            }
        }

        protected string ResultText(int winner, int status)
        {
            if (winner == 0)
                return Hlp.i18n(Constants.R_DRAW);
            string text = Hlp.i18n(winner == whiteId ? Constants.R_WHITE_WON : Constants.R_BLACK_WON);
            string reason = status == Constants.FSCheckMate ? Constants.R_CHECKMATED : status == Constants.FSTimeOut ?
                Constants.R_TIME_IS_LOST : status == Constants.FSResigned ? Constants.R_RESIGNED : null;
            return reason == null ? text : text + ". " + Hlp.i18n(reason);
        }

        /// <summary>
        /// Socket thread: the work is queued to the main thread.
        /// </summary>
        public void Receive(string action, JObject args)
        {
            Hlp.Callback.Run(() => OnEvent(action, args));
        }

        protected void OnEvent(string action, JObject args)
        {
            if (args[Constants.RKIdGame] != null && UIChessManager.ReadInt(args, Constants.RKIdGame) != gameId)
                return;
            switch (action)
            {
                case "chess.move.response":
                    if (UIChessManager.ReadInt(args, Constants.RKResult) == Constants.ECNone)
                        UpdateBars(args[Constants.RKUsers] as JArray);
                    break;
                case "chess.watchers.response":
                    if (args[Constants.RKUsers] is JArray)
                    {
                        spectatorsView.Add((JArray)args[Constants.RKUsers]);
                        spectatorsView.SetCounter(UIChessManager.ReadInt(args, Constants.RKUsersCount));
                    }
                    break;
                case "chess.result":
                    Hlp.Scene.OpenWindow(Constants.IWFinish);
                    ((FinishWindowController)Hlp.GetController(Constants.IWFinish)).Populate(args);
                    break;
                case "chess.diagram.response":
                    FinishWindowController finish = (FinishWindowController)Hlp.GetController(Constants.IWFinish);
                    if (finish.GetGameId() == gameId)
                        finish.analyzeView.OnReadyDiagram(args.Property(Constants.RKMarks));
                    break;
                case "chess.draw.response":
                    Answer(action, args, Constants.R_REQUEST_DRAW, Constants.R_REQUEST_DRAW_CLI, Constants.R_REQUEST_DRAW_QUERY_CLI, Hlp.Request.DoDrawRequest);
                    break;
                case "chess.abort.response":
                    if (state != ChessBoardState.ReplayView && UIChessManager.ReadInt(args, Constants.RKStatus) == Constants.ACRequestAgree)
                    {
                        Hlp.Chess.Load(args);
                        UpdateBars(args[Constants.RKUsers] as JArray);
                    }
                    Answer(action, args, Constants.R_REQUEST_ABORT, Constants.R_REQUEST_ABORT_CLI, Constants.R_REQUEST_ABORT_QUERY_CLI, Hlp.Request.DoAbortRequest);
                    break;
                case "chess.resign.response":
                    if (Hlp.Chess.IsGame())
                        textStatus.text = Hlp.i18n(Constants.R_REQUEST_RESIGN_CLI);
                    break;
            }
        }

        /// <summary>
        /// The opponent's offer (status 0) is asked in a confirm and answered 1 (agree) or 2
        /// (refuse); the answer to one's own offer is shown, except an agreed draw (the finish
        /// follows) and the take-back one agreed to oneself.
        /// </summary>
        protected void Answer(string action, JObject args, string title, string titleCli, string queryCli, Action<int> send)
        {
            // A refused answer (result 6: the offer was dropped by a move) carries no status.
            if (!Hlp.Chess.IsGame() || Hlp.Chess.IsEndGame() || UIChessManager.ReadInt(args, Constants.RKResult) != Constants.ECNone)
                return;
            int status = UIChessManager.ReadInt(args, Constants.RKStatus);
            if (status == Constants.ACRequestSend)
            {
                Hlp.Scene.Confirm(Hlp.i18n(titleCli), Hlp.i18n(queryCli), () => send(Constants.ACRequestAgree), () => send(Constants.ACRequestCancel));
            }
            else if (status == Constants.ACRequestCancel ||
                (action == "chess.abort.response" && UIChessManager.ReadInt(args, Constants.RKUserId) != Hlp.Session.GetId()))
            {
                Hlp.Scene.Popup(Hlp.i18n(title), Hlp.i18n(status == Constants.ACRequestAgree ? Constants.R_REQUEST_ACCEPTED : Constants.R_REQUEST_REJECTED));
            }
        }
    }
}
