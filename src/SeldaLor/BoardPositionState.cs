namespace SeldaLor
{
    /// <summary>
    /// Defined state of a board position.
    /// There are only 2 possible states:
    /// - empty (no <see cref="UIPiece"/>)
    /// - full (<see cref="UIPiece"/> on that position)
    /// </summary>
    public enum BoardPositionState
    {
        /// <summary>
        /// Empty is 0, so a default-initialised state reads as Empty.
        /// </summary>
        Empty,
        Full
    }
}
