namespace ChessDotNet
{
    /// <summary>
    /// Supported Castling moves.
    /// </summary>
    public enum CastlingType
    {
        /// <summary>
        /// No castling.
        /// </summary>
        None,
        
        /// <summary>
        /// Castling King Side, where the <see cref="Rook"/> of the moving player is on the right-hand side of the <see cref="ChessGame.Board"/> and the <see cref="King"/> moves towards it.
        /// The <see cref="Rook"/> and the <see cref="King"/> switch places.
        /// </summary>
        KingSide,

        /// <summary>
        /// Castling Queen Side, where the <see cref="Rook"/> of the moving player is on the left-hand side of the <see cref="ChessGame.Board"/> and the <see cref="King"/> moves towards it.
        /// The <see cref="Rook"/> and the <see cref="King"/> switch places.
        /// </summary>
        QueenSide
    }
}
