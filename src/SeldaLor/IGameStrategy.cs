/*
 * Declares validating one step, or listing valid positions, for a Piece on a BoardPosition grid.
 */
using System.Collections.Generic;

namespace SeldaLor
{
    public interface IGameStrategy
    {
        bool IsValidStep(Piece piece, BoardPosition next, BoardPosition[,] board);
        List<BoardPosition> GetValidPositions(Piece piece, BoardPosition[,] board);
    }
}
