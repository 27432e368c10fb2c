/*
 * Keeps a ChessDotNet game in step with a board view. StartGame stores the board views and the
 * side, draws the squares, listens for moves and calls Load, which rebuilds the position from the
 * payload's move list or cell array. Redraw then makes one piece image per occupied square, each
 * with a button calling OnSelectPiece, and fills the capture pools and the last-move hint. Clicks
 * and drags pass through CanMove and TryMove to Send: offline moves are applied at once, while
 * online ones set waiting until OnMoveResponse, run on the main thread, applies the server's move
 * through AddMove. In replay, ShowMove rebuilds the game from the first entries of the shared
 * moves list.
 */
using System.Collections.Generic;
using ChessDotNet;
using Fenrelio.Event;
using Newtonsoft.Json.Linq;
using SeldaLor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Piece = ChessDotNet.Piece;
using ChessGame = ChessDotNet.ChessGame;

namespace VelveLia
{
    /// <summary>
    /// Runs the board of the gameplay content on a ChessDotNet game: pieces, selection with its
    /// legal-move hints, moves by click or drag, promotion, the last move, captured pieces and the
    /// replay steps. A player's move is checked locally, sent, and applied when the server's
    /// chess.move.response comes back (players and watchers alike).
    /// </summary>
    public class UIChessManager : MonoBehaviour, IEventListener
    {
        /// <summary>
        /// The latest manager awoken; Awake logs an error when a second one takes its place.
        /// </summary>
        public static UIChessManager Instance;

        // Piece sprites per theme, indexed by ChessMap (Pawn, Rook, Knight, Bishop, Queen, King).
        public UIPieceTheme[] themes;

        // Server piece type (1 Pawn .. 6 King) to UIPromotionCode, for UIChessUtils.GetPromotionPiece.
        protected static readonly int[] TypeCodes = { 0, 4, 6, 3, 1, 5, 2 };

        /// <summary>
        /// Null until StartGame, whose Load always leaves it set; in replay it holds only the first
        /// shownMoves moves.
        /// </summary>
        protected ChessGame game;
        /// <summary>
        /// Each entry is {fromX, fromY, toX, toY, promotion code} in board coordinates, the same
        /// form Send builds; Build replays them from the standard start.
        /// </summary>
        protected List<int[]> moves = new List<int[]>();
        /// <summary>
        /// Equals moves.Count except while ShowMove steps through a replay.
        /// </summary>
        protected int shownMoves;
        protected ChessBoardState state;
        protected Player side = Player.White;
        protected int gameId;
        protected int enemyId;
        /// <summary>
        /// Set by StopGame and cleared by StartGame; while set, CanMove refuses all input.
        /// </summary>
        protected bool endGame;
        /// <summary>
        /// True from sending an online move until its response arrives, so a second move can't be
        /// sent meanwhile.
        /// </summary>
        protected bool waiting;
        /// <summary>
        /// Black's view: ViewX, ViewY and SquareAt mirror both axes.
        /// </summary>
        protected bool flipped;
        protected ProBoardView board;
        protected ProDeadPoolView whitePool;
        protected ProDeadPoolView blackPool;
        /// <summary>
        /// Piece views by square index Y*8+X, rebuilt by Redraw; ClickAt reads it to find the piece
        /// under a click.
        /// </summary>
        protected UIChessPiece[] views = new UIChessPiece[64];
        protected UIChessPiece selected;
        protected UIChessPiece dragged;

        void Awake()
        {
            // Awake still takes over as Instance after logging, so the latest manager wins.
            if (Instance != null)
            {
                Debuger.LogError("Multiple instances of UIChessManager!");
            }
            Instance = this;
        }

        /// <summary>
        /// Shows a game from the game-state payload (null for an offline game from the start) on
        /// the given board, turned to the receiver's side.
        /// </summary>
        public void StartGame(JObject args, ChessBoardState state, ProBoardView board, ProDeadPoolView whitePool, ProDeadPoolView blackPool)
        {
            this.state = state;
            this.board = board;
            this.whitePool = whitePool;
            this.blackPool = blackPool;
            // ReadInt turns a null payload into 0, so an offline game has no ids, plays White and
            // is not flipped.
            gameId = ReadInt(args, Constants.RKIdGame);
            enemyId = ReadInt(args, Constants.RKIdOpponent);
            side = ReadInt(args, Constants.RKSide) == 2 ? Player.Black : Player.White;
            flipped = side == Player.Black;
            endGame = false;
            waiting = false;

            // colors[0] and colors[1] are the two square colours of the session's board theme.
            Color[] colors = Hlp.Colors.GetBoardTheme(Hlp.Session.GetBoardTheme());
            Hlp.Scene.ClearChilds(board.quadsWrapper);
            UIChessUtils.FillBoard(board.quadsWrapper, 8, 8, colors[0], colors[1]);

            // Move responses arrive through Receive from here on.
            Hlp.Request.ListenMoveAction(this);
            Load(args);
        }

        /// <summary>
        /// Sets the position from `moves` (replayed from the standard start) or, failing that,
        /// from `board` and `turn`. Also used when a take-back is agreed.
        /// </summary>
        public void Load(JObject args)
        {
            moves.Clear();
            // A null payload or one without moves falls through to the cell array, then to the
            // standard start.
            JArray list = args == null ? null : args[Constants.RKMoves] as JArray;
            if (list != null)
            {
                foreach (JToken move in list)
                    moves.Add(move.ToObject<int[]>());
            }
            // Build returns null when a listed move is illegal, which also sends Load on to the
            // cell array.
            game = list != null ? Build(moves.Count) : null;

            JArray cells = args == null ? null : args[Constants.RKBoard] as JArray;
            if (game == null && cells != null)
            {
                // Moves from a rejected list are dropped, so the position from cells has no
                // history and ShowMove has nothing to step.
                moves.Clear();
                Piece[] pieces = new Piece[64];
                for (int i = 0; i < 64 && i < cells.Count; i++)
                {
                    // A cell is colour*10 + type: tens 1 is White, any other tens Black; units
                    // pick a TypeCodes entry. Example: 16 is a white king, 21 a black pawn.
                    int cell = (int)cells[i];
                    if (cell != 0)
                        pieces[i] = UIChessUtils.GetPromotionPiece(TypeCodes[cell % 10], cell / 10 == 1 ? Player.White : Player.Black);
                }
                // Turn 2 means Black to move; any other value, missing included, White.
                game = new ChessGame(pieces, ReadInt(args, Constants.RKTurn) == 2 ? Player.Black : Player.White);
            }
            if (game == null)
                game = new ChessGame();

            // A freshly loaded position always shows every move.
            shownMoves = moves.Count;
            Redraw();
        }

        /// <summary>
        /// Replays the first count entries of moves on a fresh standard game; returns null at the
        /// first one ChessDotNet rejects, logging its index.
        /// </summary>
        protected ChessGame Build(int count)
        {
            ChessGame g = new ChessGame();
            for (int i = 0; i < count; i++)
            {
                if (!Apply(g, moves[i]))
                {
                    Debuger.LogError("Move " + i + " does not fit the game");
                    return null;
                }
            }
            return g;
        }

        protected static bool Apply(ChessGame g, int[] m)
        {
            Position from = new Position(m[0], m[1]);
            Position to = new Position(m[2], m[3]);
            // A promotion code counts only when ChessDotNet sees a promotion move; the chosen
            // piece is passed as its upper-case FEN letter.
            char? promotion = null;
            if (m.Length > 4 && m[4] != 0 && g.IsPromotionMove(from, to))
                promotion = char.ToUpper(UIChessUtils.GetPromotionPiece(m[4], g.WhoseTurn).GetFenCharacter());
            // With false, MakeMove checks legality itself, so an illegal move gives
            // MoveType.Invalid and false.
            return g.MakeMove(new Move(from, to, g.WhoseTurn, promotion), false) != MoveType.Invalid;
        }

        /// <summary>
        /// Only a legal move is recorded; recording it also ends any replay offset, plays the board
        /// effect and redraws.
        /// </summary>
        protected bool AddMove(int[] move)
        {
            if (!Apply(game, move))
                return false;
            moves.Add(move);
            shownMoves = moves.Count;
            Hlp.VFX.PlayBoardEvent(game);
            Redraw();
            return true;
        }

        /// <summary>
        /// Replay: shows the position after `index` moves (clamped to 0..count).
        /// </summary>
        public void ShowMove(int index)
        {
            // Steps only in replay and only when there are moves to step.
            if (game == null || state != ChessBoardState.ReplayView || moves.Count == 0)
                return;
            // Example: with 40 moves, index 45 shows the final position and -1 the start.
            shownMoves = Mathf.Clamp(index, 0, moves.Count);
            // Rebuilding from the start keeps the game's history equal to the shown moves, so
            // captures and the last-move marker match the step.
            game = Build(shownMoves);
            Hlp.VFX.PlayBoardEvent(game);
            Redraw();
        }

        public int GetShownMove()
        {
            return shownMoves;
        }

        public int GetMovesCount()
        {
            return moves.Count;
        }

        public void StopGame()
        {
            endGame = true;
            // board is null before the first StartGame, and Unselect reads it.
            if (board != null)
                Unselect();
        }

        #region Drawing
        /// <summary>
        /// Draws the pieces, captured pieces and the last move; a hidden board is drawn when the
        /// content is shown (the UI helpers find only active images).
        /// </summary>
        public void Redraw()
        {
            // The piece views are recreated below, so a drag in progress is dropped.
            dragged = null;
            if (game == null || board == null)
                return;
            Unselect();
            // While hidden, pieces, pools and hints keep their old state until a later Redraw.
            if (!board.figuresWrapper.activeInHierarchy)
                return;
            GameObject wrapper = board.figuresWrapper;
            // Each square is one eighth of the wrapper's width and height.
            Rect rect = wrapper.GetComponent<RectTransform>().rect;
            Hlp.Scene.ClearChilds(wrapper);
            views = new UIChessPiece[64];
            for (int i = 0; i < 64; i++)
            {
                // Index i is column i%8, row i/8, the same layout views and ClickAt use.
                Position p = new Position(i % 8, i / 8);
                Piece piece = game.GetPieceAt(p);
                if (piece == null)
                    continue;
                Image image = UIChessUtils.CreateQuad(wrapper, ViewX(p), ViewY(p), rect.width / 8, rect.height / 8);
                image.sprite = GetSprite(piece);
                image.preserveAspect = true;
                image.gameObject.name = p.ToString();
                UIChessPiece view = image.gameObject.AddComponent<UIChessPiece>();
                view.PieceModel = piece;
                view.PositionModel = p;
                image.gameObject.AddComponent<Button>().onClick.AddListener(view.OnSelectPiece);
                views[i] = view;
            }

            whitePool.Clear();
            blackPool.Clear();
            // Pools come from the game's move history, so a replay step shows only the captures up
            // to it.
            foreach (DetailedMove m in game.Moves)
            {
                if (!m.IsCapture)
                    continue;
                // A capture without CapturedPiece is pooled as a pawn of the side that did not
                // move.
                Piece captured = m.CapturedPiece ?? new ChessDotNet.Pieces.Pawn(m.Player == Player.White ? Player.Black : Player.White);
                (captured.Owner == Player.White ? whitePool : blackPool).Add(captured.GetFenCharacter(), GetSprite(captured));
            }

            // The hint layer is hidden on a position without moves, so no stale last move shows.
            board.hintsWrapper.SetActive(game.Moves.Count > 0);
            if (game.Moves.Count > 0)
            {
                Move last = game.Moves[game.Moves.Count - 1];
                UIChessUtils.DisplayMove(board.hintsWrapper, 8, 8, ViewX(last.OriginalPosition), ViewY(last.OriginalPosition),
                    ViewX(last.NewPosition), ViewY(last.NewPosition), board.lastMoveColorOriginal, board.lastMoveColorNew);
            }
        }

        /// <summary>
        /// The selection wrapper holds the selector first, then one hint per legal target square.
        /// </summary>
        protected void Select(UIChessPiece view)
        {
            // Clears the previous selector and hints first.
            Unselect();
            selected = view;
            GameObject wrapper = board.selectionWrapper;
            Rect rect = wrapper.GetComponent<RectTransform>().rect;
            wrapper.SetActive(true);
            UIChessUtils.DisplaySelector(wrapper, 8, 8, ViewX(view.PositionModel), ViewY(view.PositionModel), board.selectionColor);
            // One hint quad per legal move, placed in view coordinates.
            foreach (Move m in game.GetValidMoves(view.PositionModel))
            {
                UIChessUtils.CreateQuad(wrapper, ViewX(m.NewPosition), ViewY(m.NewPosition), rect.width / 8, rect.height / 8).color = board.selectionColor;
            }
        }

        protected void Unselect()
        {
            selected = null;
            Transform wrapper = board.selectionWrapper.transform;
            // Starting at 1 keeps the selector, the first child; Destroy takes effect at frame
            // end, so childCount does not shrink inside the loop.
            for (int i = 1; i < wrapper.childCount; i++)
                Destroy(wrapper.GetChild(i).gameObject);
            board.selectionWrapper.SetActive(false);
        }

        protected void Place(UIChessPiece view, Position p)
        {
            UIChessUtils.SetFigurePosition(board.figuresWrapper, 8, 8, ViewX(p), ViewY(p), view.GetComponent<Image>());
        }

        /// <summary>
        /// Board to view column; the mirror is its own inverse, which SquareAt uses in reverse.
        /// </summary>
        protected int ViewX(Position p)
        {
            return flipped ? 7 - p.X : p.X;
        }

        protected int ViewY(Position p)
        {
            return flipped ? 7 - p.Y : p.Y;
        }

        protected Sprite GetSprite(Piece piece)
        {
            return Hlp.Figure((UIPromotionCode)UIChessUtils.GetPromotionCode(piece), piece.Owner);
        }

        /// <summary>
        /// A screen point as an offset from the wrapper's bottom-left corner.
        /// </summary>
        public static bool BoardPoint(GameObject wrapper, Vector2 screen, out Vector2 point)
        {
            RectTransform rt = wrapper.GetComponent<RectTransform>();
            // The null camera fits a Screen Space Overlay canvas.
            bool inside = RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, screen, null, out point);
            // The local point is relative to the pivot; adding pivot × size moves the origin to
            // the bottom-left. Example: centre pivot, 800 wide, local x -400 becomes 0.
            point = new Vector2(point.x + rt.pivot.x * rt.rect.width, point.y + rt.pivot.y * rt.rect.height);
            return inside;
        }

        /// <summary>
        /// The board square (column, row; row 0 is White's first rank) under a screen point.
        /// </summary>
        public static bool SquareAt(GameObject wrapper, Vector2 screen, bool flipped, out int x, out int y)
        {
            Vector2 p;
            Rect rect = wrapper.GetComponent<RectTransform>().rect;
            BoardPoint(wrapper, screen, out p);
            // Example: 800×800 board, point (650, 120) gives column 6, row 1; flipped, it becomes
            // (1, 6).
            x = Mathf.FloorToInt(p.x * 8 / rect.width);
            y = Mathf.FloorToInt(p.y * 8 / rect.height);
            if (flipped)
            {
                x = 7 - x;
                y = 7 - y;
            }
            // A point off the board gives a value outside 0..7 and false.
            return x >= 0 && x < 8 && y >= 0 && y < 8;
        }
        #endregion

        #region Input
        /// <summary>
        /// Online, only on the receiver's turn; offline, either turn; never in replay, after
        /// StopGame, while waiting for the server or while the pieces are hidden.
        /// </summary>
        protected bool CanMove()
        {
            return game != null && !endGame && !waiting && board.figuresWrapper.activeInHierarchy &&
                (state == ChessBoardState.OfflineGame || (state == ChessBoardState.OnlineGame && game.WhoseTurn == side));
        }

        protected Player MySide()
        {
            // Offline, the side to move counts as the player's own, so one player moves both
            // colours.
            return state == ChessBoardState.OfflineGame ? game.WhoseTurn : side;
        }

        public void SelectPiece(UIChessPiece view)
        {
            // Turning off the session's click option stops click selection; dragging is not
            // affected.
            if (!CanMove() || !Hlp.Session.IsOptClickEnabled())
                return;
            // Clicking an opponent's piece while one is selected is a capture attempt.
            if (view.PieceModel.Owner != MySide())
            {
                if (selected != null)
                    TryMove(selected.PositionModel, view.PositionModel);
            }
            else if (view == selected)
                Unselect();
            else
                Select(view);
        }

        public void BeginDragPiece(UIChessPiece view)
        {
            if (!CanMove() || view.PieceModel.Owner != MySide())
                return;
            Select(view);
            dragged = view;
            // Making it the last sibling draws the dragged piece above the others.
            view.transform.SetAsLastSibling();
        }

        public void DragPiece(PointerEventData eventData, UIChessPiece view)
        {
            Vector2 p;
            if (view != dragged || !BoardPoint(board.figuresWrapper, eventData.position, out p))
                return;
            Rect rect = board.figuresWrapper.GetComponent<RectTransform>().rect;
            // Subtracting a sixteenth of the board, half a square, centres the piece on the
            // pointer.
            view.GetComponent<RectTransform>().SetAnchor(AnchorPresets.BottomLeft, p.x - rect.width / 16, p.y - rect.height / 16);
        }

        public void EndDragPiece(PointerEventData eventData)
        {
            UIChessPiece view = dragged;
            dragged = null;
            if (view == null)
                return;
            int x, y;
            Position to = SquareAt(board.figuresWrapper, eventData.position, flipped, out x, out y) ? new Position(x, y) : null;
            // A drop off the board or on an illegal square returns the piece to its square;
            // online, the server's answer redraws the board anyway.
            Place(view, to != null && TryMove(view.PositionModel, to) ? to : view.PositionModel);
        }

        public void ClickOnBoard(PointerEventData eventData)
        {
            int x, y;
            if (game != null && SquareAt(board.figuresWrapper, eventData.position, flipped, out x, out y))
                ClickAt(new Position(x, y));
        }

        protected void ClickAt(Position p)
        {
            // An empty square with a selection is a move attempt under the same checks as
            // SelectPiece.
            UIChessPiece view = views[p.Y * 8 + p.X];
            if (view != null)
                SelectPiece(view);
            else if (selected != null && CanMove() && Hlp.Session.IsOptClickEnabled())
                TryMove(selected.PositionModel, p);
        }

        /// <summary>
        /// Checks the move locally; a promotion asks for the piece unless the session promotes to
        /// a queen. Returns false (and drops the selection) for an illegal move.
        /// </summary>
        protected bool TryMove(Position from, Position to)
        {
            // The legality check uses a queen for any promotion, since the piece is chosen only
            // afterwards.
            Player me = MySide();
            bool promotion = game.IsPromotionMove(from, to);
            // Unselecting before the check means an illegal move also drops the selection.
            Unselect();
            if (!game.IsValidMove(new Move(from, to, me, promotion ? 'Q' : (char?)null)))
                return false;
            if (!promotion)
                Send(from, to, UIPromotionCode.None);
            else if (Hlp.Session.IsPromotionToQueenEnabled())
                Send(from, to, UIPromotionCode.Queen);
            else
            {
                // The promotion window later calls PromotionPiece with from, to and the chosen
                // code, and CanMove is checked again then.
                PromotionWindowController controller = (PromotionWindowController)Hlp.GetController(Constants.IWPromotion);
                controller.Init(me, from, to);
                Hlp.Scene.OpenWindow(Constants.IWPromotion);
            }
            return true;
        }

        public void PromotionPiece(Position from, Position to, UIPromotionCode code)
        {
            if (CanMove())
                Send(from, to, code);
        }

        protected void Send(Position from, Position to, UIPromotionCode code)
        {
            // Coordinates are board positions, not view ones, so flipping never changes what is
            // sent.
            int[] move = { from.X, from.Y, to.X, to.Y, (int)code };
            if (state == ChessBoardState.OfflineGame)
            {
                AddMove(move);
                return;
            }
            // Cleared by OnMoveResponse once the server answers.
            waiting = true;
            Hlp.Request.DoMove(this, move[0], move[1], move[2], move[3], move[4]);
        }

        public void Flip()
        {
            if (game == null)
                return;
            // Only the drawing turns; side and input rules stay the same.
            flipped = !flipped;
            Redraw();
        }
        #endregion

        /// <summary>
        /// chess.move.response, on the socket thread: the board changes on the main thread.
        /// </summary>
        public void Receive(string action, JObject args)
        {
            // Runs on the socket thread, so the board is changed on the main thread.
            Hlp.Callback.Run(() => OnMoveResponse(args));
        }

        protected void OnMoveResponse(JObject args)
        {
            // Responses for another game id, and any while in replay or offline, are ignored.
            if (game == null || ReadInt(args, Constants.RKIdGame) != gameId || state == ChessBoardState.ReplayView || state == ChessBoardState.OfflineGame)
                return;
            // Any matching response ends the wait, one with a result as well.
            waiting = false;
            // A response carrying a result adds no move; the redraw puts back a piece left on its
            // dropped square.
            if (ReadInt(args, Constants.RKResult) != Constants.ECNone)
                Redraw();
            else if (!AddMove(args[Constants.RKMove].ToObject<int[]>()))
                Debuger.LogError("Move does not fit the game: " + args[Constants.RKMove]);
        }

        #region State
        public Player GetSide()
        {
            return side;
        }

        public Player GetCurrentTurn()
        {
            return game == null ? Player.None : game.WhoseTurn;
        }

        public bool IsEndGame()
        {
            // Also true before any game and throughout replay.
            return game == null || endGame || state == ChessBoardState.ReplayView;
        }

        public bool IsValidGame()
        {
            // True for online games and for replays.
            return game != null && state != ChessBoardState.OfflineGame;
        }

        public bool IsReplay()
        {
            return game != null && state == ChessBoardState.ReplayView;
        }

        public bool IsGame()
        {
            return game != null && state == ChessBoardState.OnlineGame;
        }

        public int GetGameId()
        {
            return gameId;
        }

        public int GetEnemyId()
        {
            return enemyId;
        }
        #endregion

        #region Themes
        public UIPieceTheme[] GetAllThemes()
        {
            return themes;
        }

        public Sprite[] GetFigures(Player side)
        {
            // Without themes, an array of six null sprites.
            if (themes == null || themes.Length == 0)
                return new Sprite[6];
            // An out-of-range session theme falls back to the nearest valid index.
            UIPieceTheme theme = themes[Mathf.Clamp(Hlp.Session.GetFiguresTheme(), 0, themes.Length - 1)];
            return side == Player.White ? theme.whitePieces : theme.blackPieces;
        }

        public Dictionary<char, Sprite> GetFiguresMapping(int figureTheme)
        {
            Dictionary<char, Sprite> map = new Dictionary<char, Sprite>();
            UIPieceTheme theme = themes[Mathf.Clamp(figureTheme, 0, themes.Length - 1)];
            for (int i = 0; i < 6; i++)
            {
                // Index i pairs the FEN letters with the theme's sprite order: upper-case for
                // White, lower-case for Black.
                map["PRNBQK"[i]] = theme.whitePieces[i];
                map["prnbqk"[i]] = theme.blackPieces[i];
            }
            return map;
        }
        #endregion

        /// <summary>
        /// An int field of a payload, 0 when the payload or the field is missing.
        /// </summary>
        public static int ReadInt(JObject args, string key)
        {
            JToken token = args == null ? null : args[key];
            // A JSON null counts as missing, like an absent key or payload.
            return token == null || token.Type == JTokenType.Null ? 0 : (int)token;
        }
    }
}
