/*
 * Sends the theme and message the user typed as feedback and listens for the server's reply. On a
 * reply without error it closes the window if it is still showing, empties both fields and flashes
 * a confirmation.
 */
using System;
using Fenrelio.Event;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;

namespace SeldaLor
{
    public class FeedbackWindowController : WindowController, IEventListener
    {
        public InputField textTheme;
        public InputField textMessage;

        public void SendFeedback()
        {
            // The listener is registered before the request goes out, so the response reaches
            // Receive.
            Hlp.Request.Listen("feedback.append.response", this);
            Hlp.Request.DoFeedback(textTheme.text.Trim(), textMessage.text.Trim());
        }

        public void Receive(string action, JObject args)
        {
            if (action == "feedback.append.response" && Errors.Detect(args) == Constants.ECNone)
            {
                Hlp.Callback.Run(new Action(Success));
            }
        }

        protected void Success()
        {
            if (gameObject.activeInHierarchy)
            {
                CloseWindow();
            }
            // The fields are emptied even when the window was already inactive.
            textTheme.text = string.Empty;
            textMessage.text = string.Empty;
            Hlp.Scene.Flash(Hlp.i18n("id.str.feedback.accepted"));
        }
    }
}
