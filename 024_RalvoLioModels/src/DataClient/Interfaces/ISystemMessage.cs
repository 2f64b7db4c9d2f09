using RalvoLio.Models.DataClient.Enums;

namespace RalvoLio.Models.DataClient.Interfaces
{
    /// <summary>
    /// A notice from the data server: its code and up to two remarks (an agreement page and its
    /// token, for example).
    /// </summary>
    public interface ISystemMessage
    {
        MessageCodeEnum MsgCode { get; }
        string Remark { get; }
        string Remark2 { get; }
    }

    /// <summary>
    /// A top list answered by the data server; it is handed on to the top-list windows and no
    /// caller reads a member through this interface yet.
    /// </summary>
    public interface ITopList
    {
    }
}
