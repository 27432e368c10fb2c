// Stand-in for the game server: one client connection and its framing
// (4-byte little-endian body length, then a UTF-8 JSON object; the same both ways).
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class Conn
    {
        protected static readonly JsonSerializerSettings Plain = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };
        protected readonly TcpClient client;
        protected readonly NetworkStream stream;
        protected readonly BlockingCollection<byte[]> outbox = new BlockingCollection<byte[]>();
        public User User;

        public Conn(TcpClient client)
        {
            this.client = client;
            client.NoDelay = true;
            stream = client.GetStream();
        }

        public void Start(Action<Conn, JObject> onFrame, Action<Conn> onClose)
        {
            new Thread(() => Read(onFrame, onClose)) { IsBackground = true }.Start();
            new Thread(Write) { IsBackground = true }.Start();
        }

        /// <summary>Queues one frame; the writer sends it with a single write.</summary>
        public void Send(JObject message)
        {
            byte[] body = Encoding.UTF8.GetBytes(message.ToString(Formatting.None));
            byte[] frame = new byte[body.Length + 4];
            BinaryPrimitives.WriteInt32LittleEndian(frame, body.Length);
            body.CopyTo(frame, 4);
            try
            {
                outbox.Add(frame);
            }
            catch (InvalidOperationException)
            {
            }
        }

        public void Close()
        {
            outbox.CompleteAdding();
            client.Close();
        }

        protected void Read(Action<Conn, JObject> onFrame, Action<Conn> onClose)
        {
            try
            {
                byte[] head = new byte[4];
                while (ReadExact(head))
                {
                    int length = BinaryPrimitives.ReadInt32LittleEndian(head);
                    byte[] body = new byte[Math.Max(0, length)];
                    if (length <= 0 || length > 1 << 20 || !ReadExact(body))
                    {
                        break;
                    }
                    JObject message = null;
                    try
                    {
                        message = JsonConvert.DeserializeObject<JObject>(Encoding.UTF8.GetString(body), Plain);
                    }
                    catch (JsonException)
                    {
                    }
                    if (message != null)
                    {
                        onFrame(this, message);
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is SocketException)
            {
            }
            onClose(this);
            Close();
        }

        protected bool ReadExact(byte[] buffer)
        {
            int got = 0;
            while (got < buffer.Length)
            {
                int n = stream.Read(buffer, got, buffer.Length - got);
                if (n <= 0)
                {
                    return false;
                }
                got += n;
            }
            return true;
        }

        /// <summary>
        /// Sends the frames in order as they are queued.
        /// </summary>
        protected void Write()
        {
            try
            {
                foreach (byte[] frame in outbox.GetConsumingEnumerable())
                {
                    stream.Write(frame, 0, frame.Length);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is SocketException)
            {
            }
        }
    }
}
