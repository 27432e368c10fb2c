namespace SeldaLor
{

    /// <summary>
    /// One square of the board: its column, its row, the piece on it and whether it is empty.
    /// </summary>
    public class BoardPosition
    {
        int       column;
        int       row;
        BoardPositionState state;
        Piece     piece;

        /// <summary>
        /// Without a piece the square starts empty; with one it starts full.
        /// </summary>
        public BoardPosition( int column, int row, Piece piece = null )
        {
            this.SetPosition(column, row);
            if(piece == null)
            {
                this.Clear();
            }
            else
            {
                this.SetPiece(piece);
            }
        }

        // Сохраняем координаты расположения
        protected void SetPosition(int column, int row)
        {
            this.column = column;
            this.row = row;
        }

        // Указываем состояние поля
        protected void SetState(BoardPositionState state)
        {
            this.state = state;
        }

        // Устанавливаем на позицию шахматную фигуру
        public void SetPiece( Piece piece )
        {
            this.piece = piece;
            // The square is marked full even when the piece passed in is null.
            this.SetState( BoardPositionState.Full );
        }

        // Возвращает установленную на поле фигуру (или null, если фигура не установлена)
        public Piece GetPiece()
        {
            return this.piece;
        }

        // Убирает с позиции шахматную фигуру
        public void Clear()
        {
            this.piece = null;
            this.SetState( BoardPositionState.Empty );
        }


        // Проверяет, пустое ли поле
        public bool IsEmpty()
        {
            // Emptiness is read from the state, not from whether the piece is null.
            return this.state == BoardPositionState.Empty;
        }

        // Получить координату группы столбца
        public int GetColumn()
        {
            return this.column;
        }

        // Получить координату строки
        public int GetRow()
        {
            return this.row;
        }

        // Состояние позиции
        public BoardPositionState GetState()
        {
            return this.state;
        }

    }

}
