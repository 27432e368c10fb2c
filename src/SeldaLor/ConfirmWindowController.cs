using System;
using UnityEngine.UI;

namespace SeldaLor
{
    /// <summary>
    /// Two-button twin of PopupWindowController: each button closes the window, then runs its
    /// action (either may be null).
    /// </summary>
    public class ConfirmWindowController : WindowController
    {
        public Text uiTitle;
        public Text uiMessage;
        public Button btnAgree;
        public Button btnDisagree;

        protected Action agreeAction;
        protected Action disagreeAction;
        protected bool wired;
        protected bool waiting;

        public void Populate(string title, string message, Action agree, Action disagree)
        {
            agreeAction = agree;
            disagreeAction = disagree;
            waiting = true;
            uiTitle.text = title;
            uiMessage.text = message;

            if (!wired)
            {
                wired = true;
                btnAgree.onClick.AddListener(OnClickAgree);
                btnDisagree.onClick.AddListener(OnClickDisagree);
            }
        }

        public void OnClickAgree()
        {
            Answer(agreeAction);
        }

        public void OnClickDisagree()
        {
            Answer(disagreeAction);
        }

        // Only the first answer to a Populate counts. Closing first lets the action open another
        // window on top.
        protected void Answer(Action action)
        {
            if (!waiting)
            {
                return;
            }
            waiting = false;
            CloseWindow();
            if (action != null)
            {
                action();
            }
        }
    }
}
