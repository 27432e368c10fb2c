/*
 * Shows one promotion choice as a piece sprite in the owner's colour. A click looks up the
 * promotion window controller and passes it this choice's code.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using ChessDotNet;
using VelveLia;

namespace SeldaLor
{
    public class PromotionView : MonoBehaviour, IPointerClickHandler
    {
        public UIPromotionCode code;

        public void Init(Player owner)
        {
            GetComponent<Image>().sprite = Hlp.Figure(code, owner);
        }

        public void OnPointerClick(PointerEventData data)
        {
            PromotionWindowController c = (PromotionWindowController)Hlp.GetController("id.window.promotion");
            c.OnClick(this.code);
        }
    }
}
