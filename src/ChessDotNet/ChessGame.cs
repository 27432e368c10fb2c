using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using ChessDotNet.Pieces;

namespace ChessDotNet
{
    /// <summary>
    /// Chess rules on a board indexed y*8+x: legal moves (own king never left in check), castling, en passant,
    /// promotion, check, checkmate, stalemate, FEN and the list of moves made.
    /// </summary>
    public class ChessGame
    {
        protected static readonly int[] Orth = { 1, 0, -1, 0, 0, 1, 0, -1 };
        protected static readonly int[] Diag = { 1, 1, 1, -1, -1, 1, -1, -1 };
        protected static readonly int[] All = Orth.Concat(Diag).ToArray();
        protected static readonly int[] Jumps = { 1, 2, 2, 1, 2, -1, 1, -2, -1, -2, -2, -1, -2, 1, -1, 2 };

        protected Piece[] board = new Piece[64];
        /// <summary>Castling rights: white king side, white queen side, black king side, black queen side.</summary>
        protected bool[] castle = new bool[4];
        /// <summary>Square passed over by the last move's pawn double step, else -1.</summary>
        protected int enPassant = -1;
        protected int halfmove;
        protected int fullmove = 1;
        protected List<DetailedMove> moves = new List<DetailedMove>();

        public Player WhoseTurn { get; protected set; }
        public ReadOnlyCollection<DetailedMove> Moves { get; }

        public ChessGame() : this(StartBoard(), Player.White)
        {
        }

        /// <summary>
        /// A game from board (y*8+x, null = empty); castling rights where king and rook stand on their home squares.
        /// </summary>
        public ChessGame(Piece[] board, Player whoseTurn)
        {
            Array.Copy(board, this.board, 64);
            WhoseTurn = whoseTurn;
            Moves = moves.AsReadOnly();
            for (int i = 0; i < 4; i++)
            {
                Player p = i < 2 ? Player.White : Player.Black;
                int k = i < 2 ? 4 : 60;
                castle[i] = this.board[k] == new King(p) && this.board[k + (i % 2 == 0 ? 3 : -4)] == new Rook(p);
            }
        }

        protected static Piece[] StartBoard()
        {
            Piece[] b = new Piece[64];
            for (int x = 0; x < 8; x++)
            {
                b[8 + x] = new Pawn(Player.White);
                b[48 + x] = new Pawn(Player.Black);
                b[x] = Create("RNBQKBNR"[x], Player.White);
                b[56 + x] = Create("RNBQKBNR"[x], Player.Black);
            }
            return b;
        }

        protected static Piece Create(char kind, Player owner)
        {
            switch (kind)
            {
                case 'K': return new King(owner);
                case 'R': return new Rook(owner);
                case 'B': return new Bishop(owner);
                case 'N': return new Knight(owner);
                case 'P': return new Pawn(owner);
                default: return new Queen(owner);
            }
        }

        protected static char Kind(Piece p) => p == null ? ' ' : char.ToUpperInvariant(p.GetFenCharacter());
        protected static Player Other(Player p) => p == Player.White ? Player.Black : Player.White;
        protected static bool In(int x, int y) => x >= 0 && x < 8 && y >= 0 && y < 8;
        protected static bool Valid(Position p) => p != null && In(p.X, p.Y);
        protected static int Sq(Position p) => p.Y * 8 + p.X;
        protected static Position Pos(int s) => new Position(s % 8, s / 8);

        public Piece GetPieceAt(Position p) => board[Sq(p)];
        public Piece[] GetBoard() => (Piece[])board.Clone();

        /// <summary>
        /// Whether a piece of owner whose FEN letter (upper case) is in kinds stands on (x, y) of b.
        /// </summary>
        protected static bool Is(Piece[] b, int x, int y, Player owner, string kinds)
        {
            return In(x, y) && b[y * 8 + x] != null && b[y * 8 + x].Owner == owner && kinds.IndexOf(Kind(b[y * 8 + x])) >= 0;
        }

        /// <summary>
        /// Whether square s of b is attacked by a piece of player by.
        /// </summary>
        protected static bool Attacked(Piece[] b, int s, Player by)
        {
            int x = s % 8, y = s / 8, dy = by == Player.White ? -1 : 1;
            if (Is(b, x - 1, y + dy, by, "P") || Is(b, x + 1, y + dy, by, "P")) return true;
            for (int i = 0; i < 16; i += 2)
            {
                if (Is(b, x + Jumps[i], y + Jumps[i + 1], by, "N") || Is(b, x + All[i], y + All[i + 1], by, "K")) return true;
                int cx = x + All[i], cy = y + All[i + 1];
                while (In(cx, cy) && b[cy * 8 + cx] == null)
                {
                    cx += All[i];
                    cy += All[i + 1];
                }
                if (Is(b, cx, cy, by, i < 8 ? "RQ" : "BQ")) return true;
            }
            return false;
        }

        /// <summary>
        /// Destinations of the piece on s by its way of moving, not yet checked for its own king's safety.
        /// </summary>
        protected List<int> Targets(int s)
        {
            List<int> r = new List<int>();
            Piece p = board[s];
            int x = s % 8, y = s / 8;
            switch (Kind(p))
            {
                case 'K':
                    Slide(r, x, y, All, 1, p.Owner);
                    Castlings(r, s, p.Owner);
                    break;
                case 'Q': Slide(r, x, y, All, 8, p.Owner); break;
                case 'R': Slide(r, x, y, Orth, 8, p.Owner); break;
                case 'B': Slide(r, x, y, Diag, 8, p.Owner); break;
                case 'N': Slide(r, x, y, Jumps, 1, p.Owner); break;
                case 'P':
                    int dy = p.Owner == Player.White ? 1 : -1, f = s + 8 * dy;
                    if (!In(x, y + dy)) break;
                    if (board[f] == null)
                    {
                        r.Add(f);
                        if (y == (dy > 0 ? 1 : 6) && board[f + 8 * dy] == null) r.Add(f + 8 * dy);
                    }
                    for (int dx = -1; dx <= 1; dx += 2)
                    {
                        if (In(x + dx, y + dy) && (board[f + dx] != null ? board[f + dx].Owner != p.Owner : f + dx == enPassant && p.Owner == WhoseTurn))
                            r.Add(f + dx);
                    }
                    break;
            }
            return r;
        }

        /// <summary>
        /// Adds the squares up to max steps along each direction pair of d, stopping at a piece (taken if not own's).
        /// </summary>
        protected void Slide(List<int> r, int x, int y, int[] d, int max, Player own)
        {
            for (int i = 0; i < d.Length; i += 2)
            {
                for (int n = 1, cx = x + d[i], cy = y + d[i + 1]; n <= max && In(cx, cy); n++, cx += d[i], cy += d[i + 1])
                {
                    Piece q = board[cy * 8 + cx];
                    if (q == null || q.Owner != own) r.Add(cy * 8 + cx);
                    if (q != null) break;
                }
            }
        }

        /// <summary>
        /// Adds the king's castling squares: rights kept, squares between empty, king not in or passing through check.
        /// </summary>
        protected void Castlings(List<int> r, int s, Player own)
        {
            int c = own == Player.White ? 0 : 2;
            if (s != (c == 0 ? 4 : 60) || Attacked(board, s, Other(own))) return;
            if (castle[c] && board[s + 1] == null && board[s + 2] == null && !Attacked(board, s + 1, Other(own))) r.Add(s + 2);
            if (castle[c + 1] && board[s - 1] == null && board[s - 2] == null && board[s - 3] == null && !Attacked(board, s - 1, Other(own)))
                r.Add(s - 2);
        }

        /// <summary>
        /// Moves the piece from -> to on b with the en passant capture, the castling rook and the promotion
        /// (queen when promo is null); returns the captured piece.
        /// </summary>
        protected Piece Apply(Piece[] b, int from, int to, char? promo, out CastlingType castling, out bool ep)
        {
            Piece p = b[from], cap = b[to];
            int fx = from % 8, tx = to % 8;
            castling = CastlingType.None;
            ep = Kind(p) == 'P' && to == enPassant && cap == null && fx != tx;
            if (ep)
            {
                cap = b[from - fx + tx];
                b[from - fx + tx] = null;
            }
            if (Kind(p) == 'K' && Math.Abs(tx - fx) == 2)
            {
                castling = tx > fx ? CastlingType.KingSide : CastlingType.QueenSide;
                int rook = tx > fx ? from + 3 : from - 4;
                b[(from + to) / 2] = b[rook];
                b[rook] = null;
            }
            b[from] = null;
            b[to] = Promo(p, to) ? Create(promo ?? 'Q', p.Owner) : p;
            return cap;
        }

        protected static bool Promo(Piece p, int to) => Kind(p) == 'P' && (to < 8 || to >= 56);

        protected int KingOf(Piece[] b, Player p) => Array.FindIndex(b, q => q == new King(p));

        /// <summary>
        /// Whether the piece on from may go to to: a destination of its own and its king not in check afterwards.
        /// </summary>
        protected bool Legal(int from, int to)
        {
            if (board[from] == null || !Targets(from).Contains(to)) return false;
            Player own = board[from].Owner;
            Piece[] b = GetBoard();
            Apply(b, from, to, null, out _, out _);
            int k = KingOf(b, own);
            return k < 0 || !Attacked(b, k, Other(own));
        }

        public bool IsValidMove(Move m)
        {
            if (m == null || !Valid(m.OriginalPosition) || !Valid(m.NewPosition) || m.Player != WhoseTurn) return false;
            int from = Sq(m.OriginalPosition), to = Sq(m.NewPosition);
            if (board[from] == null || board[from].Owner != m.Player || !Legal(from, to)) return false;
            return m.Promotion == null || !Promo(board[from], to) || "QRBN".IndexOf(m.Promotion.Value) >= 0;
        }

        /// <summary>
        /// Makes the move (Invalid and nothing changes when illegal, unless alreadyValidated); a pawn reaching
        /// the last rank without Promotion becomes a queen.
        /// </summary>
        public MoveType MakeMove(Move m, bool alreadyValidated)
        {
            if (!alreadyValidated && !IsValidMove(m)) return MoveType.Invalid;
            int from = Sq(m.OriginalPosition), to = Sq(m.NewPosition);
            Piece p = board[from];
            bool promo = Promo(p, to);
            char? pc = promo ? m.Promotion ?? 'Q' : (char?)null;
            Piece cap = Apply(board, from, to, pc, out CastlingType castling, out bool ep);
            for (int i = 0; i < 4; i++)
            {
                int k = i < 2 ? 4 : 60, r = k + (i % 2 == 0 ? 3 : -4);
                if (from == k || from == r || to == r) castle[i] = false;
            }
            enPassant = Kind(p) == 'P' && Math.Abs(to - from) == 16 ? (from + to) / 2 : -1;
            halfmove = Kind(p) == 'P' || cap != null ? 0 : halfmove + 1;
            if (p.Owner == Player.Black) fullmove++;
            WhoseTurn = Other(p.Owner);
            moves.Add(new DetailedMove(m, pc, p, cap, castling, ep));
            return MoveType.Move | (cap != null ? MoveType.Capture : 0) | (castling != CastlingType.None ? MoveType.Castling : 0)
                | (promo ? MoveType.Promotion : 0);
        }

        /// <summary>
        /// Legal moves of the piece on from (of either player); a promotion gives one move per piece Q, R, B, N.
        /// </summary>
        public ReadOnlyCollection<Move> GetValidMoves(Position from)
        {
            List<Move> r = new List<Move>();
            int s = Valid(from) ? Sq(from) : 0;
            if (!Valid(from) || board[s] == null) return r.AsReadOnly();
            foreach (int t in Targets(s).Where(t => Legal(s, t)))
            {
                foreach (char? c in Promo(board[s], t) ? new char?[] { 'Q', 'R', 'B', 'N' } : new char?[] { null })
                    r.Add(new Move(from, Pos(t), board[s].Owner, c));
            }
            return r.AsReadOnly();
        }

        public ReadOnlyCollection<Move> GetValidMoves(Player player)
        {
            List<Move> r = new List<Move>();
            for (int s = 0; s < 64; s++)
            {
                if (board[s] != null && board[s].Owner == player) r.AddRange(GetValidMoves(Pos(s)));
            }
            return r.AsReadOnly();
        }

        public bool HasAnyValidMoves(Player player) => GetValidMoves(player).Count > 0;

        public bool IsPromotionMove(Position from, Position to)
        {
            return Valid(from) && Valid(to) && Promo(board[Sq(from)], Sq(to)) && Legal(Sq(from), Sq(to));
        }

        public bool IsInCheck(Player player)
        {
            int k = KingOf(board, player);
            return k >= 0 && Attacked(board, k, Other(player));
        }

        public bool IsCheckmated(Player player) => IsInCheck(player) && !HasAnyValidMoves(player);
        public bool IsStalemated(Player player) => !IsInCheck(player) && !HasAnyValidMoves(player);

        /// <summary>
        /// FEN: placement, side to move, castling rights, en passant square, halfmove clock, fullmove number.
        /// </summary>
        public string GetFen()
        {
            StringBuilder sb = new StringBuilder();
            for (int y = 7; y >= 0; y--)
            {
                for (int x = 0, empty = 0; x < 8; x++)
                {
                    Piece p = board[y * 8 + x];
                    empty = p == null ? empty + 1 : 0;
                    if (p != null) sb.Append(p.GetFenCharacter());
                    else if (x == 7 || board[y * 8 + x + 1] != null) sb.Append(empty);
                }
                if (y > 0) sb.Append('/');
            }
            string c = (castle[0] ? "K" : "") + (castle[1] ? "Q" : "") + (castle[2] ? "k" : "") + (castle[3] ? "q" : "");
            return sb + (WhoseTurn == Player.White ? " w " : " b ") + (c == "" ? "-" : c) + " "
                + (enPassant < 0 ? "-" : Pos(enPassant).ToString()) + " " + halfmove + " " + fullmove;
        }
    }
}
