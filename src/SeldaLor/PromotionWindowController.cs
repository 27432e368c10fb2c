/*
 * Lets the player pick a promotion piece. Init stores the move's start and target squares and sets
 * up every piece option for the owner. OnClick closes the window and passes those squares with the
 * chosen code to UIChessManager, so Init must run first.
 */
using ChessDotNet;
using VelveLia;

namespace SeldaLor
{
    public class PromotionWindowController : WindowController
    {
        public PromotionView[] pieces;
        protected Position fromPosition;
        protected Position toPosition;

        public void Init(Player owner, Position positionStart, Position positionTarget)
        {
            fromPosition = positionStart;
            toPosition = positionTarget;
            for (var i = 0; i < pieces.Length; i++)
            {
                pieces[i].Init(owner);
            }
        }

        public void OnClick(UIPromotionCode promotion)
        {
            Hlp.VFX.PlayButtonClickSound();
            CloseWindow();

            UIChessManager.Instance.PromotionPiece(fromPosition, toPosition, promotion);
        }
    }
}
