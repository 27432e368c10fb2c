/*
 * Checks ChessDotNet's move rules through short coordinate strings such as "e2e4", with an
 * optional fifth letter for promotion. Games start either from the standard position or from a FEN
 * piece placement laid out by Board. Each test then asserts legality, check, mate and stalemate,
 * castling rights, en passant, promotion and the FEN the game reports.
 */
using System;
using System.Linq;
using ChessDotNet;
using ChessDotNet.Pieces;
using Xunit;

public class ChessDotNetTests
{
    /// <summary>
    /// The mover is always g.WhoseTurn, so M can only build moves for the side to move; the Black
    /// move on the opening board is built by hand instead. "a7b8n" gives source a7, destination b8
    /// and promotion 'n'.
    /// </summary>
    static Move M(ChessGame g, string s) => new Move(new Position(s.Substring(0, 2)), new Position(s.Substring(2, 2)), g.WhoseTurn, s.Length > 4 ? s[4] : (char?)null);
    static bool Ok(ChessGame g, string s) => g.IsValidMove(M(g, s));
    /// <summary>
    /// With false, MakeMove checks the move itself, and an illegal one comes back as
    /// MoveType.Invalid, which the d1d3 assertion relies on.
    /// </summary>
    static MoveType Do(ChessGame g, string s) => g.MakeMove(M(g, s), false);
    static Piece At(ChessGame g, string s) => g.GetPieceAt(new Position(s));

    /// <summary>
    /// Applies the moves in order and fails the test at the first illegal one; it returns the same
    /// game, so a further move or assertion can follow.
    /// </summary>
    static ChessGame Play(ChessGame g, params string[] moves)
    {
        foreach (string s in moves)
        {
            Assert.NotEqual(MoveType.Invalid, Do(g, s));
        }
        return g;
    }

    /// <summary>
    /// A game from a FEN piece placement.
    /// </summary>
    static ChessGame Board(string placement, Player turn)
    {
        // Square index is rank * 8 + file with a1 = 0, and ranks are read from the top. For "4k3",
        // i goes 56 → 60, so k lands on e8 (60); the closing 3 brings i to 64, and '/' then takes
        // it back 16 to 48 (a7). Only the placement is given, so castling and en passant state is
        // left to the ChessGame constructor.
        Piece[] b = new Piece[64];
        Func<Player, Piece>[] make = { o => new King(o), o => new Queen(o), o => new Rook(o), o => new Bishop(o), o => new Knight(o), o => new Pawn(o) };
        int i = 56;
        foreach (char c in placement)
        {
            if (c == '/') i -= 16;
            else if (char.IsDigit(c)) i += c - '0';
            else b[i++] = make["KQRBNP".IndexOf(char.ToUpper(c))](char.IsUpper(c) ? Player.White : Player.Black);
        }
        return new ChessGame(b, turn);
    }

    [Fact]
    public void IllegalMovesAndCheck()
    {
        ChessGame g = new ChessGame();
        // A pawn moving three squares, a knight to a square it cannot jump to, and a bishop
        // blocked by its own pawn.
        Assert.False(Ok(g, "e2e5"));
        Assert.False(Ok(g, "g1g3"));
        Assert.False(Ok(g, "f1c4"));
        Assert.False(g.IsValidMove(new Move(new Position("e7"), new Position("e5"), Player.Black)));
        // A rejected move leaves the turn and the move list unchanged.
        Assert.Equal(MoveType.Invalid, Do(g, "d1d3"));
        // 16 pawn moves plus 4 knight moves.
        Assert.Equal(20, g.GetValidMoves(Player.White).Count);
        Assert.Equal(Player.White, g.WhoseTurn);
        Assert.Empty(g.Moves);

        // The rook on e7 pins the bishop to the king along the e-file, so the bishop has no legal
        // move at all.
        ChessGame pin = Board("4k3/4r3/8/8/8/8/4B3/4K3", Player.White);
        Assert.False(Ok(pin, "e2d3"));
        Assert.Empty(pin.GetValidMoves(new Position("e2")));

        // The a1 rook checks along rank 1 and the d8 rook covers the d-file, so only e2 and f2
        // remain.
        ChessGame check = Board("3rk3/8/8/8/8/8/8/r3K3", Player.White);
        Assert.True(check.IsInCheck(Player.White));
        Assert.False(check.IsCheckmated(Player.White));
        Assert.False(Ok(check, "e1f1"));
        Assert.False(Ok(check, "e1d2"));
        Assert.True(Ok(check, "e1e2"));
        Assert.Equal(2, check.GetValidMoves(Player.White).Count);
    }

    [Fact]
    public void MateAndStalemate()
    {
        // The four-move mate on h4. The second game ends in a queen mate on h5 after Black weakens
        // f6 and g5.
        ChessGame g = Play(new ChessGame(), "f2f3", "e7e5", "g2g4", "d8h4");
        Assert.True(g.IsInCheck(Player.White));
        Assert.True(g.IsCheckmated(Player.White));
        Assert.False(g.IsStalemated(Player.White));
        Assert.False(g.HasAnyValidMoves(Player.White));
        Assert.False(g.IsCheckmated(Player.Black));

        Assert.True(Play(new ChessGame(), "e2e4", "f7f6", "d2d4", "g7g5", "d1h5").IsCheckmated(Player.Black));

        // The Black king on a8 has every neighbouring square covered by the queen or the king but
        // is not in check: stalemate.
        ChessGame s = Board("k7/8/1QK5/8/8/8/8/8", Player.Black);
        Assert.True(s.IsStalemated(Player.Black));
        Assert.False(s.IsCheckmated(Player.Black));
        Assert.False(s.IsInCheck(Player.Black));
        // The rook on h1 gives Black a legal move, so the position is no longer stalemate.
        ChessGame notMate = Board("k7/8/1QK5/8/8/8/8/7r", Player.Black);
        Assert.False(notMate.IsStalemated(Player.Black));
    }

    [Fact]
    public void Castling()
    {
        ChessGame g = Board("r3k2r/8/8/8/8/8/8/R3K2R", Player.White);
        Assert.True(Ok(g, "e1c1"));
        Assert.Equal(MoveType.Move | MoveType.Castling, Do(g, "e1g1"));
        Assert.Equal(new King(Player.White), At(g, "g1"));
        Assert.Equal(new Rook(Player.White), At(g, "f1"));
        Assert.Null(At(g, "h1"));
        Assert.Equal(CastlingType.KingSide, g.Moves[0].Castling);
        Assert.Equal(MoveType.Move | MoveType.Castling, Do(g, "e8c8"));
        Assert.Equal(new Rook(Player.Black), At(g, "d8"));
        Assert.Equal(CastlingType.QueenSide, g.Moves[1].Castling);
        // Both sides have used their castling rights ("-"). The halfmove clock is 2 because there
        // has been no pawn move or capture.
        Assert.Equal("2kr3r/8/8/8/8/8/8/R4RK1 w - - 2 2", g.GetFen());

        // Rights are lost once a king has moved, even after it returns to its square.
        ChessGame k = Play(Board("r3k2r/8/8/8/8/8/8/R3K2R", Player.White), "e1f1", "e8f8", "f1e1", "f8e8");
        Assert.False(Ok(k, "e1g1"));
        Assert.False(Ok(k, "e1c1"));
        // Moving the h1 rook removes White's K right, and moving the a8 rook removes Black's q
        // right.
        ChessGame r = Play(Board("r3k2r/8/8/8/8/8/8/R3K2R", Player.White), "h1h2", "a8b8");
        Assert.Contains(" Qk ", r.GetFen());
        Assert.False(Ok(r, "e1g1"));
        Assert.True(Ok(r, "e1c1"));
        // Capturing the a8 rook removes Black's queen-side right; Black still castles king-side.
        ChessGame x = Play(Board("r3k2r/8/8/8/8/8/6B1/R3K2R", Player.White), "g2a8");
        Assert.Contains(" KQk ", x.GetFen());
        Assert.False(Ok(x, "e8c8"));
        Assert.True(Ok(x, "e8g8"));

        // f1, a square the king crosses, is attacked, while c1 and d1 are not.
        ChessGame through = Board("4kr2/8/8/8/8/8/8/R3K2R", Player.White);
        Assert.False(Ok(through, "e1g1"));
        Assert.True(Ok(through, "e1c1"));
        // The first board attacks g1, the destination; the second puts the king in check; on the
        // third b1 is occupied, which the king never crosses but the rook path needs empty.
        Assert.False(Ok(Board("4k1r1/8/8/8/8/8/8/R3K2R", Player.White), "e1g1"));
        Assert.False(Ok(Board("4r1k1/8/8/8/8/8/8/R3K2R", Player.White), "e1c1"));
        Assert.False(Ok(Board("4k3/8/8/8/8/8/8/RN2K2R", Player.White), "e1c1"));
        Assert.True(Ok(Board("4k3/8/8/8/8/8/8/R3K1NR", Player.White), "e1c1"));
        Assert.False(Ok(Board("4k3/8/8/8/8/8/8/R3K1NR", Player.White), "e1g1"));
    }

    [Fact]
    public void EnPassant()
    {
        ChessGame g = Play(new ChessGame(), "e2e4", "a7a6", "e4e5", "d7d5");
        Assert.Contains(" d6 0 3", g.GetFen());
        // The move lands on d6 yet removes the pawn on d5; Moves[4] is the fifth move.
        Assert.Equal(MoveType.Move | MoveType.Capture, Do(g, "e5d6"));
        Assert.Null(At(g, "d5"));
        Assert.True(g.Moves[4].IsEnPassant);
        Assert.True(g.Moves[4].IsCapture);
        Assert.Equal(new Pawn(Player.Black), g.Moves[4].CapturedPiece);

        // The chance lapses after one other move pair, and two single steps of the pawn give none.
        ChessGame late = Play(new ChessGame(), "e2e4", "a7a6", "e4e5", "d7d5", "h2h3", "h7h6");
        Assert.False(Ok(late, "e5d6"));
        ChessGame single = Play(new ChessGame(), "e2e4", "d7d6", "e4e5", "d6d5");
        Assert.False(Ok(single, "e5d6"));
        // Taking en passant would clear rank 5 between the a5 king and the h5 rook, so it is
        // illegal; without the rook it is allowed.
        Assert.False(Ok(Play(Board("4k3/2p5/8/KP5r/8/8/8/8", Player.Black), "c7c5"), "b5c6"));
        Assert.True(Ok(Play(Board("4k3/2p5/8/KP6/8/8/8/8", Player.Black), "c7c5"), "b5c6"));
    }

    [Fact]
    public void Promotion()
    {
        ChessGame g = Board("1r5k/P7/8/8/8/8/8/K7", Player.White);
        Assert.True(g.IsPromotionMove(new Position("a7"), new Position("a8")));
        Assert.False(g.IsPromotionMove(new Position("a1"), new Position("a2")));
        // a8 and b8, each with four promotion pieces. Promotion to a king is rejected.
        Assert.Equal(8, g.GetValidMoves(new Position("a7")).Count);
        Assert.False(Ok(g, "a7a8K"));
        // A lower-case 'n' is accepted and is stored as 'N'.
        Assert.Equal(MoveType.Move | MoveType.Capture | MoveType.Promotion, Do(g, "a7b8n"));
        Assert.Equal(new Knight(Player.White), At(g, "b8"));
        Assert.Equal('N', g.Moves[0].Promotion);

        ChessGame q = Board("7k/P7/8/8/8/8/8/K7", Player.White);
        // With no letter given, the pawn becomes a queen, which checks h8 along rank 8.
        Assert.Equal(MoveType.Move | MoveType.Promotion, Do(q, "a7a8"));
        Assert.Equal(new Queen(Player.White), At(q, "a8"));
        Assert.True(q.IsInCheck(Player.Black));
        Assert.Equal("Q6k/8/8/8/8/8/8/K7 b - - 0 1", q.GetFen());
    }

    [Fact]
    public void Fen()
    {
        ChessGame g = new ChessGame();
        Assert.Equal("rnbqkbnr/pppppppp/8/8/8/8/PPPPPPPP/RNBQKBNR w KQkq - 0 1", g.GetFen());
        Play(g, "e2e4");
        // The en passant square e3 is written even though no Black pawn can take.
        Assert.Equal("rnbqkbnr/pppppppp/8/8/4P3/8/PPPP1PPP/RNBQKBNR b KQkq e3 0 1", g.GetFen());
        Play(g, "c7c5", "g1f3");
        // The knight move raises the halfmove clock to 1 and clears the en passant square.
        Assert.Equal("rnbqkbnr/pp1ppppp/8/2p5/4P3/5N2/PPPP1PPP/RNBQKB1R b KQkq - 1 2", g.GetFen());
    }
}
