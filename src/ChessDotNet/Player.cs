namespace ChessDotNet
{
    /// <summary>
    /// Current Player's turn.
    /// </summary>
    public enum Player
    {
        /// <summary>
        /// Black (usually second) player.
        /// </summary>
        Black,

        /// <summary>
        /// White (usually first) player.
        /// </summary>
        White,

        /// <summary>
        /// No player. E.g. game has ended.
        /// </summary>
        None
    }
}
