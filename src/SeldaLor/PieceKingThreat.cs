/*
 * Lists king threat levels: None 0, Check 1, CheckMate 2.
 */
namespace SeldaLor
{
	public enum PieceKingThreat
	{
		None,
		Check,
		CheckMate
	}
}
