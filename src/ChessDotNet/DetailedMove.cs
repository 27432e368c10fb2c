namespace ChessDotNet
{
    /// <summary>
    /// A move as made: the moving piece, what it took, castling and en passant. Promotion holds the piece actually chosen.
    /// </summary>
    public class DetailedMove : Move
    {
        public Piece Piece { get; }
        public Piece CapturedPiece { get; }
        public bool IsCapture { get; }
        public CastlingType Castling { get; }
        public bool IsEnPassant { get; }

        public DetailedMove(Move move, char? promotion, Piece piece, Piece capturedPiece, CastlingType castling, bool isEnPassant)
            : base(move.OriginalPosition, move.NewPosition, move.Player, promotion)
        {
            Piece = piece;
            CapturedPiece = capturedPiece;
            IsCapture = capturedPiece != null;
            Castling = castling;
            IsEnPassant = isEnPassant;
        }
    }
}
