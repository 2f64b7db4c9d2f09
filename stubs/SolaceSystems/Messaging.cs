// Stand-in for SolaceSystems.Solclient.Messaging (the Solace message-bus client): context factory,
// sessions, topics and messages. A plain stand-in with no server: every session of the process
// connects to one in-process bus, which delivers each sent message to the sessions subscribed to a
// matching topic ("*" matches one level, ">" the rest), keeps the last message of each topic for
// cache requests, and carries request/reply pairs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using SolaceSystems.Solclient.Messaging.Cache;

namespace SolaceSystems.Solclient.Messaging
{
    public enum ReturnCode
    {
        SOLCLIENT_OK,
        SOLCLIENT_WOULD_BLOCK,
        SOLCLIENT_IN_PROGRESS,
        SOLCLIENT_NOT_READY,
        SOLCLIENT_FAIL,
        SOLCLIENT_INCOMPLETE
    }

    public enum SolLogLevel
    {
        Emergency,
        Alert,
        Critical,
        Error,
        Warning,
        Notice,
        Info,
        Debug
    }

    public enum SessionEvent
    {
        UpNotice,
        DownError,
        ConnectFailedError,
        Reconnecting,
        Reconnected,
        SubscriptionOk,
        SubscriptionError
    }

    public enum CapabilityType
    {
        SubscriptionManager,
        MessageEliding,
        Compression,
        SupportsRequestReply
    }

    public enum MessageDeliveryMode
    {
        Direct,
        NonPersistent,
        Persistent
    }

    public enum Stats_Rx
    {
        DirectMsgs,
        DirectBytes,
        CacheRequestsSent
    }

    public class ContextFactoryProperties
    {
        public SolLogLevel SolClientLogLevel { get; set; } = SolLogLevel.Notice;
        internal bool ToConsoleError { get; private set; }

        public void LogToConsoleError()
        {
            ToConsoleError = true;
        }
    }

    public class ContextProperties
    {
    }

    public class ContextEventArgs : EventArgs
    {
    }

    public class SDKErrorInfo
    {
        internal SDKErrorInfo(ReturnCode code, string text)
        {
            ReturnCode = code;
            ErrorStr = text;
        }

        public ReturnCode ReturnCode { get; }
        public string ErrorStr { get; }

        public override string ToString() => $"{ReturnCode}: {ErrorStr}";
    }

    public sealed class ContextFactory
    {
        public static ContextFactory Instance { get; } = new ContextFactory();

        /// <summary>
        /// Every session of the process shares this one bus and no broker is contacted, so Host,
        /// the credentials and the reconnect settings in SessionProperties are never read.
        /// </summary>
        internal readonly Bus Bus = new Bus();
        private ContextFactoryProperties _properties;
        private SDKErrorInfo _lastError = new SDKErrorInfo(ReturnCode.SOLCLIENT_OK, string.Empty);

        private ContextFactory()
        {
        }

        public void Init(ContextFactoryProperties properties)
        {
            _properties = properties;
        }

        public void Cleanup()
        {
            _properties = null;
        }

        /// <summary>
        /// ContextProperties and the context event handler are ignored here, and no context thread
        /// is started.
        /// </summary>
        public IContext CreateContext(ContextProperties properties, EventHandler<ContextEventArgs> contextEventHandler)
        {
            if (_properties == null)
                throw new InvalidOperationException("ContextFactory.Init must be called before CreateContext.");
            return new Context(this);
        }

        public IMessage CreateMessage() => new Message();

        public ITopic CreateTopic(string topic) => new Topic(topic);

        public SDKErrorInfo GetLastSDKErrorInfo() => _lastError;

        internal void SetError(ReturnCode code, string text)
        {
            _lastError = new SDKErrorInfo(code, text);
            if (_properties?.ToConsoleError == true && _properties.SolClientLogLevel >= SolLogLevel.Error)
                Console.Error.WriteLine("solclient: " + text);
        }
    }

    public interface IContext : IDisposable
    {
        ISession CreateSession(SessionProperties properties, EventHandler<MessageEventArgs> messageEventHandler, EventHandler<SessionEventArgs> sessionEventHandler);
    }

    public class SessionProperties
    {
        public string Host { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string VPNName { get; set; }
        public int ReconnectRetries { get; set; }
        public int ReconnectRetriesWaitInMsecs { get; set; }
        public bool ReapplySubscriptions { get; set; }
        public int CompressionLevel { get; set; }
        public bool IgnoreDuplicateSubscriptionError { get; set; }
        public bool ConnectBlocking { get; set; } = true;
        public bool BlockWhileConnecting { get; set; } = true;
        public bool GenerateSequenceNumber { get; set; }
        public bool SendBlocking { get; set; } = true;
        public bool SubscribeBlocking { get; set; } = true;
        public int SubscribeConfirmTimeoutInMsecs { get; set; }
        public int KeepAliveIntervalInMsecs { get; set; }
        public int KeepAliveIntervalsLimit { get; set; }
    }

    public interface IDestination
    {
        string Name { get; }
    }

    public interface ITopic : IDestination
    {
    }

    public interface IMessage : IDisposable
    {
        IDestination Destination { get; set; }
        IDestination ReplyTo { get; set; }
        string CorrelationId { get; set; }
        byte[] BinaryAttachment { get; set; }
        byte[] XmlContent { get; set; }
        MessageDeliveryMode DeliveryMode { get; set; }
        bool ElidingEligible { get; set; }
        long ADMessageId { get; }
        IList<long> ConsumerIdList { get; }
        string Dump();
    }

    public interface ISession : IDisposable
    {
        ReturnCode Connect();
        bool IsCapable(CapabilityType capability);
        ReturnCode Subscribe(ITopic topic, bool waitForConfirm);
        ReturnCode Unsubscribe(ITopic topic, bool waitForConfirm);
        ReturnCode Send(IMessage message);
        ReturnCode SendRequest(IMessage request, out IMessage reply, int timeoutInMsecs);
        ReturnCode SendReply(IMessage request, IMessage reply);
        IMessage CreateMessage();
        ICacheSession CreateCacheSession(CacheSessionProperties properties);
    }

    public class MessageEventArgs : EventArgs
    {
        public MessageEventArgs(IMessage message)
        {
            Message = message;
        }

        public IMessage Message { get; }
    }

    public class SessionEventArgs : EventArgs
    {
        public SessionEventArgs(SessionEvent sessionEvent, int responseCode, string info, object correlationKey)
        {
            Event = sessionEvent;
            ResponseCode = responseCode;
            Info = info;
            CorrelationKey = correlationKey;
        }

        public SessionEvent Event { get; }
        public int ResponseCode { get; }
        public string Info { get; }
        public object CorrelationKey { get; }

        public override string ToString() => $"{Event} ({ResponseCode}) {Info}";
    }

    internal sealed class Topic : ITopic
    {
        public Topic(string name)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
        }

        public string Name { get; }

        public override string ToString() => Name;
    }

    internal sealed class Message : IMessage
    {
        private static long _lastId;

        public Message()
        {
            ADMessageId = Interlocked.Increment(ref _lastId);
        }

        public IDestination Destination { get; set; }
        public IDestination ReplyTo { get; set; }
        public string CorrelationId { get; set; }
        public byte[] BinaryAttachment { get; set; }
        public byte[] XmlContent { get; set; }
        public MessageDeliveryMode DeliveryMode { get; set; }
        public bool ElidingEligible { get; set; }
        /// <summary>
        /// Every message takes a number from one process-wide counter here, while the Solace client
        /// gives an AD message id only to guaranteed messages.
        /// </summary>
        public long ADMessageId { get; }
        public IList<long> ConsumerIdList { get; } = new List<long>();
        internal List<object> StreamFields { get; set; }

        /// <summary>
        /// The copy a subscriber receives: it shares the contents, not the disposal.
        /// </summary>
        internal Message Copy() => new Message
        {
            Destination = Destination,
            ReplyTo = ReplyTo,
            CorrelationId = CorrelationId,
            BinaryAttachment = BinaryAttachment,
            XmlContent = XmlContent,
            DeliveryMode = DeliveryMode,
            ElidingEligible = ElidingEligible,
            StreamFields = StreamFields
        };

        public string Dump()
        {
            var text = new StringBuilder();
            text.AppendLine($"Destination: {Destination?.Name}");
            text.AppendLine($"DeliveryMode: {DeliveryMode}");
            if (ReplyTo != null)
                text.AppendLine($"ReplyTo: {ReplyTo.Name}");
            if (BinaryAttachment != null)
                text.AppendLine($"BinaryAttachment: {BinaryAttachment.Length} bytes");
            if (StreamFields != null)
                text.AppendLine($"Stream: {StreamFields.Count} fields");
            return text.ToString();
        }

        /// <summary>
        /// Disposing does nothing here; in the Solace client it frees the message's native memory,
        /// which this stub never allocates.
        /// </summary>
        public void Dispose()
        {
        }
    }

    internal sealed class Context : IContext
    {
        private readonly ContextFactory _factory;
        private readonly List<Session> _sessions = new List<Session>();

        public Context(ContextFactory factory)
        {
            _factory = factory;
        }

        public ISession CreateSession(SessionProperties properties, EventHandler<MessageEventArgs> messageEventHandler, EventHandler<SessionEventArgs> sessionEventHandler)
        {
            var session = new Session(_factory, properties, messageEventHandler, sessionEventHandler);
            lock (_sessions)
                _sessions.Add(session);
            return session;
        }

        public void Dispose()
        {
            lock (_sessions)
            {
                foreach (var session in _sessions)
                    session.Dispose();
                _sessions.Clear();
            }
        }
    }

    internal sealed class Session : ISession
    {
        private readonly ContextFactory _factory;
        private readonly EventHandler<MessageEventArgs> _onMessage;
        private readonly EventHandler<SessionEventArgs> _onSessionEvent;
        private readonly string _inbox = "#P2P/inbox/" + Guid.NewGuid().ToString("N");
        private readonly Dictionary<string, (ManualResetEventSlim Done, IMessage Reply)> _pendingRequests = new();
        private bool _connected;

        public Session(ContextFactory factory, SessionProperties properties, EventHandler<MessageEventArgs> onMessage, EventHandler<SessionEventArgs> onSessionEvent)
        {
            _factory = factory;
            Properties = properties;
            _onMessage = onMessage;
            _onSessionEvent = onSessionEvent;
        }

        public SessionProperties Properties { get; }

        public ReturnCode Connect()
        {
            if (_connected)
                return ReturnCode.SOLCLIENT_OK;
            _connected = true;
            _factory.Bus.Add(this, _inbox);
            RaiseSessionEvent(SessionEvent.UpNotice, "connected to the in-process bus");
            // The session is already up whatever ConnectBlocking says, and IN_PROGRESS is only the
            // return value; with the Solace client a non-blocking connect completes later and
            // reports it through the session event.
            return Properties.ConnectBlocking ? ReturnCode.SOLCLIENT_OK : ReturnCode.SOLCLIENT_IN_PROGRESS;
        }

        /// <summary>
        /// Always true here; the Solace client reports what the connected broker supports.
        /// </summary>
        public bool IsCapable(CapabilityType capability) => true;

        public ReturnCode Subscribe(ITopic topic, bool waitForConfirm)
        {
            if (!_connected)
                return NotConnected();
            // waitForConfirm is ignored and the subscription applies at once, while the Solace
            // client waits for the broker's confirmation when it is true.
            if (!_factory.Bus.Add(this, topic.Name) && !Properties.IgnoreDuplicateSubscriptionError)
            {
                _factory.SetError(ReturnCode.SOLCLIENT_FAIL, "subscription already exists: " + topic.Name);
                return ReturnCode.SOLCLIENT_FAIL;
            }
            return ReturnCode.SOLCLIENT_OK;
        }

        public ReturnCode Unsubscribe(ITopic topic, bool waitForConfirm)
        {
            if (!_connected)
                return NotConnected();
            _factory.Bus.Remove(this, topic.Name);
            return ReturnCode.SOLCLIENT_OK;
        }

        public ReturnCode Send(IMessage message)
        {
            if (!_connected)
                return NotConnected();
            if (message.Destination == null)
            {
                _factory.SetError(ReturnCode.SOLCLIENT_FAIL, "message has no destination");
                return ReturnCode.SOLCLIENT_FAIL;
            }
            _factory.Bus.Publish((Message)message);
            return ReturnCode.SOLCLIENT_OK;
        }

        public ReturnCode SendRequest(IMessage request, out IMessage reply, int timeoutInMsecs)
        {
            reply = null;
            if (!_connected)
                return NotConnected();
            var correlationId = Guid.NewGuid().ToString("N");
            var done = new ManualResetEventSlim();
            lock (_pendingRequests)
                _pendingRequests[correlationId] = (done, null);
            request.ReplyTo = new Topic(_inbox);
            request.CorrelationId = correlationId;
            var result = Send(request);
            if (result == ReturnCode.SOLCLIENT_OK && !done.Wait(timeoutInMsecs))
            {
                _factory.SetError(ReturnCode.SOLCLIENT_INCOMPLETE, "request timed out: " + request.Destination?.Name);
                result = ReturnCode.SOLCLIENT_INCOMPLETE;
            }
            lock (_pendingRequests)
            {
                if (result == ReturnCode.SOLCLIENT_OK)
                    reply = _pendingRequests[correlationId].Reply;
                _pendingRequests.Remove(correlationId);
            }
            return result;
        }

        public ReturnCode SendReply(IMessage request, IMessage reply)
        {
            if (request.ReplyTo == null)
            {
                _factory.SetError(ReturnCode.SOLCLIENT_FAIL, "the request has no reply address");
                return ReturnCode.SOLCLIENT_FAIL;
            }
            reply.Destination = request.ReplyTo;
            reply.CorrelationId = request.CorrelationId;
            return Send(reply);
        }

        public IMessage CreateMessage() => new Message();

        public ICacheSession CreateCacheSession(CacheSessionProperties properties) => new CacheSession(this, properties);

        internal ContextFactory Factory => _factory;

        /// <summary>
        /// Hands a message to this session: a reply to one of its requests completes the request,
        /// anything else goes to its message handler on a pool thread.
        /// </summary>
        internal void Deliver(Message message, string topic)
        {
            if (topic == _inbox && message.CorrelationId != null)
            {
                lock (_pendingRequests)
                {
                    if (_pendingRequests.TryGetValue(message.CorrelationId, out var pending))
                    {
                        _pendingRequests[message.CorrelationId] = (pending.Done, message);
                        pending.Done.Set();
                        return;
                    }
                }
            }
            // Each message is queued as its own pool work item, so handlers can run at once on
            // several threads and out of order, unlike the Solace client, which calls a context's
            // handlers on its one context thread in arrival order.
            ThreadPool.QueueUserWorkItem(_ => _onMessage?.Invoke(this, new MessageEventArgs(message)));
        }

        private void RaiseSessionEvent(SessionEvent sessionEvent, string info)
        {
            // UpNotice from Connect is the only session event this stub raises; no down,
            // reconnecting or subscription events ever occur.
            ThreadPool.QueueUserWorkItem(_ => _onSessionEvent?.Invoke(this, new SessionEventArgs(sessionEvent, 0, info, null)));
        }

        private ReturnCode NotConnected()
        {
            _factory.SetError(ReturnCode.SOLCLIENT_NOT_READY, "the session is not connected");
            return ReturnCode.SOLCLIENT_NOT_READY;
        }

        public void Dispose()
        {
            if (!_connected)
                return;
            _connected = false;
            _factory.Bus.RemoveAll(this);
        }
    }

    /// <summary>
    /// The in-process bus: subscriptions per session and the last message of each topic.
    /// </summary>
    internal sealed class Bus
    {
        private readonly List<(Session Session, string Pattern)> _subscriptions = new();
        private readonly Dictionary<string, Message> _lastByTopic = new();

        public bool Add(Session session, string pattern)
        {
            lock (_subscriptions)
            {
                if (_subscriptions.Contains((session, pattern)))
                    return false;
                _subscriptions.Add((session, pattern));
                return true;
            }
        }

        public void Remove(Session session, string pattern)
        {
            lock (_subscriptions)
                _subscriptions.Remove((session, pattern));
        }

        public void RemoveAll(Session session)
        {
            lock (_subscriptions)
                _subscriptions.RemoveAll(s => s.Session == session);
        }

        public void Publish(Message message)
        {
            var topic = message.Destination.Name;
            List<Session> targets;
            lock (_subscriptions)
            {
                // Every topic's last message is kept even when no cache is set up, unlike Solace,
                // where only a cache instance on the broker keeps messages; the copies share the
                // attachment arrays and stream fields with the sent message, so changing those
                // bytes after sending shows in every receiver and in the cache.
                _lastByTopic[topic] = message.Copy();
                targets = _subscriptions.Where(s => Matches(s.Pattern, topic)).Select(s => s.Session).Distinct().ToList();
            }
            foreach (var session in targets)
                session.Deliver(message.Copy(), topic);
        }

        /// <summary>
        /// The cached messages of the topics the pattern matches.
        /// </summary>
        public List<Message> Cached(string pattern)
        {
            lock (_subscriptions)
                return _lastByTopic.Where(t => Matches(pattern, t.Key)).Select(t => t.Value.Copy()).ToList();
        }

        internal static bool Matches(string pattern, string topic)
        {
            var p = pattern.Split('/');
            var t = topic.Split('/');
            for (var i = 0; i < p.Length; i++)
            {
                if (p[i] == ">" && i == p.Length - 1)
                    return t.Length > i;
                if (i >= t.Length)
                    return false;
                if (p[i] == "*")
                    continue;
                if (p[i].EndsWith("*", StringComparison.Ordinal))
                {
                    if (!t[i].StartsWith(p[i].Substring(0, p[i].Length - 1), StringComparison.Ordinal))
                        return false;
                    continue;
                }
                if (p[i] != t[i])
                    return false;
            }
            return p.Length == t.Length;
        }
    }
}
