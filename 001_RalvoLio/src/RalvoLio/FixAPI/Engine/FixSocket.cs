/*
 * Owns one outbound TCP connection of a FIX session. Connect asks the handler to prepare,
 * connects, starts a background thread that passes every read to the handler, and then lets the
 * handler log on and start its own work. The handler feeds those bytes to a decoder, which calls
 * back OnAddData, OnResetOnError and OnMessage here; OnMessage raises MessageReceived. Writes are
 * serialised by a lock. The end of a connection, whether it comes from the read loop or from
 * Close, reaches the handler's OnDisconnect once.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BaseUtils;

namespace RalvoLio.FixAPI
{
    /// <summary>
    /// The TCP connection of a session: connects where its handler says, hands every read to the
    /// handler, writes messages, and receives the messages its session's decoder cuts out.
    /// </summary>
    public class FixSocket : IFixSocket
    {
        private readonly IFixSocketHandler m_Handler;
        private readonly object m_WriteLock = new object();
        private TcpClient m_Client;
        private NetworkStream m_Stream;
        private Thread m_ReadThread;
        /// <summary>
        /// 0 while the connection is live and 1 once its end has been reported; it is swapped
        /// atomically so that OnDisconnect runs only once.
        /// </summary>
        private int m_Disconnected;

        public FixSocket(IFixSocketHandler handler)
        {
            m_Handler = handler;
        }

        /// <summary>
        /// Raised for each whole message decoded from this connection.
        /// </summary>
        public event Action<IFixSocket, string> MessageReceived;

        /// <summary>
        /// The local address and port of the connection, not the server's.
        /// </summary>
        public string Ip { get; private set; }
        public int Port { get; private set; }
        public int ConnectionAttempts { get; private set; }
        public DateTime ConnectedAt { get; private set; }
        public TimeSpan connectedSince
        {
            // The time since connecting, or zero once the connection is down.
            get { return Connected ? DateTime.UtcNow - ConnectedAt : TimeSpan.Zero; }
        }
        public bool NoDelay { get; set; }
        public long BytesReceived { get; private set; }

        public bool Connected
        {
            get { return m_Client != null && m_Client.Connected && m_Disconnected == 0; }
        }

        /// <summary>
        /// Connect to the handler's server and start reading; returns false when the connection is
        /// refused.
        /// </summary>
        public bool Connect()
        {
            m_Handler.BeforeConnect(this);
            // Counts every attempt, failed ones too.
            ConnectionAttempts++;
            try
            {
                m_Client = new TcpClient();
                // Nagle's algorithm is turned off when either this socket or the handler asks for
                // it.
                m_Client.NoDelay = NoDelay || m_Handler.TCPNoDelay;
                m_Client.Connect(m_Handler.ServerIp, m_Handler.ServerPort);
            }
            catch (SocketException ex)
            {
                BaseUtils.Logging.LogException(ex, $"FIX connect to {m_Handler.ServerIp}:{m_Handler.ServerPort}");
                // The failed client is dropped, so Connected stays false and a later Connect
                // starts afresh.
                m_Client.Dispose();
                m_Client = null;
                return false;
            }
            m_Stream = m_Client.GetStream();
            // Re-armed for the new connection, so that its end is reported again.
            m_Disconnected = 0;
            ConnectedAt = DateTime.UtcNow;
            IPEndPoint local = (IPEndPoint)m_Client.Client.LocalEndPoint;
            Ip = local.Address.ToString();
            Port = local.Port;
            m_ReadThread = new Thread(ReadLoop) { IsBackground = true, Name = "FixSocket " + m_Handler.ServerIp + ":" + m_Handler.ServerPort };
            // Reading starts before the handler logs on, so the answer to the logon is read as
            // soon as it arrives.
            m_ReadThread.Start();
            m_Handler.OnConnect(this);
            m_Handler.DoExtraProcessing(this);
            return true;
        }

        private void ReadLoop()
        {
            // The same buffer is refilled on every read, so the handler must use the bytes before
            // OnRead returns.
            byte[] buffer = new byte[8192];
            Exception error = null;
            try
            {
                while (true)
                {
                    int bytesRead = m_Stream.Read(buffer, 0, buffer.Length);
                    // Zero bytes means the server closed the connection; the loop ends without an
                    // error.
                    if (bytesRead <= 0)
                    {
                        break;
                    }
                    OnRead(buffer, bytesRead);
                }
            }
            catch (IOException ex)
            {
                error = ex;
            }
            catch (ObjectDisposedException ex)
            {
                error = ex;
            }
            Disconnected(error);
        }

        private void Disconnected(Exception ex)
        {
            if (Interlocked.Exchange(ref m_Disconnected, 1) == 0)
            {
                m_Handler.OnDisconnect(this, ex);
            }
        }

        public void OnRead(byte[] buffer, int bytesRead)
        {
            m_Handler.ReceiveFromSocket(this, bytesRead, buffer);
        }

        public bool WriteMessage(string message)
        {
            if (!Connected)
            {
                return false;
            }
            // Messages are written as ASCII bytes.
            byte[] data = Encoding.ASCII.GetBytes(message);
            try
            {
                lock (m_WriteLock)
                {
                    m_Stream.Write(data, 0, data.Length);
                }
                return true;
            }
            catch (IOException ex)
            {
                BaseUtils.Logging.LogException(ex);
                return false;
            }
        }

        public void Close()
        {
            m_Client?.Close();
            // Close reports the end itself with no exception; the flag then swallows the read
            // loop's later report.
            Disconnected(null);
        }

        public void OnResetOnError(IFixStreamDecoder sender, byte[] data, int position, int length)
        {
            BaseUtils.Logging.Log("FIX", "FixSocket", $"Dropped {length} bytes that start no message: {Encoding.ASCII.GetString(data, position, length).Replace(FixMessage.Soh, '|')}");
        }

        public void OnAddData(IFixStreamDecoder sender, byte[] data, int position, int length)
        {
            // Counts every byte given to the decoder over the life of this socket.
            BytesReceived += length;
        }

        public void OnMessage(IFixStreamDecoder sender, string messageStr)
        {
            MessageReceived?.Invoke(this, messageStr);
        }
    }
}
