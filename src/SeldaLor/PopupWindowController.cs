/*
 * Shows a titled message and can run one action when the close button is clicked. The wrapper
 * delegate is kept in actionClick so it can be removed after it fires and before another Populate
 * adds its own. This keeps at most one such listener on the button.
 */
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SeldaLor
{
    public class PopupWindowController : WindowController
    {
        public Text uiTitle;
        public Text uiMessage;
        public Button btnClose;
        public ScrollRect scrollRect;

        private UnityAction actionClick;

        public void Populate(string title, string message, Action action = null)
        {
            // The action of an earlier Populate that was never clicked goes first.
            if (actionClick != null)
            {
                btnClose.onClick.RemoveListener(actionClick);
            }
            if (action != null)
            {
                actionClick = delegate { ClickCallback(action); };
                btnClose.onClick.AddListener(actionClick);
            }

            SetTitle(title);
            SetMessage(message);
            // A value of 1 scrolls the message back to the top for each new text.
            scrollRect.verticalNormalizedPosition = 1f;
        }

        public void SetTitle(string title)
        {
            uiTitle.text = title;
        }

        public void SetMessage(string message)
        {
            uiMessage.text = message;
        }

        public void ClickCallback(Action method = null)
        {
            if (method != null)
            {
                method();
            }

            // Removing the wrapper after it runs makes the action fire only once.
            if (actionClick != null)
            {
                btnClose.onClick.RemoveListener(actionClick);
            }
        }
    }
}
