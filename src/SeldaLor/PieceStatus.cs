/*
 * Lists piece states: Alive is 0 and the default, Dead is 1.
 */
namespace SeldaLor
{
	public enum PieceStatus
	{
		Alive,
		Dead
	}
}
