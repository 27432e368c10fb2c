/*
 * Wraps chat and cash requests. Each Send method builds a JObject whose "command" field names the
 * request, sends it through app's network, and then raises "<command>.request" on app's event
 * manager with the same object. Each Action method takes a reply payload and raises the matching
 * "<command>.response" event, so listeners can follow a request and its answer through those two
 * names. The command names are among those registered in BioApplication.InitRouter.
 */
using System.Net.Sockets;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Fenrelio.Net.Client;

namespace Fenrelio.Net.Command
{
    public class CommandChat : CommandGeneral
    {
        public CommandChat() : base()
        {
        }

        /// <summary>
        /// forGameRoom goes out as the integer field game_chat and requestId as request_id; the
        /// request event sees these same fields.
        /// </summary>
        public void SendSend(int receiverId, int forGameRoom, string message, int requestId)
        {
            JObject args = new JObject();
            args["command"] = "chat.send";
            args["id_receiver"] = receiverId;
            args["game_chat"] = forGameRoom;
            args["message"] = message;
            args["request_id"] = requestId;
            app.GetNetwork().Send(args);
            app.GetEventManager().Send("chat.send.request", args);
        }
        public void ActionSend(JObject args)
        {
            app.GetEventManager().Send("chat.send.response", args);
        }

        public void SendList(int page)
        {
            JObject args = new JObject();
            args["command"] = "chat.list";
            args["page"] = page;
            app.GetNetwork().Send(args);
            app.GetEventManager().Send("chat.list.request", args);
        }
        public void ActionList(JObject args)
        {
            app.GetEventManager().Send("chat.list.response", args);
        }

        /// <summary>
        /// requestId defaults to 0 when the caller has none to send.
        /// </summary>
        public void SendMessages(int receiverId, int gameId, int page, int requestId = 0)
        {
            JObject args = new JObject();
            args["command"] = "chat.messages";
            args["id_receiver"] = receiverId;
            args["id_game"] = gameId;
            args["page"] = page;
            args["request_id"] = requestId;
            app.GetNetwork().Send(args);
            app.GetEventManager().Send("chat.messages.request", args);
        }
        public void ActionMessages(JObject args)
        {
            app.GetEventManager().Send("chat.messages.response", args);
        }

        public void SendClear(int receiverId, int gameId)
        {
            JObject args = new JObject();
            args["command"] = "chat.clear";
            args["id_receiver"] = receiverId;
            // id_game is added only for a positive gameId, so a gameId of 0 sends a request with
            // no id_game field.
            if (gameId > 0) args["id_game"] = gameId;
            app.GetNetwork().Send(args);
            app.GetEventManager().Send("chat.clear.request", args);
        }
        public void ActionClear(JObject args)
        {
            app.GetEventManager().Send("chat.clear.response", args);
        }
    }

    public class CommandCash: CommandGeneral
    {
        public CommandCash() : base()
        {
        }

        /// <summary>
        /// info is sent as the string field data next to the integer amount.
        /// </summary>
        public void SendOrder(int amount, string info)
        {
            JObject args = new JObject();
            args["command"] = "cash.order";
            args["amount"] = amount;
            args["data"] = info;
            app.GetNetwork().Send(args);
            app.GetEventManager().Send("cash.order.request", args);
        }
        public void ActionOrder(JObject args)
        {
            app.GetEventManager().Send("cash.order.response", args);
        }

        public void SendList(int page)
        {
            JObject args = new JObject();
            args["command"] = "cash.list";
            args["page"] = page;
            app.GetNetwork().Send(args);
            app.GetEventManager().Send("cash.list.request", args);
        }
        public void ActionList(JObject args)
        {
            app.GetEventManager().Send("cash.list.response", args);
        }
    }
}
