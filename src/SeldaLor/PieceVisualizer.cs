/*
 * Unity component that represents one Piece on screen and forwards selection and drag input for it
 * to the ChessManager singleton. SetPiece links the two both ways so the Piece can reach its
 * visualizer. It must run before any handler, since each handler reads the piece. Input on a Dead
 * piece is dropped before reaching the manager.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace SeldaLor
{
    // Визуализатор шахматной фигуры в ввиде изображения
    public class PieceVisualizer : MonoBehaviour, IBeginDragHandler, IEndDragHandler
    {
        private Piece piece;

        public void SetPiece(Piece piece)
        {
            this.piece = piece;
            this.piece.SetVisualizer(this);
        }

        public Piece GetPiece()
        {
            return this.piece;
        }

        // Обработчик выделения фигуры при клике на фигуру
        public void OnSelectPiece()
        {
            if (this.piece.IsDead())
            {
                return;
            }

            Debuger.Log("Select piece");
            ChessManager.Instance.SelectPiece(this);
        }

        // Обработчик события "в процессе захвата фигуры"
        public void OnBeginDrag(PointerEventData eventData)
        {
            if (this.piece.IsDead())
            {
                return;
            }

            ChessManager.Instance.StartDragPiece(this);
        }

        // Обработчик события "завершения захвата фигуры"
        public void OnEndDrag(PointerEventData eventData)
        {
            if (this.piece.IsDead())
            {
                return;
            }

            ChessManager.Instance.EndDragPiece(eventData);
        }
    }

}
