/*
 * Base class for one content page inside a window. It logs when it is shown or hidden, and
 * subclasses may override those hooks. It also offers button helpers, including a back action that
 * switches the general window to a stored content id.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SeldaLor
{
    public class WindowContent : MonoBehaviour
    {
        public string id;
        public string title;

        /// <summary>
        /// Target of the back action. It defaults to the game content, and SetBackContentId changes
        /// it.
        /// </summary>
        protected string backId = "id.content.game";

        public string GetId()
        {
            return this.id;
        }

        public string GetTitle()
        {
            return this.title;
        }

        public virtual void OnShow()
        {
            Debuger.Log("Show content: " + this.title + " (" + this.id + ")");
        }

        public virtual void OnHide()
        {
            Debuger.Log("Hide content: " + this.title + " (" + this.id + ")");
        }

        public void NavigateToBackInContent()
        {
            // The cast assumes the controller registered under this id is a
            // GeneralWindowController. Switching content there hides this page and shows the
            // target page.
            GeneralWindowController c = (GeneralWindowController) Hlp.GetController("id.window.general");
            c.SetContent(this.backId);

            Hlp.VFX.PlayButtonClickSound();
        }

        public void SetBackContentId(string id)
        {
            this.backId = id;
        }

        public void IconBounce(Image icon)
        {
            Hlp.VFX.IconBounce(icon, 1.1f, 0.1f);
        }

        public void SoundButtonClick()
        {
            Hlp.VFX.PlayButtonClickSound();
        }
    }
}
