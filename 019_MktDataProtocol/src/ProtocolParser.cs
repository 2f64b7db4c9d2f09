namespace MktDataProtocol
{
    /// <summary>
    /// Which side a ProtocolStreamHandler reads for: a client of the data server, or the risk
    /// server, where some message types decode as risk records instead.
    /// </summary>
    public enum ProtocolParserType
    {
        CLIENT,
        RISK
    }

    /// <summary>
    /// Result of handing one message on. Either ERROR value makes ProtocolStreamHandler abandon
    /// the read and the connection.
    /// </summary>
    public enum ProtocolParsingStatus
    {
        NONE,
        Success,
        ERROR_PRIMARY,
        ERROR_SECONDARY
    }
}
