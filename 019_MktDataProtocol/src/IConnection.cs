using System;

namespace MktDataProtocol
{
    /// <summary>
    /// A link to a server that can be up, going up, or down.
    /// </summary>
    public interface IConnection
    {
        bool Connected { get; }
        bool ConnectingOrConnected { get; }
        DateTime UtcConnectTime { get; }
        void Disconnect();
    }
}
