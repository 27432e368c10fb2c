/*
 * Pawn piece; its FEN letter is P for white, p for black.
 */
namespace ChessDotNet.Pieces
{
    public class Pawn : Piece
    {
        public Pawn(Player owner) : base(owner)
        {
        }

        public override char GetFenCharacter()
        {
            return Fen('P');
        }
    }
}
