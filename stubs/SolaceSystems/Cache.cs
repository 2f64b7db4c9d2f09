// Stand-in for SolaceSystems.Solclient.Messaging.Cache (the Solace cache client): a cache request
// hands the requesting session the last message of each matching topic from the in-process bus.
using System;
using System.Threading;

namespace SolaceSystems.Solclient.Messaging.Cache
{
    [Flags]
    public enum CacheLiveDataAction
    {
        FlowThru = 1,
        FlowThrough = FlowThru,
        FulfillWithLiveData = 2,
        QueueMinMessages = 4
    }

    public class CacheSessionProperties
    {
        public string CacheName { get; set; }
        public int MaxMessagesPerTopic { get; set; }
        public int MaxMessageAgeInSecs { get; set; }
        public int CacheRequestTimeoutInMsecs { get; set; }
    }

    public class CacheRequestEventArgs : EventArgs
    {
        public CacheRequestEventArgs(long requestId, string topic, ReturnCode returnCode, int messageCount)
        {
            RequestId = requestId;
            Topic = topic;
            ReturnCode = returnCode;
            MessageCount = messageCount;
        }

        public long RequestId { get; }
        public string Topic { get; }
        public ReturnCode ReturnCode { get; }
        public int MessageCount { get; }

        public override string ToString() => $"cache request {RequestId} on {Topic}: {ReturnCode}, {MessageCount} message(s)";
    }

    public interface ICacheSession : IDisposable
    {
        ReturnCode SendCacheRequest(long requestId, ITopic topic, bool subscribe, CacheLiveDataAction action, EventHandler<CacheRequestEventArgs> responseHandler);
    }

    internal sealed class CacheSession : ICacheSession
    {
        private readonly Session _session;

        public CacheSession(Session session, CacheSessionProperties properties)
        {
            _session = session;
            Properties = properties;
        }

        public CacheSessionProperties Properties { get; }

        public ReturnCode SendCacheRequest(long requestId, ITopic topic, bool subscribe, CacheLiveDataAction action, EventHandler<CacheRequestEventArgs> responseHandler)
        {
            if (subscribe)
            {
                var result = _session.Subscribe(topic, true);
                if (result != ReturnCode.SOLCLIENT_OK)
                    return result;
            }
            // The action flags and the cache properties are ignored here: every matching cached
            // message goes to the message handler at once, whereas the Solace cache client honours
            // CacheLiveDataAction and the request timeout.
            var cached = _session.Factory.Bus.Cached(topic.Name);
            foreach (var message in cached)
                _session.Deliver(message, message.Destination.Name);
            ThreadPool.QueueUserWorkItem(_ => responseHandler?.Invoke(this, new CacheRequestEventArgs(requestId, topic.Name, ReturnCode.SOLCLIENT_OK, cached.Count)));
            return ReturnCode.SOLCLIENT_IN_PROGRESS;
        }

        public void Dispose()
        {
        }
    }
}
