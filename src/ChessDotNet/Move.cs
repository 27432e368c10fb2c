/*
 * Stores a requested move's two squares, its player and an optional promotion letter, upper-casing
 * that letter so lower-case input matches.
 */
namespace ChessDotNet
{
    /// <summary>
    /// A move request; Promotion is 'Q', 'R', 'B', 'N' or null.
    /// </summary>
    public class Move
    {
        public Position OriginalPosition { get; }
        public Position NewPosition { get; }
        public Player Player { get; }
        public char? Promotion { get; }

        public Move(Position from, Position to, Player player, char? promotion = null)
        {
            OriginalPosition = from;
            NewPosition = to;
            Player = player;
            Promotion = promotion.HasValue ? char.ToUpperInvariant(promotion.Value) : promotion;
        }

        public override string ToString()
        {
            // A null Promotion concatenates as empty text, so only a promotion adds a trailing
            // letter after the two squares.
            return OriginalPosition + "-" + NewPosition + Promotion;
        }
    }
}
