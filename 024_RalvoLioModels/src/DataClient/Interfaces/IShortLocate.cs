using System;
using RalvoLio.FixAPI.Enums;

namespace RalvoLio.Models.DataClient.Interfaces
{
    /// <summary>
    /// A short-sale locate request or answer. LocateShares is what was asked (negative for a
    /// credit), Shares what was filled; ActionType names the request ("SELECT_ALL..." for a
    /// list refresh).
    /// </summary>
    public interface IShortLocate
    {
        DateTime CreatedDateDT { get; }
        DateTime UpdatedDateDT { get; }
        string Symbol { get; }
        uint RequestID { get; }
        long ShortListID { get; }
        long BranchID { get; }
        long AccountID { get; }
        int Shares { get; }
        string ActionType { get; }
        FixOrderStatus LocateStatus { get; }
        double LocatePrice { get; }
        int LocateShares { get; }
        string Text { get; }
    }

    /// <summary>
    /// A locate with its extra properties (source and cost, as text).
    /// </summary>
    public interface IShortLocateEx : IShortLocate
    {
        string ExtrasProp { get; }
    }
}
