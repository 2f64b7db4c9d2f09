/*
 * Wraps a Position and a PositionDetails pair behind the IOMSPosition property set, so callers
 * read and write one object while each value lands in whichever part holds it. Most properties
 * pass straight through to Position. Branch, root symbol, the detail unrealized value and the
 * created/updated times go to PositionDetails, and DBPositionId and the two dates are written into
 * both. Binary IO serializes Position and then PositionDetails back to back, with a fixed total
 * size computed once from both types, and MessagePackObject(true) lets MessagePack serialize the
 * public members keyed by property name.
 */
using BaseUtils;
using BaseUtils.Positions;
using BaseUtils.Threads;
using MessagePack;
using System;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.DataClient.Enums;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.DataClient.Types;
using RalvoLio.Models.Risk.Interfaces;
using SecurityType = BaseUtils.Markets.SecurityType;

namespace MktDataProtocol
{
    /// <summary>
    /// The class which exposes a Position as an OMS Position.
    /// It contain position and position details.
    /// </summary>
    [MessagePackObject(true)]
    public class CompletePositionTempFix : IOReady, IMessage, IOMSPosition
    {
        /// <summary>
        /// Fixed record length, the sum of both parts' sizes. VirtualReadData and VirtualWriteData
        /// return it as the byte count consumed, so it has to match the layout the two parts
        /// actually use.
        /// </summary>
        private static int _IOSize = SizeOf(typeof(Position)) + SizeOf(typeof(PositionDetails));

        /// <summary>
        /// Replaces the instances made by the property initializers and tags the Position as
        /// CompletePosition. This wrapper's own MsgType is left at its default.
        /// </summary>
        public CompletePositionTempFix()
        {
            Position = new Position();
            Position.MsgType = MessageType.CompletePosition;
            PositionDetails = new PositionDetails();
        }


        /// <summary>
        /// The property initializers have already created Position and PositionDetails before this
        /// body runs, so they can be set directly. Position is tagged Unknown and PositionDetails
        /// as PositionDetail, both with Instructions cleared. MsgType becomes OMSCompletePosition
        /// only when the static Header.UsePositionRevamp flag is set; otherwise it keeps its
        /// default.
        /// </summary>
        public CompletePositionTempFix(string account)
        {
            Account = account;
            Position.MsgType = MessageType.Unknown;
            Position.Instructions = 0;
            PositionDetails.MsgType = MessageType.PositionDetail;
            PositionDetails.Instructions = 0;

            // we need account for aggregator
            Position.Account = account;
            if (Header.UsePositionRevamp)
            {
                MsgType = MessageType.OMSCompletePosition;
            }
        }

        /// <summary>
        /// One-line summary of the underlying Position for logs, e.g. "ID:7 Account:A1 Symbol:XYZ
        /// Shares:100 SharesOut:0".
        /// </summary>
        public string DebugString
        {
            get { return string.Format("ID:{0} Account:{1} Symbol:{2} Shares:{3} SharesOut:{4}",Position.DBPositionId, Position.Account, Position.Symbol, Position.Shares, Position.SharesOut); }
        }

        public Position Position { get; set; } = new Position();
        public PositionDetails PositionDetails { get; set; } = new PositionDetails();

        public void CopyTo(IOMSPosition omsposition)
        {
        }

        #region POSITION
        public string Account
        {
            get { return Position.Account; }
            set { Position.Account = value; }
        }

        public FixAccountType AccountType
        {
            get { return  Position.AccountType; }
            set { Position.AccountType =  value; }
        }

        /// <summary>
        /// ActionType, VirtualId, Sym, MlegID, LegIndex and MostUpToDateLastTradeTime live only on
        /// the wrapper and are not stored in Position or PositionDetails, so VirtualWriteData does
        /// not carry them.
        /// </summary>
        public char ActionType { get; set; }

        public string DayOvr
        {
            get { return Position.DayOvr; }
            set { Position.DayOvr = value; }
        }

        public uint DBAccountId
        {
            get { return Position.DBAccountId; }
            set { Position.DBAccountId = value; }
        }

        /// <summary>
        /// Writes the id into both parts so the serialized Position and PositionDetails carry the
        /// same key; the getter reads only Position.
        /// </summary>
        public virtual long DBPositionId { 
            get { return Position.DBPositionId; }
            set
            { 
                Position.DBPositionId = value;
                PositionDetails.DBPositionId = value;
            }
        }

        public string VirtualId { 
            get;
            set; 
        }

        public long DTOptExp
        {
            get { return Position.DTOptExp; }
            set { Position.DTOptExp = value; }
        }

        public decimal PriceAvg
        {
            get{ return Position.PriceAvg;}
            set { Position.PriceAvg =  value;} 
        }

        public decimal PriceClose
        {
            get { return Position.PriceClose;}
            set { Position.PriceClose = value;} 
        }

        public decimal PriceOpen
        {
            get { return Position.PriceOpen;}
            set { Position.PriceOpen =  value;} 
        }

        public decimal PriceStrike
        {
            get { return Position.PriceStrike;}
            set { Position.PriceStrike =  value;} 
        }

        public FixPutCall PutCall
        {
            get { return Position.PutCall;}
            set { Position.PutCall =  value;} 
        }

        public decimal Realized
        {
            get { return Position.Realized;}
            set { Position.Realized =  value;} 
        }

        public SecurityType SecurityType
        {
            get { return Position.SecurityType;}
            set { Position.SecurityType =  value;} 
        }

        public decimal Shares
        {
            get { return Position.Shares;}
            set { Position.Shares =  value;} 
        }

        public decimal SharesIn
        {
            get { return Position.SharesIn;}
            set { Position.SharesIn =  value;} 
        }

        public decimal SharesOut
        {
            get { return Position.SharesOut;}
            set { Position.SharesOut =  value;} 
        }

        public FixPositionSide Side
        {
            get { return Position.Side;}
            set { Position.Side =  value;} 
        }

        /// <summary>
        /// Get-only and never assigned in this class, so it always reports zero.
        /// </summary>
        public long Sym { get; }

        public string Symbol
        {
            get { return Position.Symbol;}
            set { Position.Symbol =  value;} 
        }

        public string TradedSymbol
        {
            get { return Position.TradedSymbol;}
            set { Position.TradedSymbol =  value;}
        }

        /// <summary>
        /// Read back from the epoch value in PositionDetails, not from Position.CreatedDate,
        /// although the setter fills both; a value set directly on Position.CreatedDate is not seen
        /// here. UpdatedDate follows the same pattern.
        /// </summary>
        public DateTime CreatedDate
        {
            get { return PositionDetails.DTCreate.ToDateTimeFromEpoch(false, true); } 
            set 
            {
                Position.CreatedDate = value;
                PositionDetails.DTCreate = value.ToEpochFromDate(); 
            }

        }

        public DateTime UpdatedDate
        {
            get { return PositionDetails.DTUpdate.ToDateTimeFromEpoch(false, true); } 
            set 
            {
                Position.UpdatedDate = value;
                PositionDetails.DTUpdate = value.ToEpochFromDate(); 
            }
        }

        public string Branch
        {
            get { return PositionDetails.BranchName; }
            set { PositionDetails.BranchName = value; }
        }

        public string RootSymbol
        {
            get { return PositionDetails.RootSymbol; }
            set { PositionDetails.RootSymbol = value; }
        }

        public TimingEnum Timing {
            get { return Position.Timing; }
            set { Position.Timing = value; }
        }

        /// <summary>
        /// PositionDetails stores this as a double, so each read and write goes through a
        /// decimal-double conversion and can drop digits beyond double precision.
        /// </summary>
        public decimal DetailsUnrealized
        {
            get { return (decimal)PositionDetails.Unrealized; }
            set { PositionDetails.Unrealized = (double)value; }
        }

        public long MlegID
        {
            get; set;
        }

        public int LegIndex
        {
            get; set;
        }

        public TimeSpan MostUpToDateLastTradeTime
        {
            get; set;
        }

        #endregion
        /// <summary>
        /// These report zero and discard assignments; they are virtual so a derived type can back
        /// them with real values.
        /// </summary>
        public virtual decimal Unrealized { get { return 0; } set { } }
        public virtual decimal DayUnrealized { get { return 0; } set { } }
        public virtual decimal DayRealized { get { return 0; } set { } }
        public virtual decimal Exposure { get { return 0; } set { } }

        #region iomessage
        /// <summary>
        /// Reads Position first and then PositionDetails, advancing the local offset by what each
        /// one reports; the order must mirror VirtualWriteData. Returns the static total size, not
        /// the advanced offset.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += Position.VirtualReadData(buffer, offset);
            offset += PositionDetails.VirtualReadData(buffer, offset);

            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += Position.VirtualWriteData(buffer, offset);
            offset += PositionDetails.VirtualWriteData(buffer, offset);

            return _IOSize;
        }

        /// <summary>
        /// Len, MsgType and SymbolCode are plain auto-properties of the wrapper and are not among
        /// the bytes written by VirtualWriteData.
        /// </summary>
        public int Len
        {
            get;
            set;
        }

        public MessageType MsgType
        {
            get;
            set;
        }

        public uint SymbolCode
        {
            get;
            set;
        }
        #endregion
    }
}
