/*
 * Ties one session to one FixSocket, acting as that socket's handler and as the session's writer.
 * Connect builds a fresh socket whose callbacks reset the session's decoder, start the logon and
 * start a one-second heartbeat timer. Bytes read go into the decoder; each decoded message is
 * parsed, counted and handed to the session. A disconnect on the session side closes the socket
 * through the Disconnected event, and the end of the socket stops the timer.
 */
using System;
using System.Threading;
using BaseUtils;
using RalvoLio.DataClient.Interfaces;
using RalvoLio.FixAPI.Enums;

namespace RalvoLio.FixAPI
{
    /// <summary>
    /// A trader's connection to one venue: opens the socket to the venue's FIX server, logs its
    /// session on, feeds what arrives to the session and checks heartbeats every second. Once the
    /// venue answers the logon, the venue is registered with the application under this trader's
    /// name.
    /// </summary>
    public class Trader : ITrader, IFixSocketHandler, IFixMessageHandler
    {
        private readonly IFixApplication m_Application;
        private FixSocket m_Socket;
        private System.Threading.Timer m_HeartbeatTimer;

        public Trader(string name, IFixSessionInitiator session, IFixApplication application, string serverIp, int serverPort, bool tcpNoDelay = true)
        {
            Name = name;
            Session = session;
            m_Application = application;
            ServerIp = serverIp;
            ServerPort = serverPort;
            TCPNoDelay = tcpNoDelay;
            // Only a FixSession raises Disconnected; for one, a logout or missed heartbeats on the
            // session also close the socket.
            if (session is FixSession fixSession)
            {
                fixSession.Disconnected += s => m_Socket?.Close();
            }
        }

        public string Name { get; }
        public IFixSessionInitiator Session { get; }
        public string ServerIp { get; }
        public int ServerPort { get; }
        public bool TCPNoDelay { get; }
        public int OrdersSent { get; private set; }
        public int RejectedOrders { get; set; }
        public int RejectedOrdersByMarket { get; set; }
        public int RejectedOrdersByRiskControls { get; set; }
        public int ContraHeartbeatInterval { get; private set; }

        public bool CanTrade
        {
            // Trading needs both a logged-on session and a live socket.
            get { return Session.LoggedOn && m_Socket != null && m_Socket.Connected; }
        }

        public string NameNormalized
        {
            // Used as the venue key and in logs; e.g. " ab " becomes "AB".
            get { return (Name ?? string.Empty).Trim().ToUpperInvariant(); }
        }

        public bool ReadyToConnect
        {
            get { return m_Socket == null || !m_Socket.Connected; }
        }

        /// <summary>
        /// Connect and log on; false when the server cannot be reached.
        /// </summary>
        public bool Connect()
        {
            if (!ReadyToConnect)
            {
                // A trader that is already connected reports success without reconnecting.
                return true;
            }
            // A new socket is created for every connection, so state from a dropped one is never
            // reused.
            m_Socket = new FixSocket(this);
            m_Socket.MessageReceived += OnSocketMessage;
            return m_Socket.Connect();
        }

        public void Disconnect()
        {
            // The session goes first, so its Logout is written while the socket is still open.
            Session.Disconnect();
            m_Socket?.Close();
        }

        public void IncreaseOrdersSent()
        {
            OrdersSent++;
        }

        /// <summary>
        /// Send a new order on the session; returns its sequence number, or -1 when it was not sent.
        /// </summary>
        public int SendNewOrder(IOrder order)
        {
            IFixMessage message = Session.CreateMessageToSend(FixMsgType.NewOrderSingle);
            if (!Session.SetFieldsForNewOrder(message, order))
            {
                return -1;
            }
            int sequenceNumber = Session.SendMessage(message);
            // Sequence numbers start at 1, so only an order that was actually written is counted.
            if (sequenceNumber > 0)
            {
                IncreaseOrdersSent();
            }
            return sequenceNumber;
        }

        public int RequestCancel(IOrder order)
        {
            IFixMessage message = Session.CreateMessageToSend(FixMsgType.OrderCancelRequest);
            // Cancels are not counted; the result is -1 when either argument is null or the write
            // fails.
            return Session.SetFieldsForRequestCancel(message, order) ? Session.SendMessage(message) : -1;
        }

        public bool SendMessage(string message)
        {
            // The session calls this for every outgoing message; it returns false when no socket
            // exists or the write fails.
            return m_Socket != null && m_Socket.WriteMessage(message);
        }

        public void BeforeConnect(IFixSocket socket)
        {
            IFixStreamDecoder decoder = Session.GetReceiveStream();
            // The decoder is reset before each connection, and the socket becomes its event
            // receiver, so decoded messages reach OnSocketMessage.
            decoder.Reset();
            if (decoder is FixStreamDecoder fixDecoder)
            {
                fixDecoder.Events = socket;
            }
        }

        public void OnConnect(IFixSocket socket)
        {
            // Passing this trader makes it the session's Handler, so the logon and everything
            // after it are written to this socket.
            Session.DoLogon(this);
        }

        public void DoExtraProcessing(IFixSocket socket)
        {
            // Any timer left from an earlier connection is stopped first. The new timer fires
            // after one second and then every second on a pool thread; the session's send lock
            // orders its writes against those made from the read thread.
            m_HeartbeatTimer?.Dispose();
            m_HeartbeatTimer = new System.Threading.Timer(_ =>
            {
                Session.UtcNow = DateTime.UtcNow;
                Session.PerformHeartbeatCheck();
            }, null, 1000, 1000);
        }

        public void OnDisconnect(IFixSocket socket, Exception ex)
        {
            m_HeartbeatTimer?.Dispose();
            m_HeartbeatTimer = null;
            BaseUtils.Logging.Log("FIX", NameNormalized, "Disconnected" + (ex != null ? ": " + ex.Message : string.Empty));
        }

        public void ReceiveFromSocket(IFixSocket socket, int bytesRead, byte[] buffer)
        {
            Session.GetReceiveStream().AddData(buffer, 0, bytesRead);
        }

        private void OnSocketMessage(IFixSocket socket, string messageStr)
        {
            // Runs on the socket's read thread for each decoded message.
            FixMessage message = FixMessage.Parse(messageStr, Session);
            // Read before the session handles the message, so the venue is registered only on the
            // message that changes the session to logged on, not on every message.
            bool wasLoggedOn = Session.LoggedOn;
            if (message.MsgType == FixMsgType.Logon && message.GetField(FixField.HeartBtInt, out int heartbeat))
            {
                ContraHeartbeatInterval = heartbeat;
            }
            // OrdStatus '8' means Rejected in FIX; the count includes messages that the session
            // then drops.
            if (message.MsgType == FixMsgType.ExecutionReport && message.GetField(FixField.OrdStatus, out char status) && status == '8')
            {
                RejectedOrders++;
            }
            Session.ReceiveMessage(this, message, false);
            if (!wasLoggedOn && Session.LoggedOn)
            {
                m_Application?.RegisterOutboundVenue(NameNormalized, Session);
            }
        }
    }
}
