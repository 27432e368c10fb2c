/*
 * Provides the clients that talk to the game server: Config picks the host or address by a scene
 * flag, TCP streams length-prefixed messages, and UDP sends and receives single datagrams.
 * TCP.Connect resolves the host and starts an asynchronous connect. Connected then stores the
 * socket, sets connected and starts the receive loop, in which ReceiveCallback hands each read to
 * ParsePacket and re-arms the read. ParsePacket rebuilds whole messages across reads and passes
 * each one to the callback set by SetReceiver. Socket exceptions in Send and in the callbacks pass
 * Hlp.Scene.Reconnect() to Hlp.Scene.RunSafe.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;

using UnityEngine;

namespace Fenrelio.Net.Client
{    
    /// <summary>
    /// Server endpoints: the address and host getters choose between two values according to
    /// Hlp.Scene.LocalServer, while the TCP and UDP port numbers are fixed.
    /// </summary>
    public class Config
    {
        public static string IP
        {
            get
            {
                return (Hlp.Scene.LocalServer) ? "192.168.0.104" : "203.0.113.10";
            }
        }

        public static string HOST
        {
            get
            {
                return (Hlp.Scene.LocalServer) ? "192.168.0.109" : "game-server.example";
            }
        }

        public static int TCP = 23000;
        public static int UDP = 23001;
    }

    public class TCP: IClient
    {
        private Socket client = null;
        /// <summary>
        /// A single read buffer is reused by every BeginReceive, which is why ReceiveCallback
        /// finishes ParsePacket before starting the next read.
        /// </summary>
        private byte[] data = new byte[1024];
        private int size = 1024;
        private bool connected = false;

        private Func<byte[], bool> dataCallback;
        
        /// <summary>
        /// True while a message body is being collected; false means the next bytes begin a 4-byte
        /// length marker.
        /// </summary>
        bool transmissionState = false;

        int transmissionMarkerSize = 4;
        int transmissionSize = 0;
        /// <summary>
        /// Count of body bytes already copied into transmissionData.
        /// </summary>
        int transmissionPointer = 0;

        byte[] transmissionData = null;
        // The bytes of a length marker that a read ended inside of, kept until the rest arrives
        byte[] transmissionMarker = new byte[0];

        public TCP()
        {
        }

        /// <summary>
        /// The callback receives each complete message body and runs on the thread that completes
        /// the asynchronous read, not necessarily Unity's main thread; its bool result is ignored.
        /// </summary>
        public void SetReceiver(Func<byte[], bool> dataCallback = null)
        {
            this.dataCallback = dataCallback;
        }

        /// <summary>
        /// Example: a read of 2 bytes is shorter than the marker, so it is kept in
        /// transmissionMarker. A following read of 10 bytes is joined to it as 12 bytes. If the
        /// first 4 give a length of 5, then 5 of the remaining 8 complete the message and the
        /// callback fires. The other 3 are parsed again, and being under 4 bytes they wait as the
        /// next partial marker.
        /// </summary>
        private void ParsePacket(int packetSize, byte[] bytes)
        {
            if (!transmissionState)
            {
                // Take limits the data to the bytes actually received, since the buffer is 1024
                // bytes long whatever the read size.
                bytes = transmissionMarker.Concat(bytes.Take(packetSize)).ToArray();
                packetSize = bytes.Length;
                if (packetSize < transmissionMarkerSize)
                {
                    transmissionMarker = bytes;
                    return;
                }
                transmissionMarker = new byte[0];
                bytes = StartTransmission(bytes);
                packetSize -= transmissionMarkerSize;
            }

            int packetRemaining = transmissionSize - transmissionPointer;
            // Bytes beyond the current message's end are not copied here; the recursive call below
            // handles them.
            int copyNow = Math.Min(packetSize, packetRemaining);

            Array.Copy(bytes, 0, transmissionData, transmissionPointer, copyNow);
            transmissionPointer += copyNow;

            // A marker announcing length 0 ends the message at once and delivers an empty array.
            if (transmissionPointer >= transmissionSize)
            {
                if (dataCallback != null)
                {
                    dataCallback(transmissionData);
                }
                ResetTransmission();

                if (packetSize > copyNow)
                {
                    int remainingPacketSize = packetSize - copyNow;
                    // Skipping copyNow bytes lines the rest up at index 0, where the recursive
                    // call treats them as the start of a new marker.
                    bytes = bytes.Skip(copyNow).ToArray();
                    ParsePacket(remainingPacketSize, bytes);
                }
            }
        }

        byte[] StartTransmission(byte[] bytes)
        {
            transmissionState = true;
            // BitConverter reads the length from the first 4 bytes in the machine's byte order.
            transmissionSize = BitConverter.ToInt32(bytes, 0);
            transmissionData = new byte[transmissionSize];

            bytes = bytes.Skip(transmissionMarkerSize).ToArray();

            return bytes;
        }

        void ResetTransmission()
        {
            transmissionState = false;
            transmissionData = null;
            transmissionSize = 0;
            transmissionPointer = 0;
            transmissionMarker = new byte[0];
        }

        /// <summary>
        /// Stale parse state is dropped before the new attempt, so partial data from an old
        /// connection is not joined to the new stream.
        /// </summary>
        public void Connect()
        {
            ResetTransmission();
            connected = false;
            // The socket of the last connection, or of a failed attempt, is released first
            Disconnect();
            try
            {
                var hostEntry = Dns.GetHostEntry(Config.HOST);
                // Starts from the last resolved address. The loop then picks the last IPv6 address
                // on iOS and macOS players, or the last IPv4 address elsewhere; if no address of
                // that family exists, the starting address is kept.
                IPAddress ipaddress = hostEntry.AddressList.Last();

                foreach (IPAddress ip in hostEntry.AddressList)
                {
                    Debug.Log("+ Finded ip address: " + ip.ToString());
                    if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
                    {
                        if (ip.AddressFamily == AddressFamily.InterNetworkV6) {
                            ipaddress = ip;
                        }
                    } else {
                        if (ip.AddressFamily == AddressFamily.InterNetwork) {
                            ipaddress = ip;
                        }
                    }
                }

                Debug.Log("[] Selected address: " + ipaddress.ToString());

                Socket socket = new Socket(ipaddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                socket.SendTimeout = 1500;
                socket.ExclusiveAddressUse = true;
                // NoDelay turns off Nagle batching, so small requests are sent without waiting to
                // fill a segment.
                socket.NoDelay = true;

                IPEndPoint remoteEP = new IPEndPoint(ipaddress, Config.TCP);

                //Подключаемся к удаленному устройству  
                socket.BeginConnect(remoteEP, new AsyncCallback(Connected), socket);
            }
            catch (Exception e)
            {
                this.LogDog(e.ToString());
            }
        }
        public void Disconnect()
        {
            if (client != null)
            {
                client.Close();
            }
        }

        /// <summary>
        /// Sends are refused with a log message until Connected has set connected; a
        /// SocketException while starting the send passes Hlp.Scene.Reconnect() to
        /// Hlp.Scene.RunSafe.
        /// </summary>
        public void Send(byte[] bytes)
        {
            if (!connected)
            {
                LogDog("Не подключен к серверу.");
                return;
            }
            try
            {
                LogDog("Begin send");
                //Начинаем отправку данных к удаленному устройству
                client.BeginSend(bytes, 0, bytes.Length, SocketFlags.None, new AsyncCallback(SendCallback), client);
            }
            catch (SocketException e)
            {
                LogDog("Возникло исключение SOCKET (" + e.ErrorCode.ToString() + "): " + e.ToString() + "\n  " + e.Message);
                Hlp.Scene.RunSafe(Hlp.Scene.Reconnect());
            }
            catch (Exception e)
            {
                LogDog("Возникло исключение: " + e.ToString() + "\n  " + e.Message);
            }
        }

        /// <summary>
        /// Runs when the asynchronous connect completes. EndConnect throws here if the attempt
        /// failed, which sends control to the SocketException branch before connected is set.
        /// </summary>
        private void Connected(IAsyncResult asyncResult)
        {
            try
            {
                //Вытаскиваем сокет, если подключение произошло успешно
                client = (Socket)asyncResult.AsyncState;
                //Завершаем подключение
                client.EndConnect(asyncResult);
                connected = true;
                LogDog("Connected to: " + client.RemoteEndPoint.ToString());

                //Начитаем слушать сервер асинхронно
                client.BeginReceive(data, 0, size, SocketFlags.None, new AsyncCallback(ReceiveCallback), client);

                                Hlp.Scene.RunSafe(Hlp.Scene.Connected());
            }
            catch (SocketException e)
            {
                LogDog("Возникло исключение Socket (" + e.ErrorCode.ToString() + "): " + e.ToString() + "\n  " + e.Message);
                Hlp.Scene.RunSafe(Hlp.Scene.Reconnect());
            }
            catch (Exception e)
            {
                LogDog("Возникло исключение: " + e.ToString() + "\n  " + e.Message);
            }
        }

        private void ReceiveCallback(IAsyncResult asyncResult)
        {
            // Once connected is false, for example after a new Connect call, a pending read ends
            // without re-arming.
            if (!connected)
            {
                return;
            }
            try
            {
                //Вытаскиваем сокет из результирующего обьекта
                client = (Socket)asyncResult.AsyncState;
                if (!client.Connected)
                {
                    return;
                }
                //Вытаскиваем количество байт полученного пакета

                int received = client.EndReceive(asyncResult);
                LogDog("Receive " + received.ToString());
                // A read of 0 bytes means the server closed the connection, so the loop stops here
                // instead of starting another read.
                if (received > 0)
                {
                    ParsePacket(received, data);
                }
                else
                {
                    LogDog("Пришло 0 байтов от свервера");
                    Hlp.Scene.RunSafe(Hlp.Scene.Reconnect());
                    return;
                }
                //start async receive again for next incoming data packet
                client.BeginReceive(data, 0, size, SocketFlags.None, new AsyncCallback(ReceiveCallback), client);
            }
            catch (SocketException e)
            {
                LogDog("Возникло исключение SOCKET (" + e.ErrorCode.ToString() + "): " + e.ToString() + "\n  " + e.Message);
                Hlp.Scene.RunSafe(Hlp.Scene.Reconnect());
            }
            catch (Exception e)
            {
                LogDog("Возникло исключение: " + e.ToString() + "\n" + e.Message);
            }
        }

        /// <summary>
        /// Completes the send started in Send; it does nothing once connected is false or the
        /// socket reports that it is no longer connected.
        /// </summary>
        private void SendCallback(IAsyncResult asyncResult)
        {
            if (!connected)
            {
                return;
            }
            try
            {
                Debug.Log("End send");
                if (!client.Connected)
                {
                    return;
                }
                client.EndSend(asyncResult);
            }
            catch (SocketException e)
            {
                LogDog("Возникло исключение SOCKET (" + e.ErrorCode.ToString() + "): " + e.ToString() + "\n  " + e.Message);
                Hlp.Scene.RunSafe(Hlp.Scene.Reconnect());
            }
            catch (Exception e)
            {
                LogDog("Возникло исключение " + e.ToString() + "\n  " + e.Message);
            }
        }
        /// <summary>
        /// Every log line goes both to the Unity console and to Hlp.Scene.DeveloperData.
        /// </summary>
        void LogDog(string msg)
        {
            Debug.Log(msg);
            Hlp.Scene.DeveloperData(msg);
        }
    }

    /// <summary>
    /// Connectionless client: each Send is one datagram to the configured address and UDP port, and
    /// Connect only starts the receive loop.
    /// </summary>
    public class UDP: IClient
    {
        private IPAddress remoteIP;
        private IPEndPoint senderEndPoint;
        private IPEndPoint receiverEndPoint;
        private int remotePort;
        private UdpClient connection;

        private Func<byte[], bool> dataCallback;

        public UDP()
        {
            // Для связи с сервером
            remoteIP = IPAddress.Parse(Config.IP);
            remotePort = Config.UDP;
            connection = new UdpClient();
            senderEndPoint = new IPEndPoint(remoteIP, remotePort);
            receiverEndPoint = null;
        }

        public void SetReceiver(Func<byte[], bool> dataCallback = null)
        {
            this.dataCallback = dataCallback;
        }

        public void Send(byte[] bytes)
        {
            try
            {
                connection.Send(bytes, bytes.Length, senderEndPoint);
            }
            catch (Exception e)
            {
                Debug.Log("Возникло исключение: " + e.ToString() + "\n  " + e.Message);
            }
        }
        public void Connect()
        {
            try
            {
                if (connection == null)
                {
                    throw new Exception("Невозможно запустить асинхронный слушатель!");
                }
                //Устанавливаем слушатель
                connection.BeginReceive(new AsyncCallback(Receiver), null);
            }
            catch (Exception e)
            {
                Debug.Log("Возникло исключение: " + e.ToString() + "\n  " + e.Message);
            }
        }
        public void Disconnect()
        {
            if (connection != null)
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Each completed receive fills receiverEndPoint with the sender, passes the datagram to
        /// the callback and starts the next receive, so the loop runs until the client is closed.
        /// </summary>
        private void Receiver(IAsyncResult asyncResult)
        {
            /********  Входящие данные  ********/
            //Вытаскиваем полученые данные
            byte[] data;
            try
            {
                data = connection.EndReceive(asyncResult, ref receiverEndPoint);
            }
            catch (ObjectDisposedException)
            {
                // Disconnect closed the client while this receive was pending
                return;
            }
            if (dataCallback != null)
            {
                dataCallback(data);
            }

            //Устанавливаем слушатель
            connection.BeginReceive(new AsyncCallback(Receiver), null);
        }
    }
}
