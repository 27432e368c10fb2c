namespace ChessDotNet
{
    /// <summary>
    /// State of the game triggered by a move.
    /// </summary>
    public enum GameEvent
    {
        /// <summary>
        /// One King threatens the other King.
        /// </summary>
        Check,

        /// <summary>
        /// One King is checkmate.
        /// </summary>
        Checkmate,

        /// <summary>
        /// Neither King can successfully move but their state is not checkmate.
        /// </summary>
        Stalemate,

        /// <summary>
        /// The game is drawn.
        /// </summary>
        Draw,

        /// <summary>
        /// Custom event.
        /// </summary>
        Custom,

        /// <summary>
        /// Game is resigned.
        /// </summary>
        Resign,

        /// <summary>
        /// Any other game end.
        /// </summary>
        VariantEnd,

        /// <summary>
        /// The game has moved but no other State change has been triggered.
        /// </summary>
        None
    }
}
