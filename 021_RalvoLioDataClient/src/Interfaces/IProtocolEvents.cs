namespace MktDataProtocol
{
    /// <summary>
    /// Receives parsed messages. The status comes back through the out parameter.
    /// </summary>
    public interface IProtocolEvents
    {
        /// <summary>
        /// The bool result and the status report how parsing went, and recursive marks a nested
        /// call.
        /// </summary>
        bool OnMessage(ulong totalOffset, IMessage message, byte[] buffer, int offset, int len, bool recursive, bool hasIssues, out ProtocolParsingStatus status);
        void FireMessageNotification(IMessage message);
    }

    public interface IProtocolEventsEx : IProtocolEvents
    {
        /// <summary>
        /// Adds the decompressed size for compressed messages.
        /// </summary>
        bool OnCompressedMessage(ulong totalOffset, IMessage message, byte[] buffer, int offset, int len, bool recursive, bool hasIssues, int decompressedSize, out ProtocolParsingStatus status);
    }
}
