using RalvoLio.DataClient.Subscriptions;

namespace MktDataProtocol
{
    /// <summary>
    /// Which direction of the link a parser handles.
    /// </summary>
    public enum ProtocolParserType
    {
        ServerToServer,
        ServerFromClient,
        ClientFromServer
    }

    /// <summary>
    /// Result of parsing one message; DisconnectRedirect is distinct from Error.
    /// </summary>
    public enum ProtocolParsingStatus
    {
        None,
        Error,
        DisconnectRedirect
    }
}
