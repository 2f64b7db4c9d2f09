namespace MktDataProtocol
{
    /// <summary>
    /// Receives each message ProtocolStreamHandler decodes. The status set through the out
    /// parameter tells the handler whether to go on reading or abandon the connection.
    /// </summary>
    public interface IProtocolEvents
    {
        bool OnMessage(IMessage message, out ProtocolParsingStatus status);
    }

    /// <summary>
    /// Optional: also told of each compressed chunk, and once more with the decompressed size when
    /// a batch is expanded (hasIssues when decompression failed).
    /// </summary>
    public interface IProtocolEventsEx : IProtocolEvents
    {
        bool OnCompressedMessage(ulong totalOffset, IMessage message, byte[] buffer, int offset, int len, bool recursive, bool hasIssues, int decompressedSize, ref ProtocolParsingStatus status);
    }
}
