/*
 * Rook piece; its FEN letter is R for white, r for black.
 */
namespace ChessDotNet.Pieces
{
    public class Rook : Piece
    {
        public Rook(Player owner) : base(owner)
        {
        }

        public override char GetFenCharacter()
        {
            return Fen('R');
        }
    }
}
