/*
 * Rook implementation of IGameStrategy in which every step is reported as valid and
 * GetValidPositions returns a new, empty list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SeldaLor {
  public class RookStrategy : IGameStrategy {
    public RookStrategy() {
    }

    public bool IsValidStep(Piece piece, BoardPosition next, BoardPosition[,] board) {
      return true;
    }

    public List<BoardPosition> GetValidPositions(Piece piece, BoardPosition[,] board) {
      List<BoardPosition> result = new List<BoardPosition>();
      return result;
    }
  }
}
