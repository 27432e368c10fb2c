using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VelveLia;

namespace SeldaLor
{
    /// <summary>
    /// Legacy board: drives the old SeldaLor.ChessGame model for PieceVisualizer views (select,
    /// drag and drop to a square, captures), the twin of VelveLia.UIChessManager.
    /// </summary>
    public class ChessManager : MonoBehaviour
    {
        public static ChessManager Instance;

        public GameObject figuresWrapper;

        protected ChessGame game;
        protected PieceVisualizer selected;
        protected bool flipped;

        void Awake()
        {
            if (Instance != null)
            {
                Debuger.LogError("Multiple instances of ChessManager!");
            }
            Instance = this;
        }

        /// <summary>
        /// Places the pieces from a server board (int[64], side*10+type; turn and side 1 White, 2
        /// Black), or the standard start when board is null; Black sees the board turned.
        /// </summary>
        public void InitGame(int turn, int side, int[] board)
        {
            game = new ChessGame();
            if (board == null)
                game.InitBoard();
            else
                game.InitBoard(turn, side, board);
            flipped = game.GetSide() == PieceColor.Black;
            selected = null;
            Hlp.Scene.ClearChilds(figuresWrapper);
            Rect rect = figuresWrapper.GetComponent<RectTransform>().rect;
            foreach (BoardPosition square in game.GetBoard())
            {
                Piece piece = square.GetPiece();
                if (piece == null)
                    continue;
                Image image = UIChessUtils.CreateQuad(figuresWrapper, 0, 0, rect.width / 8, rect.height / 8);
                image.sprite = Hlp.Figure((ChessMap)piece.GetPieceType(),
                    piece.GetPieceColor() == PieceColor.White ? ChessDotNet.Player.White : ChessDotNet.Player.Black);
                image.preserveAspect = true;
                PieceVisualizer view = image.gameObject.AddComponent<PieceVisualizer>();
                view.SetPiece(piece);
                image.gameObject.AddComponent<Button>().onClick.AddListener(view.OnSelectPiece);
                Place(view);
            }
        }

        /// <summary>
        /// Selects a piece; with a piece of the other colour selected, this is a capture.
        /// </summary>
        public void SelectPiece(PieceVisualizer view)
        {
            if (selected != null && view.GetPiece().GetPieceColor() != selected.GetPiece().GetPieceColor())
            {
                BoardPosition target = view.GetPiece().GetBoardPosition();
                MovePieceTo(target.GetColumn(), target.GetRow());
            }
            else
            {
                selected = view == selected ? null : view;
            }
        }

        public void StartDragPiece(PieceVisualizer view)
        {
            selected = view;
            view.transform.SetAsLastSibling();
        }

        public void EndDragPiece(PointerEventData eventData)
        {
            int x, y;
            if (selected == null)
                return;
            if (UIChessManager.SquareAt(figuresWrapper, eventData.position, flipped, out x, out y))
            {
                MovePieceTo(x, y);
                return;
            }
            Place(selected);
            selected = null;
        }

        /// <summary>
        /// Moves the selected piece by the model's rules; a captured piece's view goes away.
        /// Returns the model's answer (0 moved, 1 refused).
        /// </summary>
        public int MovePieceTo(int column, int row)
        {
            if (selected == null)
                return 1;
            PieceVisualizer view = selected;
            selected = null;
            Piece target = game.GetPiece(column, row);
            int result = game.MovePieceTo(view.GetPiece(), column, row);
            if (result == 0 && target != null && target.IsDead() && target.GetVisualizer() != null)
                Destroy(target.GetVisualizer().gameObject);
            Place(view);
            return result;
        }

        protected void Place(PieceVisualizer view)
        {
            BoardPosition p = view.GetPiece().GetBoardPosition();
            UIChessUtils.SetFigurePosition(figuresWrapper, 8, 8, flipped ? 7 - p.GetColumn() : p.GetColumn(),
                flipped ? 7 - p.GetRow() : p.GetRow(), view.GetComponent<Image>());
        }
    }
}
