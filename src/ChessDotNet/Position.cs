/*
 * Represents a board square by column and row, compared by value: two instances for the same
 * square are equal and hash alike, and ToString writes the algebraic name.
 */
namespace ChessDotNet
{
    /// <summary>
    /// A square: X is the column (0..7 = file a..h), Y the row (0..7 = rank 1..8).
    /// </summary>
    public class Position
    {
        public int X { get; }
        public int Y { get; }

        public Position(int x, int y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Parses algebraic notation such as "e2".
        /// </summary>
        public Position(string square) : this(char.ToLowerInvariant(square[0]) - 'a', square[1] - '1')
        {
        }

        public override bool Equals(object obj)
        {
            Position p = obj as Position;
            return !ReferenceEquals(p, null) && p.X == X && p.Y == Y;
        }

        public override int GetHashCode()
        {
            // Uses the square index y*8+x that ChessGame uses, e.g. (4, 1) gives 12.
            return Y * 8 + X;
        }

        public static bool operator ==(Position a, Position b)
        {
            // ReferenceEquals keeps the null checks from calling this operator again; two nulls
            // count as equal.
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(Position a, Position b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            // For example, (4, 1) gives "e2", the reverse of the string constructor.
            return (char)('a' + X) + "" + (char)('1' + Y);
        }
    }
}
