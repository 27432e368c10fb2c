/*
 * Sends requests to the server as compressed frames with a length prefix through an IClient, and
 * passes each incoming message to the Router according to its "command" value. Every Send overload
 * ends up in Send(Packet). Send(Packet) logs the request for developers, serializes and compresses
 * it, then prefixes the length. The constructor registers ReceiveData with the client, so
 * responses are routed from the moment the client connects.
 */
using System;
using System.Security.Cryptography;
using System.Text;

using UnityEngine;

using Fenrelio.Net.Command;
using Fenrelio.Net.Routing;
using Fenrelio.Net.Client;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Fenrelio.Net
{
    /// <summary>
    /// Обработчик входящих и исходящих данных.
    /// </summary>
    public class Network {

        /// <summary>
        ///  Экземпляр обработчика комманд.
        /// </summary>
        protected Router router;

        /// <summary>
        ///  Экземпляр транспортного интерфейса.
        /// </summary>
        protected IClient client;
        

        public Network(IClient client, Router router)
        {
            this.router = router; 
            this.client = client;

            // Without this callback, server replies would never reach the router or the Command
            // classes.
            this.client.SetReceiver(ReceiveData);
        }


        public void Connect()
        {
            client.Connect();
        }

        /// <summary>
        /// Получить данные и обработать их.
        /// </summary>
        /// <param name="data">Данные принятые от сервера</param>
        /// <returns>true - если данные верные, false - данные не верные</returns>
        protected bool ReceiveData(byte[] data)
        {
            string dataString = Utils.Decompress(data);
            JObject args = Utils.Deserialize(dataString);

            // The value is a dotted route such as "chess.move", which the router dispatches to
            // CommandChess.ActionMove; a message with no "command" is rejected with false.
            string key = args.Value<string>("command");

            if (key != null)
            {
                Hlp.Scene.DeveloperData( dataString );

                // A failing handler is only logged, so one bad message does not stop later ones,
                // and the method still returns true.
                try
                {
                    router.Execute( key, new  object[] { args });
                }
                catch( Exception e)
                {
                    Debug.LogWarning( e.Message );
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Отправить пакет.
        /// </summary>
        /// <param name="request">Запрос</param>
        public void Send( JObject request )
        {   
            Packet packet = new Packet( request );
            Send( packet );
        }

        public void Send(string key, string text)
        {
            JObject request = new JObject();
            request.Add(key, text);

            Send(request);
        }

        public void Send(string text)
        {
            // For example, Send("ping") sends the object {"request":"ping"}.
            Send("request", text);
        }

        /// <summary>
        /// Отправить пакет из чистого текста.
        /// </summary>
        /// <param name="text">Текст/запрос</param>
        public void SendPlain( string text )
        {
            JObject request = JsonConvert.DeserializeObject<JObject>( text );
            Send( request );
        }

        public void Disconnect()
        {
            client.Disconnect();
        }

        public void Send( Packet packet ) 
        {
            // Masking a deep clone hides a top-level "password" in the developer output without
            // altering the request actually sent.
            JObject logged = (JObject)packet.AsJObject().DeepClone();
            if (logged["password"] != null)
            {
                logged["password"] = "***";
            }

            Hlp.Scene.DeveloperData( "<b>"+logged.ToString()+"</b>" );

            string content =  Utils.Serialize(packet);
            byte[] data = Utils.Compress(content);  

            // The frame is a 4-byte length in machine byte order followed by the body; a 120-byte
            // compressed body gives a 124-byte frame.
            byte[] sizeData = BitConverter.GetBytes( data.Length );

            byte[] marshalledData = new byte[sizeData.Length + data.Length];
            Array.Copy( sizeData, marshalledData, sizeData.Length );
            Array.Copy( data, 0, marshalledData, sizeData.Length, data.Length );

            client.Send( marshalledData );
        }
    }
}
