using System;

namespace ChessDotNet
{
    /// <summary>
    /// Individual move.
    /// </summary>
    [Flags]
    public enum MoveType
    {
        /// <summary>
        /// Move is invalid. 
        /// </summary>
        Invalid = 1,

        /// <summary>
        /// Move is valid. 
        /// </summary>
        Move = 2,

        /// <summary>
        /// Valid move which also captures a piece. 
        /// </summary>
        Capture = 4,

        /// <summary>
        /// Move that is deemed Castling two pieces can reposition on the board. 
        /// </summary>
        Castling = 8,

        /// <summary>
        /// Move that promotes a pawn to a piece of choice.
        /// </summary>
        Promotion = 16
    }
}
