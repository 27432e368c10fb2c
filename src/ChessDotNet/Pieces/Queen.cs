/*
 * Queen piece; its FEN letter is Q for white, q for black.
 */
namespace ChessDotNet.Pieces
{
    public class Queen : Piece
    {
        public Queen(Player owner) : base(owner)
        {
        }

        public override char GetFenCharacter()
        {
            return Fen('Q');
        }
    }
}
