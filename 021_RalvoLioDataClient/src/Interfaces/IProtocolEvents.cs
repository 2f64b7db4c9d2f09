namespace MktDataProtocol
{
    /// <summary>
    /// Receives parsed messages. The status comes back through the out parameter.
    /// </summary>
    public interface IProtocolEvents
    {
        /// <summary>
        /// The bool result and the status report how parsing went.
        /// </summary>
        bool OnMessage(IMessage message, out ProtocolParsingStatus status);
    }

    public interface IProtocolEventsEx : IProtocolEvents
    {
        /// <summary>
        /// Adds the decompressed size for compressed messages.
        /// </summary>
        bool OnCompressedMessage(ulong totalOffset, IMessage message, byte[] buffer, int offset, int len, bool recursive, bool hasIssues, int decompressedSize, ref ProtocolParsingStatus status);
    }
}
