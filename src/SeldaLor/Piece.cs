using UnityEngine;

namespace SeldaLor
{
    public class Piece 
    {
        private PieceVisualizer visualizer;
        private PieceType type;
        private PieceColor color;
        private PieceStatus status;
        private BoardPosition boardPosition;
        private IGameStrategy movementStrategy;
        private int movementCounter;

        /// <summary>
        /// The move counter starts at 0. A null strategy allows every step.
        /// </summary>
        public Piece( PieceColor color, PieceType type, PieceStatus status, IGameStrategy strategy = null )
        {
            this.movementCounter = 0;
            this.status = status;
            this.color = color;
            this.type = type;
            this.movementStrategy = strategy;
        }

        // Узнать тип фигуры
        public PieceType GetPieceType()
        {
            return this.type;
        }

        // Узнать цвет фигуры
        public PieceColor GetPieceColor()
        {
            return this.color;
        }

        // Узнать статус фигуры
        public PieceStatus GetPieceStatus()
        {
            return this.status;
        }

        // Узнать позицию фигуры
        public BoardPosition GetBoardPosition()
        {
            return this.boardPosition;
        }

        // Устанавливаем фигуре позицию
        public void SetPosition( BoardPosition boardPosition )
        {
            // The old square is cleared before the new one is taken, so the piece is never on two
            // squares at once; a square another piece has taken since is left to it.
            if ( this.boardPosition != null && this.boardPosition.GetPiece() == this )
            {
                this.boardPosition.Clear();
            }

            this.boardPosition = boardPosition;
            // This links both ways: the square now points back to this piece.
            this.boardPosition.SetPiece(this);
        }

        // Поступила информация, что фигура жива
        public void Alive()
        {
            this.status = PieceStatus.Alive;
            this.movementCounter = 0;
        }

        // Поступила информация, что фигура "убита"
        public void Dead()
        {
            // Both Dead and Alive reset the counter, so a piece that comes back counts as not yet
            // moved.
            this.status = PieceStatus.Dead;
            this.movementCounter = 0;
        }

        public bool IsDead()
        {
            return ( this.status == PieceStatus.Dead );
        }

        /// <summary>
        /// This is true after at least one successful move since the piece was last made alive or
        /// dead.
        /// </summary>
        public bool IsMoved()
        {
            return ( this.movementCounter != 0 );
        }

        public void IncMoveCounter()
        {
            this.movementCounter++;
        }

        // Получить визуальную обертку фигуры
        public PieceVisualizer GetVisualizer()
        {
            return this.visualizer;
        }

        // Устанавливаем "обертку" для данной фигуры
        public void SetVisualizer( PieceVisualizer visualizer )
        {
            this.visualizer = visualizer;
        }

        // Определить стратегию ходов для данной фигуры
        public void SetStrategy( IGameStrategy strategy )
        {
            this.movementStrategy = strategy;
        }

        // Проверка хода согласно стратегии передвижения фигуры
        public bool IsValidStep( BoardPosition[,] allBoard, BoardPosition nextBoardPosition )
        {
            if ( this.movementStrategy != null )
            {
                return this.movementStrategy.IsValidStep( this, nextBoardPosition, allBoard );
            }

            // Without a strategy every step is allowed.
            return true;
        }
    }

}
