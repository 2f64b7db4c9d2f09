using RalvoLio.Models.DataClient.Types;

namespace MktDataProtocol
{
    /// <summary>
    /// The header common to every protocol message: its length, type and symbol code.
    /// </summary>
    public interface IMessage
    {
        int Len { get; }
        MessageType MsgType { get; }
        uint SymbolCode { get; }
    }
}
