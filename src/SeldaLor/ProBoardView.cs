/*
 * Board surface component that forwards input to the UIChessManager singleton. Clicks on the board
 * go to ClickOnBoard with the raw pointer event, and the rotate button calls Flip. The public
 * colors and wrapper objects are fields set on the component.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Newtonsoft.Json.Linq;
using VelveLia;

namespace SeldaLor
{
    public class ProBoardView : MonoBehaviour , IPointerClickHandler
    {
        public Color lastMoveColorOriginal;
        public Color lastMoveColorNew;
        public Color selectionColor;

        public Color[] analyzeColors;

        public GameObject quadsWrapper;
        public GameObject hintsWrapper;
        public GameObject figuresWrapper;
        public GameObject selectionWrapper;
        public GameObject arrowsWrapper;
        public GameObject arrowMove;



        public void OnRotateBoardClick()
        {
            UIChessManager.Instance.Flip();
        }

        /// <summary>
        /// The EventSystem calls this for clicks that hit this object's raycast-target graphic.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            UIChessManager.Instance.ClickOnBoard(eventData);
        }
    }
}
