/*
 * Runs the session layer of one FIX connection. Outgoing messages are numbered and written under
 * one lock through whichever handler the logon or the last receipt supplied. Incoming messages are
 * checked against the expected sequence number and then dispatched by type. Session messages are
 * answered here and then passed to the application; all other messages go to the application and
 * are copied to each drop-copy session. PerformHeartbeatCheck is meant to be called periodically
 * and works from the send and receive timestamps that SendMessage and ReceiveMessage keep. A
 * logout, a too-low sequence number and an unanswered test request all end by raising
 * Disconnected.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BaseUtils;
using RalvoLio.DataClient.Interfaces;
using RalvoLio.FixAPI.Enums;

namespace RalvoLio.FixAPI
{
    /// <summary>
    /// One FIX session: sequence numbers, logon/logout, heartbeats, test and resend requests; every
    /// message received goes on to the application, session-level ones through OnSessionMessage and
    /// the others through OnApplicationMessage.
    /// </summary>
    public class FixSession : IFixSessionInitiator
    {
        private readonly IFixSessionParameters m_Parameters;
        private readonly IFixApplication m_Application;
        private readonly FixStreamDecoder m_Decoder;
        /// <summary>
        /// Taken by SendMessage and SendGapFill so that callers on different threads get their
        /// messages numbered and written in the same order.
        /// </summary>
        private readonly object m_SendLock = new object();
        /// <summary>
        /// Set only after a successful write through SendMessage; PerformHeartbeatCheck sends a
        /// heartbeat once this is a full interval old.
        /// </summary>
        private DateTime m_LastSentUtc;
        /// <summary>
        /// Refreshed on logon and on every valid live message, whatever its sequence number; the
        /// test request and disconnect thresholds are measured from it.
        /// </summary>
        private DateTime m_LastReceivedUtc;
        /// <summary>
        /// True from sending a test request until the next valid message arrives; while it is set,
        /// no further test request is sent.
        /// </summary>
        private bool m_TestRequestPending;
        /// <summary>
        /// Set by Disconnect so that the peer's Logout in reply is not answered; DoLogon clears it
        /// for the next connection.
        /// </summary>
        private bool m_LogoutSent;

        public FixSession(FixSessionType sessionType, IFixSessionParameters parameters, IFixApplication application)
        {
            SessionType = sessionType;
            m_Parameters = parameters;
            m_Application = application;
            // One decoder serves every connection of this session; Trader.BeforeConnect resets it
            // and assigns its Events before each connection.
            m_Decoder = new FixStreamDecoder(null);
            // Both counters start at 1; only SendMessage, ReceiveMessage and a received sequence
            // reset move them.
            OutgoingSeqNum = 1;
            IncomingSeqNum = 1;
            DropCopySessions = new List<IFixSession>();
        }

        /// <summary>
        /// Raised when the session gives up its connection (logout or missed heartbeats).
        /// </summary>
        public event Action<IFixSession> Disconnected;

        public FixSessionType SessionType { get; }
        public bool HasDropCopySession
        {
            get { return DropCopySessions.Count > 0; }
        }
        /// <summary>
        /// Every incoming application message is copied to each session in this list, which callers
        /// fill.
        /// </summary>
        public List<IFixSession> DropCopySessions { get; }
        public bool LoggedOn { get; private set; }
        public int OutgoingSeqNum { get; private set; }
        public int IncomingSeqNum { get; private set; }
        /// <summary>
        /// When left at its default, PerformHeartbeatCheck reads the system clock itself; the
        /// timestamps it compares against always come from DateTime.UtcNow.
        /// </summary>
        public DateTime UtcNow { get; set; }
        public bool Reloading { get; set; }
        public string SessionKey
        {
            // Tags this session's log lines as senderCompId_targetCompId.
            get { return $"{SenderCompId}_{TargetCompId}"; }
        }

        /// <summary>
        /// Where this session's messages are written.
        /// </summary>
        public IFixMessageHandler Handler { get; private set; }

        public bool NewFileOnEveryConnection { get { return m_Parameters.NewFileOnEveryConnection; } }
        public bool NeedTransactTime { get { return m_Parameters.NeedTransactTime; } }
        public string SenderCompId { get { return m_Parameters.SenderCompId; } }
        public string SenderSubId { get { return m_Parameters.SenderSubId; } }
        public string TargetCompId { get { return m_Parameters.TargetCompId; } }
        public string TargetSubId { get { return m_Parameters.TargetSubId; } }
        public string UserName { get { return m_Parameters.UserName; } }
        public string Password { get { return m_Parameters.Password; } }
        public FixField EncryptedField { get { return m_Parameters.EncryptedField; } }
        public string EncryptMethod { get { return m_Parameters.EncryptMethod; } }
        public int HeartbeatInterval { get { return m_Parameters.HeartbeatInterval; } }

        public IFixStreamDecoder GetReceiveStream()
        {
            return m_Decoder;
        }

        public IFixMessage CreateMessageToSend(FixMsgType msgType)
        {
            return new FixMessage(this, msgType);
        }

        public void DoLogon(IFixMessageHandler messageHandler)
        {
            // Set before sending, because SendMessage writes through Handler and returns -1 while
            // it is null.
            Handler = messageHandler;
            m_LogoutSent = false;
            // Starts the silence count at logon, so time spent disconnected does not trigger an
            // immediate test request.
            m_LastReceivedUtc = DateTime.UtcNow;
            IFixMessage logon = CreateMessageToSend(FixMsgType.Logon);
            // A missing or empty EncryptMethod is sent as "0"; Username and Password are added
            // only when set.
            logon.SetField(FixField.EncryptMethod, string.IsNullOrEmpty(EncryptMethod) ? "0" : EncryptMethod);
            logon.SetField(FixField.HeartBtInt, HeartbeatInterval);
            if (!string.IsNullOrEmpty(UserName))
            {
                logon.SetField(FixField.Username, UserName);
            }
            if (!string.IsNullOrEmpty(Password))
            {
                logon.SetField(FixField.Password, Password);
            }
            SendMessage(logon);
        }

        /// <summary>
        /// Stamps the next outgoing sequence number and writes the message; returns that number, or
        /// -1 when it could not be written (the number is then not used up).
        /// </summary>
        public int SendMessage(IFixMessage message)
        {
            lock (m_SendLock)
            {
                // The number is read and used inside the lock and advanced only after the write
                // succeeds; e.g. with OutgoingSeqNum 7, a failed write returns -1 and the next
                // message is again stamped 7.
                int sequenceNumber = OutgoingSeqNum;
                string text = message.buildMessage(m_Application, sequenceNumber);
                if (Handler == null || !Handler.SendMessage(text))
                {
                    return -1;
                }
                OutgoingSeqNum++;
                m_LastSentUtc = DateTime.UtcNow;
                return sequenceNumber;
            }
        }

        /// <summary>
        /// Returns false when the message is dropped as invalid or for a too-low number, and true
        /// otherwise; a non-null messageHandler replaces Handler, so replies go back the way the
        /// message came.
        /// </summary>
        public bool ReceiveMessage(IFixMessageHandler messageHandler, IFixMessage message, bool loadingFromFile)
        {
            if (messageHandler != null)
            {
                Handler = messageHandler;
            }
            if (!message.ValidMessage)
            {
                BaseUtils.Logging.Log("FIX", SessionKey, "Invalid message dropped: " + message.MessageRaw?.Replace(FixMessage.Soh, '|'));
                return false;
            }
            int sequenceNumber = message.SequenceNumber;
            // Replayed messages only move the expected number past the highest one seen (expected
            // 5, file holds 12, next expected 13); they are neither dispatched nor answered.
            if (loadingFromFile)
            {
                IncomingSeqNum = Math.Max(IncomingSeqNum, sequenceNumber + 1);
                return true;
            }
            // Any valid live message, even a duplicate, counts as a sign of life and answers a
            // pending test request.
            m_LastReceivedUtc = DateTime.UtcNow;
            m_TestRequestPending = false;
            bool possDup = message.GetField(FixField.PossDupFlag, out char dup) && dup == 'Y';
            // A SequenceReset without GapFillFlag=Y skips the number checks below and sets the
            // expected number from NewSeqNo; a gap fill is numbered and checked like any other
            // message.
            bool isReset = message.MsgType == FixMsgType.SequenceReset && !(message.GetField(FixField.GapFillFlag, out char gap) && gap == 'Y');
            if (!isReset)
            {
                // A number lower than expected is accepted only with PossDupFlag=Y; such a
                // duplicate is dispatched but leaves IncomingSeqNum unchanged.
                if (sequenceNumber < IncomingSeqNum && !possDup)
                {
                    BaseUtils.Logging.Log("FIX", SessionKey, $"MsgSeqNum too low, expected {IncomingSeqNum} received {sequenceNumber}");
                    Disconnect();
                    return false;
                }
                // A gap requests everything from the expected number on, with EndSeqNo 0 meaning
                // up to the latest, and the message that showed the gap is still processed; e.g.
                // expected 5, received 8: a ResendRequest 5 to 0 is sent and the next expected
                // becomes 9.
                if (sequenceNumber > IncomingSeqNum)
                {
                    IFixMessage resend = CreateMessageToSend(FixMsgType.ResendRequest);
                    resend.SetField(FixField.BeginSeqNo, IncomingSeqNum);
                    resend.SetField(FixField.EndSeqNo, 0);
                    SendMessage(resend);
                }
                if (sequenceNumber >= IncomingSeqNum)
                {
                    IncomingSeqNum = sequenceNumber + 1;
                }
            }
            switch (message.MsgType)
            {
                case FixMsgType.Logon:
                    // Logon is the only message that sets LoggedOn, which gates the heartbeat
                    // check and the Logout that Disconnect sends.
                    LoggedOn = true;
                    m_Application?.OnSessionMessage(this, message);
                    break;
                case FixMsgType.Heartbeat:
                case FixMsgType.Reject:
                    m_Application?.OnSessionMessage(this, message);
                    break;
                case FixMsgType.TestRequest:
                    // A test request is answered by a heartbeat that carries the request's
                    // TestReqID when it has one.
                    IFixMessage heartbeat = CreateMessageToSend(FixMsgType.Heartbeat);
                    if (message.GetField(FixField.TestReqID, out string testRequestId))
                    {
                        heartbeat.SetField(FixField.TestReqID, testRequestId);
                    }
                    SendMessage(heartbeat);
                    m_Application?.OnSessionMessage(this, message);
                    break;
                case FixMsgType.ResendRequest:
                    // Without a BeginSeqNo the gap fill starts from 1.
                    SendGapFill(message.GetField(FixField.BeginSeqNo, out int beginSeqNo) ? beginSeqNo : 1);
                    m_Application?.OnSessionMessage(this, message);
                    break;
                case FixMsgType.SequenceReset:
                    // Only moves the expected number forward; a NewSeqNo at or below it is
                    // ignored.
                    if (message.GetField(FixField.NewSeqNo, out int newSeqNo) && newSeqNo > IncomingSeqNum)
                    {
                        IncomingSeqNum = newSeqNo;
                    }
                    m_Application?.OnSessionMessage(this, message);
                    break;
                case FixMsgType.Logout:
                    // The session answers a Logout only when the peer started the logout; after
                    // Disconnect, LoggedOn is already false, so the peer's reply goes unanswered.
                    if (LoggedOn && !m_LogoutSent)
                    {
                        SendMessage(CreateMessageToSend(FixMsgType.Logout));
                    }
                    LoggedOn = false;
                    m_Application?.OnSessionMessage(this, message);
                    // Disconnected is raised directly rather than through Disconnect, so no second
                    // Logout is written.
                    Disconnected?.Invoke(this);
                    break;
                default:
                    m_Application?.OnApplicationMessage(this, message);
                    foreach (IFixSession dropCopy in DropCopySessions)
                    {
                        IFixMessage copy = dropCopy.CreateMessageToSend(message.MsgType);
                        if (message is FixMessage fixMessage)
                        {
                            foreach (KeyValuePair<int, string> field in fixMessage.BodyFields)
                            {
                                copy.SetField(field.Key, field.Value);
                            }
                        }
                        dropCopy.SendMessage(copy);
                    }
                    break;
            }
            // Set only for messages that reach dispatch, after the application has seen them.
            message.ProcessedTime = DateTime.UtcNow;
            return true;
        }

        /// <summary>
        /// Nothing sent is kept for resending, so a resend request is answered by one gap fill from
        /// the requested number up to the next outgoing one.
        /// </summary>
        private void SendGapFill(int beginSeqNo)
        {
            lock (m_SendLock)
            {
                IFixMessage gapFill = CreateMessageToSend(FixMsgType.SequenceReset);
                gapFill.SetField(FixField.GapFillFlag, true);
                gapFill.SetField(FixField.PossDupFlag, true);
                gapFill.SetField(FixField.NewSeqNo, OutgoingSeqNum);
                // Written straight to Handler under the requested number (capped at the next
                // outgoing one), so OutgoingSeqNum and m_LastSentUtc stay unchanged; e.g. a
                // request from 4 with 10 next outgoing gives a gap fill numbered 4 with NewSeqNo
                // 10.
                Handler?.SendMessage(gapFill.buildMessage(m_Application, Math.Min(beginSeqNo, OutgoingSeqNum)));
            }
        }

        /// <summary>
        /// A heartbeat when nothing was sent for one interval, a test request when nothing came in
        /// for an interval and a fifth, and the connection is given up when the test request is not
        /// answered within another interval.
        /// </summary>
        public void PerformHeartbeatCheck()
        {
            if (!LoggedOn)
            {
                return;
            }
            // A UtcNow that has been set is used as the current time; the default value falls back
            // to the system clock.
            DateTime now = UtcNow == default ? DateTime.UtcNow : UtcNow;
            TimeSpan interval = TimeSpan.FromSeconds(HeartbeatInterval);
            // With HeartbeatInterval 30: a heartbeat goes out after 30 s without sending, a test
            // request after more than 36 s of silence, and the disconnect comes after more than 66
            // s of silence once a request is pending.
            if (now - m_LastSentUtc >= interval)
            {
                SendMessage(CreateMessageToSend(FixMsgType.Heartbeat));
            }
            TimeSpan silence = now - m_LastReceivedUtc;
            if (m_TestRequestPending)
            {
                if (silence > interval * 2.2)
                {
                    BaseUtils.Logging.Log("FIX", SessionKey, "Test request not answered, disconnecting");
                    Disconnect();
                }
            }
            else if (silence > interval * 1.2)
            {
                IFixMessage testRequest = CreateMessageToSend(FixMsgType.TestRequest);
                // The current time in ticks serves as TestReqID, so each request gets its own id.
                testRequest.SetField(FixField.TestReqID, now.Ticks.ToString(CultureInfo.InvariantCulture));
                SendMessage(testRequest);
                m_TestRequestPending = true;
            }
        }

        public void Disconnect()
        {
            // A Logout is written only while logged on, but Disconnected is raised on every call,
            // even when already logged out.
            if (LoggedOn)
            {
                m_LogoutSent = true;
                SendMessage(CreateMessageToSend(FixMsgType.Logout));
            }
            LoggedOn = false;
            Disconnected?.Invoke(this);
        }

        /// <summary>
        /// Returns false only when either argument is null, and nothing is set in that case.
        /// </summary>
        public bool SetFieldsForNewOrder(IFixMessage message, IOrder order)
        {
            if (message == null || order == null)
            {
                return false;
            }
            // UserOrdId goes out as ClOrdID; SetFieldsForRequestCancel later refers to it as
            // OrigClOrdID.
            message.SetField(FixField.ClOrdID, order.UserOrdId);
            if (!string.IsNullOrEmpty(order.Account))
            {
                message.SetField(FixField.Account, order.Account);
            }
            message.SetField(FixField.Symbol, order.Symbol);
            message.SetField(FixField.Side, order.Side);
            message.SetField(FixField.OrderQty, order.Quantity.ToString(CultureInfo.InvariantCulture));
            message.SetField(FixField.OrdType, order.Type);
            // A price or stop of 0 or less is left out, as are Tif and ExecInstr when '\0' and an
            // empty Account or Route.
            if (order.PriceLMT > 0)
            {
                message.SetField(FixField.Price, order.PriceLMT);
            }
            if (order.PriceStop > 0)
            {
                message.SetField(FixField.StopPx, order.PriceStop);
            }
            if (order.Tif != '\0')
            {
                message.SetField(FixField.TimeInForce, order.Tif);
            }
            if (order.ExecInstr != '\0')
            {
                message.SetField(FixField.ExecInst, order.ExecInstr);
            }
            if (!string.IsNullOrEmpty(order.Route))
            {
                message.SetField(FixField.ExDestination, order.Route);
            }
            // TransactTime is sent only when the parameters ask for it, always in UTC with
            // milliseconds.
            if (NeedTransactTime)
            {
                message.SetField(FixField.TransactTime, DateTime.UtcNow.ToString("yyyyMMdd-HH:mm:ss.fff", CultureInfo.InvariantCulture));
            }
            return true;
        }

        public bool SetFieldsForRequestCancel(IFixMessage message, IOrder order)
        {
            if (message == null || order == null)
            {
                return false;
            }
            // The cancel names the order by the ClOrdID it was sent with and takes CliOrdId as its
            // own new ClOrdID.
            message.SetField(FixField.OrigClOrdID, order.UserOrdId);
            message.SetField(FixField.ClOrdID, order.CliOrdId);
            message.SetField(FixField.Symbol, order.Symbol);
            message.SetField(FixField.Side, order.Side);
            message.SetField(FixField.OrderQty, order.Quantity.ToString(CultureInfo.InvariantCulture));
            if (NeedTransactTime)
            {
                message.SetField(FixField.TransactTime, DateTime.UtcNow.ToString("yyyyMMdd-HH:mm:ss.fff", CultureInfo.InvariantCulture));
            }
            return true;
        }
    }
}
