namespace ChessDotNet
{
    /// <summary>
    /// A chess piece of one player; equal to any piece of the same type and owner.
    /// </summary>
    public abstract class Piece
    {
        public Player Owner { get; }

        protected Piece(Player owner)
        {
            Owner = owner;
        }

        /// <summary>
        /// FEN letter: upper case for white, lower case for black.
        /// </summary>
        public abstract char GetFenCharacter();

        /// <summary>
        /// Gives the white letter as is and lower-cases it for black.
        /// </summary>
        protected char Fen(char white)
        {
            return Owner == Player.White ? white : char.ToLowerInvariant(white);
        }

        public override bool Equals(object obj)
        {
            return obj != null && obj.GetType() == GetType() && ((Piece)obj).Owner == Owner;
        }

        public override int GetHashCode()
        {
            return GetFenCharacter();
        }

        public static bool operator ==(Piece a, Piece b)
        {
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(Piece a, Piece b)
        {
            return !(a == b);
        }
    }
}
