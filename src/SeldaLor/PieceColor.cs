/*
 * White is 0 and Black is 1, the reverse of ChessDotNet.Player's order.
 */
namespace SeldaLor
{
	public enum PieceColor
	{
		White,
		Black
	}
}
