/*
 * Turns pointer input on a board piece into calls on UIChessManager's single instance. A click
 * selects the piece, and begin, drag and end-drag events are passed on only when the session
 * enables drag and drop. Every handler does nothing for a captured piece or for one lacking its
 * piece or position model.
 */
using System.ComponentModel;
using ChessDotNet;
using UnityEngine;
using UnityEngine.EventSystems;
using VelveLia;

namespace VelveLia
{
    public class UIChessPiece : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
    {
        protected bool isDragged = false;

        public Piece PieceModel { get; set; }

        public Position PositionModel { get; set; }

        [DefaultValue(false)]
        public bool Captured { get; set; }

        protected bool IsActivePiece()
        {
            if (Captured || PieceModel == null || PositionModel == null)
            {
                return false;
            }

            return true;
        }

        public void OnSelectPiece()
        {
            // Selection is refused between OnBeginDrag and OnEndDrag, while isDragged is true.
            if (!IsActivePiece() || isDragged)
                return;

            UIChessManager.Instance.SelectPiece(this);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (!IsActivePiece() || !Hlp.Session.IsDragAndDropEnabled())
                return;

            // Set before BeginDragPiece is called, so selection stays blocked for the whole drag.
            isDragged = true;
            UIChessManager.Instance.BeginDragPiece(this);
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!IsActivePiece() || !Hlp.Session.IsDragAndDropEnabled())
                return;

            UIChessManager.Instance.DragPiece(eventData, this);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (!IsActivePiece() || !Hlp.Session.IsDragAndDropEnabled())
                return;

            isDragged = false;
            UIChessManager.Instance.EndDragPiece(eventData);
        }
    }
}
