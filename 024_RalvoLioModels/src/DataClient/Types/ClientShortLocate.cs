/*
 * Client-side copies of locate and branch records, each filled field by field from an interface
 * instance. Copies are shallow, so the string fields refer to the same strings as the source.
 */
using System;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.Locates.Enums;

namespace RalvoLio.Models.DataClient.Types
{
    /// <summary>
    /// The client's copy of a short locate (or a new request built by the locate window).
    /// </summary>
    public class ClientShortLocate : ClientEntityBase, IShortLocate
    {
        public ClientShortLocate() : base(null)
        {
        }

        /// <summary>
        /// A source that is not an IClientEntity gives the base null. A null source throws at the
        /// first property read.
        /// </summary>
        public ClientShortLocate(IShortLocate source) : base(source as IClientEntity)
        {
            CreatedDateDT = source.CreatedDateDT;
            UpdatedDateDT = source.UpdatedDateDT;
            Symbol = source.Symbol;
            RequestID = source.RequestID;
            ShortListID = source.ShortListID;
            BranchID = source.BranchID;
            AccountID = source.AccountID;
            Shares = source.Shares;
            ActionType = source.ActionType;
            LocateStatus = source.LocateStatus;
            LocatePrice = source.LocatePrice;
            LocateShares = source.LocateShares;
            Text = source.Text;
            // LocateType is copied only from another ClientShortLocate and otherwise keeps its
            // default value.
            if (source is ClientShortLocate client)
                LocateType = client.LocateType;
        }

        public DateTime CreatedDateDT { get; set; }
        public DateTime UpdatedDateDT { get; set; }
        public string Symbol { get; set; }
        public uint RequestID { get; set; }
        public long ShortListID { get; set; }
        public long BranchID { get; set; }
        public long AccountID { get; set; }
        public int Shares { get; set; }
        public string ActionType { get; set; }
        public FixOrderStatus LocateStatus { get; set; }
        public double LocatePrice { get; set; }
        public int LocateShares { get; set; }
        public string Text { get; set; }
        public LocateType LocateType { get; set; }
    }

    /// <summary>
    /// The client's copy of a short locate with its extra properties.
    /// </summary>
    public class ClientShortLocateEx : ClientShortLocate, IShortLocateEx
    {
        /// <summary>
        /// The base constructor copies every locate field first, and then the extra property is
        /// added.
        /// </summary>
        public ClientShortLocateEx(IShortLocateEx source) : base(source)
        {
            ExtrasProp = source.ExtrasProp;
        }

        public string ExtrasProp { get; set; }
    }

    /// <summary>
    /// The client's copy of a branch of the branch list.
    /// </summary>
    public class ClientBranchList : ClientEntityBase, IBranchList
    {
        /// <summary>
        /// Every field except SymbolCode is get-only, so those values are fixed by the source at
        /// construction.
        /// </summary>
        public ClientBranchList(IBranchList source) : base(source)
        {
            MsgType = source.MsgType;
            SymbolCode = source.SymbolCode;
            RequestId = source.RequestId;
            BranchName = source.BranchName;
            FirmName = source.FirmName;
            BranchId = source.BranchId;
            FirmId = source.FirmId;
        }

        public MessageType MsgType { get; }
        public uint SymbolCode { get; set; }
        public uint RequestId { get; }
        public string BranchName { get; }
        public string FirmName { get; }
        public long BranchId { get; }
        public long FirmId { get; }
    }
}
