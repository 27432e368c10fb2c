/*
 * Checks the old board model. ChessManager places four pieces from a 64-cell board array. The test
 * checks where each piece view is drawn, a move, a capture by two clicks, and a drag dropped on a
 * square. It also checks that Black's side draws the board turned, and that ChessGame.InitBoard
 * replaces the pieces on a second call.
 */
using System.Linq;
using SeldaLor;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static Tests.Game;

namespace Tests
{
    /// <summary>J25: the old board model drawn by ChessManager: pieces placed from a server board, turns, a capture by clicks, a drag, Black's view turned.</summary>
    public class J25LegacyBoardTests
    {
        [Fact]
        public void ServerBoardTurnsCapturesAndDrag()
        {
            Start();
            ChessManager board = new GameObject("LegacyBoard").AddComponent<ChessManager>();
            // The wrapper must be set before InitGame, which places the piece views under it.
            board.figuresWrapper = new GameObject("figures");
            // The square a view is drawn on (the wrapper is 100 wide).
            System.Func<PieceVisualizer, (int, int)> drawn = v => ((int)(v.GetComponent<RectTransform>().anchoredPosition.x / 12.5f),
                (int)(v.GetComponent<RectTransform>().anchoredPosition.y / 12.5f));
            System.Func<PieceColor, PieceType, PieceVisualizer> view = (color, type) => board.figuresWrapper.GetComponentsInChildren<PieceVisualizer>()
                .Single(v => v.GetPiece().GetPieceColor() == color && v.GetPiece().GetPieceType() == type);
            // Cell i is square (i % 8, i / 8): cell 0 draws at (0, 0) and cell 48 at (0, 6).
            int[] cells = new int[64];
            (cells[0], cells[4], cells[48], cells[60]) = (12, 16, 21, 26);
            board.InitGame(1, 1, cells);
            Assert.Equal(4, board.figuresWrapper.GetComponentsInChildren<PieceVisualizer>().Length);
            PieceVisualizer rook = view(PieceColor.White, PieceType.Rook), pawn = view(PieceColor.Black, PieceType.Pawn);
            Assert.Equal(((0, 0), (0, 6)), (drawn(rook), drawn(pawn)));

            pawn.OnSelectPiece();
            // MovePieceTo(0, 5) returns 1 while the pawn stays drawn on (0, 6).
            Assert.Equal((1, (0, 6)), (board.MovePieceTo(0, 5), drawn(pawn)));

            rook.OnSelectPiece();
            pawn.OnSelectPiece();
            Frames(1);
            // The captured pawn's object is destroyed, so the Unity == null check is true, while
            // its piece object still answers IsDead.
            Assert.True(pawn == null && pawn.GetPiece().IsDead());
            Assert.Equal((0, 6), drawn(rook));

            PieceVisualizer king = view(PieceColor.Black, PieceType.King);
            king.OnBeginDrag(new PointerEventData());
            // The drop point is relative to the wrapper's centre: 3.5 × 12.5 − 50 = −6.25 and 7.5
            // × 12.5 − 50 = 43.75 land in square (3, 7).
            king.OnEndDrag(new PointerEventData { position = new Vector2(3.5f * 12.5f - 50, 7.5f * 12.5f - 50) });
            Assert.Equal(((3, 7), 1), (drawn(king), board.MovePieceTo(3, 6)));

            board.InitGame(2, 2, cells);
            Frames(1);
            // With side 2 the board is turned, so the white rook from cell 0 draws at (7, 7).
            Assert.Equal((7, 7), drawn(view(PieceColor.White, PieceType.Rook)));

            ChessGame game = new ChessGame();
            game.InitBoard(1, 1, cells);
            (cells[0], cells[8], cells[1]) = (0, 12, 11);
            game.InitBoard(1, 1, cells);
            // The second InitBoard replaces the pieces rather than adding to them: the first
            // board's 4, less cell 0, plus cells 8 and 1, make 5.
            Assert.Equal((PieceType.Rook, PieceType.Pawn, 5), (game.GetPiece(0, 1).GetPieceType(), game.GetPiece(1, 0).GetPieceType(), game.GetBoard().Cast<BoardPosition>().Count(p => p.GetPiece() != null)));
        }
    }
}
