/*
 * Keeps one conversation's messages and fills it from "chat.send" events, keeping only those whose
 * chat type and id match the collection's own; each accepted event becomes a ChatModel appended to
 * the list.
 */
using System.Collections.Generic;
using System;
using Fenrelio.Chat.Enum;
using Fenrelio.Event;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Fenrelio.Chat
{
    public class ChatCollection: IEventListener
    {
        private List<ChatModel> chatMessages;
        private int chatType;
        private uint id;
        public ChatCollection(int type, uint id)
        {
            this.chatMessages = new List<ChatModel>();
            this.chatType = type;
            this.id = id;
        }
        public int GetChatType()
        {
            return this.chatType;
        }
        public uint GetId()
        {
            return this.id;
        }
        public void AddMessage(ChatModel message)
        {
            this.chatMessages.Add(message);
        }
        public List<ChatModel> GetMessages()
        {
            return this.chatMessages;
        }
        public void Clear()
        {
            this.chatMessages.Clear();
        }

        public void Receive(string action, JObject args)
        {
            if (action == "chat.send")
            {
                this.ReceiveMessage(args);
            }
        }
        /// <summary>
        /// Group and private messages must carry a nonzero id or an exception is thrown, even when
        /// the type does not match this collection. An id of 0 on any other type matches every
        /// collection of that type. Otherwise the ids must be equal, so a collection built with
        /// (Group, 7) takes a group message with id 7 and drops one with id 3.
        /// </summary>
        protected void ReceiveMessage(JObject args)
        {
            int type = args.Value<int>("type");
            uint id = args.Value<uint>("id");
            if (type == ChatTypes.Group && id == 0) throw new System.Exception("Не указан id группы");
            if (type == ChatTypes.Private && id == 0) throw new System.Exception("Не указан id пользователя");
            if (type == this.chatType)
            {
                if (id == 0 || this.id == id)
                {
                    ChatModel message = new ChatModel(args);
                    this.AddMessage(message);
                }
            }
        }
    }

    public class ChatModel
    {
        public DateTime created;
        public string username;
        public string message;
        /// <summary>
        /// Only the message text is read from the payload; created is the local time at which the
        /// model is built.
        /// </summary>
        public ChatModel(JObject modelData)
        {
            this.created = DateTime.Now;
            this.username = "Etc Einshtein";
            this.message = modelData.Value<string>("message");
        }
    }
}
