/*
 * Game model: an 8×8 grid of BoardPosition squares indexed [column,row] from 0, a fixed pool of 32
 * Piece objects, and one shared strategy per piece type. The constructor builds the grid and the
 * pool with every piece Dead, so one of the InitBoard overloads must run before play. InitBoard
 * clears the board, takes Dead pieces from the pool by color and type, places them, and sets side,
 * turn and the in-progress state. MovePieceTo then checks each move, applies it and hands the turn
 * to the other color.
 */
using UnityEngine;

namespace SeldaLor
{

    public class ChessGame
    {
        /// <summary>
        /// Board edge length, used for both grid dimensions and for the bounds checks in
        /// MovePieceTo and GetPiece(column,row).
        /// </summary>
        public const int NUM_QUADS = 8;
        /// <summary>
        /// Size of the strategies array, one slot per piece type; InitPieces fills indices 0 to 5.
        /// </summary>
        public const int NUM_FIGURE_TYPES = 6;

        protected BoardPosition[,] board;
        /// <summary>
        /// Pool of 32 pieces reused across games; whether a piece is in play is tracked by its Dead
        /// or Alive status, not by removing it.
        /// </summary>
        protected Piece[] pieces;
        protected IGameStrategy[] strategies;

        protected GameState gameState;
        /// <summary>
        /// Color allowed to move next; MovePieceTo rejects pieces of the other color and flips this
        /// after each accepted move.
        /// </summary>
        protected PieceColor turn;
        /// <summary>
        /// Color this player plays: White after a local setup, or converted from the server code.
        /// </summary>
        protected PieceColor side;

        /// <summary>
        /// After construction every square is empty and every piece is Dead, so nothing can move
        /// until an InitBoard overload runs.
        /// </summary>
        public ChessGame()
        {
            this.InitPieces();
            this.gameState = GameState.GAME_START;
        }

        // Располагаем страты согласно Фигурам 
        protected void InitPieces()
        {
            // колонки и строки пронумерованы с 0
            this.board = new BoardPosition[ NUM_QUADS, NUM_QUADS ];
            // Pool layout: indices 0–7 white pawns, 8–15 black pawns, 16–27 two rounds of white
            // then black rook, knight and bishop, and 28–31 white king, white queen, black king,
            // black queen, 32 in all.
            this.pieces = new Piece[ 32 ];
            this.strategies = new IGameStrategy[NUM_FIGURE_TYPES];
            // Slot order is 0 pawn, 1 rook, 2 knight, 3 bishop, 4 queen, 5 king, matching the
            // indices used below; all pieces of one type share a single strategy instance.
            this.strategies[0] = new PawnStrategy();
            this.strategies[1] = new RookStrategy();
            this.strategies[2] = new KnightStrategy();
            this.strategies[3] = new BishopStrategy();
            this.strategies[4] = new QueenStrategy();
            this.strategies[5] = new KingStrategy();

            // Every square gets its own empty BoardPosition, so later code can index the grid
            // without null checks.
            for ( int column = 0; column < NUM_QUADS; ++column )
            {
                for ( int row = 0; row < NUM_QUADS; ++row )
                {
                    this.board[column, row] = new BoardPosition(column, row, null);
                }
            }

            for ( int i = 0; i < NUM_QUADS; ++i )
            {
                // Pieces start Dead so that GetPiece(color, type, Dead) can hand them out during
                // setup.
                this.pieces[i] = new Piece( PieceColor.White, PieceType.Pawn, PieceStatus.Dead, this.strategies[0]);
                this.pieces[i + NUM_QUADS] = new Piece( PieceColor.Black, PieceType.Pawn, PieceStatus.Dead, this.strategies[0]);
            }

            int idx = 16;
            for ( int i = 0; i < 2; ++i )
            {
                this.pieces[idx++] = new Piece( PieceColor.White, PieceType.Rook, PieceStatus.Dead, this.strategies[1]);
                this.pieces[idx++] = new Piece( PieceColor.White, PieceType.Knight, PieceStatus.Dead, this.strategies[2]);
                this.pieces[idx++] = new Piece( PieceColor.White, PieceType.Bishop, PieceStatus.Dead, this.strategies[3]);
                this.pieces[idx++] = new Piece( PieceColor.Black, PieceType.Rook, PieceStatus.Dead, this.strategies[1]);
                this.pieces[idx++] = new Piece( PieceColor.Black, PieceType.Knight, PieceStatus.Dead, this.strategies[2]);
                this.pieces[idx++] = new Piece( PieceColor.Black, PieceType.Bishop, PieceStatus.Dead, this.strategies[3]);
            }

            this.pieces[idx++] = new Piece( PieceColor.White, PieceType.King, PieceStatus.Dead, this.strategies[5]);
            this.pieces[idx++] = new Piece( PieceColor.White, PieceType.Queen, PieceStatus.Dead, this.strategies[4]);
            this.pieces[idx++] = new Piece( PieceColor.Black, PieceType.King, PieceStatus.Dead, this.strategies[5]);
            this.pieces[idx++] = new Piece( PieceColor.Black, PieceType.Queen, PieceStatus.Dead, this.strategies[4]);
        }


        // Отображаем шахматные фигуры в начальном состоянии
        public void InitBoard()
        {
            // Setup below only takes Dead pieces, so it must follow this clear; otherwise pieces
            // still in play from a previous game could not be taken again.
            this.ClearGamePositions();
            this.SetupDefaultPositions();
            // A local game always puts the player on White, with White to move.
            this.side = PieceColor.White;
            this.turn = PieceColor.White;
            this.gameState = GameState.GAME_PROCCESS;
        }

        // Отображаем шахматные фигуры в соответствии с данными с сервера
        public void InitBoard(int turn, int side, int[] board)
        {
            this.ClearGamePositions();
            this.SetupPositions(board);
            // Server codes start at 1; ToClientCode subtracts 1 before the cast, so server side 1
            // becomes client color value 0.
            this.side = (PieceColor)this.ToClientCode(side);
            this.turn = (PieceColor)this.ToClientCode(turn);
            this.gameState = GameState.GAME_PROCCESS;
        }

        // Получить колору фигуры в числовом представлении
        protected int GetFigureSideServer(int data)
        {
            // A server cell value is side * 10 + type, so the tens digit is the side; for 23 this
            // returns 2.
            return data / 10;
        }

        // Получить фигуру в числовом представлении
        protected int GetFigureTypeServer(int data)
        {
            // The units digit is the type; for 23 this returns 3.
            return data % 10;
        }

        // Установка фигур согласно конфигурации доски с сервера
        protected void SetupPositions(int[] board)
        {
            // 0   1   2   3   4   5   6   7   
            // 8   9   10  11  12  13  14  15  
            // 16  17  18  19  20  21  22  23  
            // 24  25  26  27  28  29  30  31  
            // 32  33  34  35  36  37  38  39  
            // 40  41  42  43  44  45  46  47  
            // 48  49  50  51  52  53  54  55  
            // 56  57  58  59  60  61  62  63

            int column = 0, row = 0;
            // Values are read row-major, 8 per row as in the grid above: the value at index i goes
            // to column i % 8, row i / 8, so index 10 lands on column 2, row 1. Fewer than 64
            // values leave the remaining squares empty.
            foreach(int v in board)
            {
                if(v != 0) // зачем устанавливать фигуру, если это "пустое" поле (на позиции нет фигуры, со стороны сервера)
                {
                    // clientColor holds the type from the units digit and clientType the color
                    // from the tens digit; for v = 23 these are type code 2 and color code 1.
                    PieceType clientColor = (PieceType)this.ToClientCode(this.GetFigureTypeServer(v));
                    PieceColor clientType = (PieceColor)this.ToClientCode(this.GetFigureSideServer(v));
                    // Takes the first Dead pool piece of that color and type. If the server sends
                    // more of a kind than the pool holds, this is null and SetPieceTo skips the
                    // square.
                    Piece piece = this.GetPiece( clientType, clientColor, PieceStatus.Dead );
                    this.SetPieceTo( piece, column, row );
                }
                Debug.Log("Column: " + column.ToString() + ", Row: " + row.ToString());
                // The column advances for every value, zeros included, so empty cells still take
                // up their square.
                column++;
                if(column >= ChessGame.NUM_QUADS)
                {
                    column = 0;
                    row++;
                }
            }
        }

        // Перевести фигуру из представления сервера в клиентское
        protected int ToClientCode(int serverCode)
        {
            // коды на сервере начинаются с 1, на клиенте с 0
            return serverCode - 1;
        }

        // Убираем шахматные фигуры с поля
        protected void ClearGamePositions()
        {
            // Squares are emptied first. A piece still points at its old square, but
            // Piece.SetPosition only clears that square if it still holds the same piece, so the
            // stale link is harmless.
            for ( int column = 0; column < this.board.GetLength( 0 ); ++column )
            {
                for ( int row = 0; row < this.board.GetLength( 1 ); ++row )
                {
                    this.board[column, row].Clear();
                }
            }
            // Every piece goes back to the pool, so the setup that follows can take it again.
            foreach (Piece piece in this.pieces)
            {
                piece.Dead();
            }
        }

        // Принудительная установка фигур на поле в стандартные позиции (белые внизу)
        protected void SetupDefaultPositions()
        {
            Piece piece;
            // Each pass takes one Dead pawn per color, and SetPieceTo marks it Alive, so the next
            // GetPiece call returns a different pawn. White pawns go on row 1 and black pawns on
            // row 6, across columns 0–7.
            for ( int i = 0; i < ChessGame.NUM_QUADS; ++i )
            {
                piece = this.GetPiece( PieceColor.White, PieceType.Pawn, PieceStatus.Dead );
                this.SetPieceTo( piece, i, 1 );

                piece = this.GetPiece( PieceColor.Black, PieceType.Pawn, PieceStatus.Dead );
                this.SetPieceTo( piece, i, 6 );
            }

            // Back ranks: white on row 0, black on row 7. Rooks go at columns 0 and 7, knights at
            // 1 and 6, bishops at 2 and 5, the queen at 3 and the king at 4.
            piece = this.GetPiece( PieceColor.White, PieceType.Rook, PieceStatus.Dead );
            this.SetPieceTo( piece, 0, 0 );

            piece = this.GetPiece( PieceColor.White, PieceType.Rook, PieceStatus.Dead );
            this.SetPieceTo( piece, 7, 0 );

            piece = this.GetPiece( PieceColor.Black, PieceType.Rook, PieceStatus.Dead );
            this.SetPieceTo( piece, 0, 7 );

            piece = this.GetPiece( PieceColor.Black, PieceType.Rook, PieceStatus.Dead );
            this.SetPieceTo( piece, 7, 7 );

            piece = this.GetPiece( PieceColor.White, PieceType.Knight, PieceStatus.Dead );
            this.SetPieceTo( piece, 1, 0 );

            piece = this.GetPiece( PieceColor.White, PieceType.Knight, PieceStatus.Dead );
            this.SetPieceTo( piece, 6, 0 );

            piece = this.GetPiece( PieceColor.Black, PieceType.Knight, PieceStatus.Dead );
            this.SetPieceTo( piece, 1, 7 );

            piece = this.GetPiece( PieceColor.Black, PieceType.Knight, PieceStatus.Dead );
            this.SetPieceTo( piece, 6, 7 );

            piece = this.GetPiece( PieceColor.White, PieceType.Bishop, PieceStatus.Dead );
            this.SetPieceTo( piece, 2, 0 );

            piece = this.GetPiece( PieceColor.White, PieceType.Bishop, PieceStatus.Dead );
            this.SetPieceTo( piece, 5, 0 );

            piece = this.GetPiece( PieceColor.Black, PieceType.Bishop, PieceStatus.Dead );
            this.SetPieceTo( piece, 2, 7 );

            piece = this.GetPiece( PieceColor.Black, PieceType.Bishop, PieceStatus.Dead );
            this.SetPieceTo( piece, 5, 7 );

            piece = this.GetPiece( PieceColor.White, PieceType.Queen, PieceStatus.Dead );
            this.SetPieceTo( piece, 3, 0 );

            piece = this.GetPiece( PieceColor.White, PieceType.King, PieceStatus.Dead );
            this.SetPieceTo( piece, 4, 0 );

            piece = this.GetPiece( PieceColor.Black, PieceType.Queen, PieceStatus.Dead );
            this.SetPieceTo( piece, 3, 7 );

            piece = this.GetPiece( PieceColor.Black, PieceType.King, PieceStatus.Dead );
            this.SetPieceTo( piece, 4, 7 );
        }

        // Перемещение шахматной фигуры на указанную позиции
        public void SetPieceTo(Piece piece, int column, int row)
        {
            // A null piece, which GetPiece returns when no matching Dead piece is left, is
            // ignored, so that square stays empty.
            if (piece == null)
            {
                return;
            }
            
            // Утсанавливаем позицию данной фигуре
            piece.SetPosition( this.board[column, row] );
            // Alive must follow placement: it takes the piece out of the Dead pool for later
            // GetPiece calls and resets its move counter to 0, so placed pieces count as unmoved.
            // Callers must pass coordinates 0–7, since the grid index is not range-checked here.
            piece.Alive();
        }

        // Перемещение фигуры по полю согласно правилам шахмат
        public int MovePieceTo(Piece piece, int column, int row)
        {
            // Returns 1 for any rejected move and 0 for success. Checks run in this order, and a
            // failure returns before any state changes.
            if (piece == null || piece.IsDead())
                return 1;

            // Only the side whose turn it is may move.
            if (piece.GetPieceColor() != this.turn)
                return 1;
            
            if ( ( column < 0 || column >= ChessGame.NUM_QUADS ) || ( row < 0 || row >= ChessGame.NUM_QUADS ) ) // не выходим за пределы поля
                return 1;
            
            BoardPosition nextPosition = this.board[ column, row ]; // Будущая позиция, куда хотим переместить фигуру

            // Проверка согласно стратегии передвижения
            if(!piece.IsValidStep(this.board, nextPosition))
                return 1;

            // Если позиция занята
            if (!nextPosition.IsEmpty())
            {
                // An occupied target is a capture only when the colors differ.
                Piece anothePiece = nextPosition.GetPiece(); // фигура, находящаяся на новой позиции

                if (piece.GetPieceColor() == anothePiece.GetPieceColor()) // если фигура одного цвета (своя), забрать ее нельзя - невозможно переместить
                    return 1;

                // Обозначенная фигура - "убита"
                anothePiece.Dead();
            }

            // Устанавливаем фигуру в указанную позицию
            piece.SetPosition(nextPosition);
            // From here IsMoved returns true; a captured piece's counter is reset to 0 by Dead.
            piece.IncMoveCounter();

            // Меняем ход
            this.turn = (turn == PieceColor.White) ? PieceColor.Black : PieceColor.White;

            // The turn flips only on this path, since every rejection returned earlier.
            return 0; // Фигура перемещена
        }

        // Получить всю доску
        public BoardPosition[,] GetBoard()
        {
            return this.board;
        }

        // Получить позицию на доске по column и row
        public Piece GetPiece( int column, int row )
        {
            // Out-of-range coordinates return null, the same as an empty square, so callers can
            // probe neighbours without their own bounds checks.
            if ( ( column < 0 || column >= ChessGame.NUM_QUADS ) || ( row < 0 || row >= ChessGame.NUM_QUADS ) )
                return null;

            return this.board[ column, row ].GetPiece();
        }

        // Получить фигуру для дальнейшей обработки (с учетом ограничений, переданных в метод)
        public Piece GetPiece(PieceColor color, PieceType type, PieceStatus status = PieceStatus.Alive)
        {
            // Scans the pool in order and returns the first match, so repeated calls with the same
            // filter return the same piece until its status changes. The default status Alive
            // finds a piece in play; the result is null when nothing matches.
            for (int i = 0; i < this.pieces.Length; ++i)
            {
                if (this.pieces[i].GetPieceColor() != color)
                    continue;

                if (this.pieces[i].GetPieceType() != type)
                    continue;

                if (this.pieces[i].GetPieceStatus() != status)
                    continue;
                
                return this.pieces[i];
            }

            return null;
        }

        // Получить сторону, что играет данный игрок
        public PieceColor GetSide()
        {
            return this.side;
        }

        // Получить состояние игры
        public GameState GetTurn()
        {
            return this.gameState;
        }

        // Поиск угрозы шаха королю
        public PieceKingThreat SearchKingThreat(BoardPosition[,] allBoard)
        {
            return PieceKingThreat.None;
        }
    }

}
