/*
 * Movement strategy for queens. IsValidStep accepts every target square, and GetValidPositions
 * returns a new empty list on each call.
 */
using System.Collections.Generic;

namespace SeldaLor
{
    public class QueenStrategy : IGameStrategy
    {
        public bool IsValidStep(Piece piece, BoardPosition next, BoardPosition[,] board)
        {
            return true;
        }

        public List<BoardPosition> GetValidPositions(Piece piece, BoardPosition[,] board)
        {
            List<BoardPosition> positions = new List<BoardPosition>();
            return positions;
        }
    }

}
