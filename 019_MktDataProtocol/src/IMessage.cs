using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.DataClient.Types;

namespace MktDataProtocol
{
    /// <summary>
    /// A decoded protocol message as handed to IProtocolEvents: its frame length on top of the
    /// type and symbol code every message carries.
    /// </summary>
    public interface IMessage : IBaseMessage
    {
        int Len { get; }
    }
}
