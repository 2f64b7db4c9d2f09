/*
 * Common message head: its MessageType and a settable SymbolCode.
 */
using RalvoLio.Models.DataClient.Types;

namespace RalvoLio.Models.DataClient.Interfaces
{
    public interface IBaseMessage
    {
        MessageType MsgType { get; }
        uint SymbolCode { get; set; }
    }
}
