/*
 * Knight piece; its FEN letter is N for white, n for black.
 */
namespace ChessDotNet.Pieces
{
    public class Knight : Piece
    {
        public Knight(Player owner) : base(owner)
        {
        }

        public override char GetFenCharacter()
        {
            return Fen('N');
        }
    }
}
