namespace VelveLia
{
    /// <summary>
    /// Listed out of numeric order; by value Pawn 0, Rook 1, Knight 2, Bishop 3, Queen 4, King 5,
    /// matching SeldaLor.PieceType.
    /// </summary>
    public enum ChessMap
    {
        Pawn = 0,
        Knight = 2,
        Bishop = 3,
        Rook = 1,
        Queen = 4,
        King = 5
    }
}
