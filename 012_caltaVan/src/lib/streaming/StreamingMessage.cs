using System;
using System.Collections.Generic;

namespace lib.streaming
{
    /// <summary>A message pushed to the streaming subscribers.</summary>
    [Serializable]
    public class StreamingMessage
    {
    }

    /// <summary>
    /// A subscriber's filter: it takes the message types it names (addBroadcastType), and a
    /// subclass narrows them further in filter.
    /// </summary>
    [Serializable]
    public class StreamingFilter
    {
        private readonly List<Type> broadcastTypes = new List<Type>();

        protected void addBroadcastType(Type a_type)
        {
            broadcastTypes.Add(a_type);
        }

        /// <summary>
        /// Broadcast keys of messages that are not typed streaming messages, such as
        /// "&lt;type full name&gt;:exchange:product"; they travel with the filter to the publisher.
        /// </summary>
        private readonly HashSet<string> broadcastKeys = new HashSet<string>();

        protected void addBroadcastType(string a_key)
        {
            lock (broadcastKeys) broadcastKeys.Add(a_key);
        }

        protected void removeBroadcastType(string a_key)
        {
            lock (broadcastKeys) broadcastKeys.Remove(a_key);
        }

        protected void removeAllBroadcastTypes()
        {
            lock (broadcastKeys) broadcastKeys.Clear();
        }

        public virtual bool filter(StreamingMessage a_obj)
        {
            return a_obj != null && broadcastTypes.Exists(t => t.IsInstanceOfType(a_obj));
        }
    }
}
