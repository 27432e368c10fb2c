using System;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;

namespace SeldaLor
{
    /// <summary>
    /// Chat with one player, private (gameId 0) or tied to the current game: loads the
    /// conversation page by page, sends, clears, and shows incoming messages of this chat.
    /// </summary>
    public class ChatWindowController : WindowController, Fenrelio.Event.IEventListener
    {
        public ProMessagesListView messagesListView;
        public InputField inputMessage;

        protected int userId;
        protected int gameId;

        public void Init(int userId, int gameId = 0)
        {
            this.userId = userId;
            this.gameId = gameId;

            // Incoming messages and the sender's own reply both arrive as chat.send.response.
            Hlp.Request.Listen("chat.send.response", this);
            messagesListView.SetParams(userId, gameId);
            messagesListView.Init();
            ClearUnread();
        }

        /// <summary>
        /// The message shows at once as today's; an empty message is not sent.
        /// </summary>
        public void OnClickSend()
        {
            string message = inputMessage.text.Trim();
            if (message.Length == 0)
            {
                return;
            }

            Hlp.Request.DoMessageSendPM(this, userId, gameId > 0, message, messagesListView.RequestId());
            inputMessage.text = string.Empty;

            JObject row = new JObject();
            row[Constants.RKUserId] = Hlp.Session.GetId();
            row[Constants.RKUsername] = Hlp.Session.GetUsername();
            row[Constants.RKMessage] = message;
            row[Constants.RKCreated] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            row[Constants.RKVirtualHot] = 1;
            messagesListView.AddMessage(row);

            Hlp.VFX.PlayButtonClickSound();
        }

        public void OnClickClear()
        {
            Hlp.Request.DoClearPM(this, userId, gameId);
            messagesListView.Reset();
            Hlp.VFX.PlayButtonClickSound();
        }

        /// <summary>
        /// Whether a chat.send push belongs to this chat (its partner, its kind), whatever the
        /// window's state.
        /// </summary>
        public bool IsChatOf(JObject message)
        {
            JToken sender = message[Constants.RKSenderId];
            int gameChat = (int?)message[Constants.RKGameChat] ?? 0;
            return sender != null && (int)sender == userId && gameChat == (gameId > 0 ? 1 : 0);
        }

        /// <summary>
        /// Socket thread. A push of this chat shows in it while the window is open.
        /// </summary>
        public void Receive(string action, JObject args)
        {
            if (action == "chat.send.response" && IsChatOf(args))
            {
                Hlp.Callback.Run(() =>
                {
                    if (gameObject.activeInHierarchy)
                    {
                        messagesListView.AddMessage(args);
                        ClearUnread();
                    }
                });
            }
        }

        protected void ClearUnread()
        {
            if (gameId > 0)
            {
                Hlp.Scene.ClearUnreadGamePM();
            }
            else
            {
                Hlp.Scene.ClearUnreadChatPM();
            }
        }
    }
}
