namespace SeldaLor
{
	public enum PieceType
	{
		/// <summary>
		/// Pawn, Rook, Knight, Bishop, Queen, King give 0 to 5, the numbers VelveLia.ChessMap
		/// assigns to the same names.
		/// </summary>
		Pawn,
		Rook,
		Knight,
		Bishop,
		Queen,
		King
	}
}
