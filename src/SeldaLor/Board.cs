using UnityEngine;
using UnityEngine.EventSystems;

namespace SeldaLor
{
    // Шахматная доска
    public class Board : MonoBehaviour, IPointerClickHandler
    {
        // Клик на кнопку поворота доски
        public void OnRotateBoardClick()
        {
            // Turning the board is handed to the shared VelveLia manager.
            VelveLia.UIChessManager.Instance.Flip();
        }

        // Клик на доске (с учетом перетаскиваний)
        public void OnPointerClick(PointerEventData eventData)
        {
            // Clicks are passed on together with their event data.
            VelveLia.UIChessManager.Instance.ClickOnBoard(eventData);
        }
    }
}
