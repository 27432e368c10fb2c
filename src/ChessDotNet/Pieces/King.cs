/*
 * King piece; its FEN letter is K for white, k for black.
 */
namespace ChessDotNet.Pieces
{
    public class King : Piece
    {
        public King(Player owner) : base(owner)
        {
        }

        public override char GetFenCharacter()
        {
            return Fen('K');
        }
    }
}
