/*
 * Bishop piece; its FEN letter is B for white, b for black.
 */
namespace ChessDotNet.Pieces
{
    public class Bishop : Piece
    {
        public Bishop(Player owner) : base(owner)
        {
        }

        public override char GetFenCharacter()
        {
            return Fen('B');
        }
    }
}
