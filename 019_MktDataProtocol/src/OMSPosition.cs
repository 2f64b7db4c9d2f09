/*
 * Holds an OMS position as fixed-width protocol fields on top of the Header message base, so it
 * packs into and out of a byte buffer at a known size. Strings sit in fixed-capacity FastString
 * buffers, prices and quantities in ProtocolDecimal, and enums in ProtocolEnum with a narrow
 * backing type; the properties convert between these and ordinary .NET types. CopyTo pulls values
 * from another IOMSPosition into this one. VirtualReadData and VirtualWriteData walk the header
 * and then every field in one fixed order, each returning the static record size.
 */
using System;
using BaseUtils;
using BaseUtils.Positions;
using MessagePack;
using RalvoLio;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.DataClient.Types;
using RalvoLio.Models.Risk.Interfaces;
using SecurityType = BaseUtils.Markets.SecurityType;

namespace MktDataProtocol
{
    /// <summary>
    /// OMS Position data structure.
    /// </summary>
    [MessagePackObject(true)]
    public class OMSPosition : Header, IOMSPosition
    {
        /// <summary>
        /// Capacity of the Account and DayOvr buffers. The IOSize attribute on each field must
        /// equal the length passed to its FastString, so change both together.
        /// </summary>
        private const int account_len = 16;
        private const int route_len = 10;

        private char _actionType;
        private uint _dbAccountId;
        private long _dbPositionId;
        /// <summary>
        /// This binary slot is read and written in the layout but exposed by no property. The
        /// string VirtualId property is separate and is not serialized by VirtualReadData or
        /// VirtualWriteData.
        /// </summary>
        private long _virtualId;
        private long _dtOptExp;
        /// <summary>
        /// Sym has a setter, but CopyTo does not transfer it, so a copied position keeps its own
        /// value.
        /// </summary>
        private long _sym = 0;

        /// <summary>
        /// Plain DateTime fields with no epoch conversion on set, unlike the wrapper type, which
        /// keeps epoch values in PositionDetails.
        /// </summary>
        private DateTime _createdDate;
        private DateTime _updatedDate;

        private long _mlegID;
        private int _legIndex;

        // STRINGS
        [IOSize(account_len)]
        private FastString _account = new FastString(account_len);
        /// <summary>
        /// The second type argument is the backing width on the wire: sbyte here and for PutCall,
        /// byte for SecurityType and Side.
        /// </summary>
        private ProtocolEnum<FixAccountType, sbyte> _accountType = new ProtocolEnum<FixAccountType, sbyte>();

        [IOSize(account_len)]
        private FastString _dayOvr = new FastString(account_len);
        private ProtocolDecimal _priceAvg = new ProtocolDecimal();
        private ProtocolDecimal _priceClose = new ProtocolDecimal();
        private ProtocolDecimal _priceOpen = new ProtocolDecimal();
        private ProtocolDecimal _priceStrike = new ProtocolDecimal();
        private ProtocolEnum<FixPutCall, sbyte> _putCall = new ProtocolEnum<FixPutCall, sbyte>();
        private ProtocolDecimal _realized = new ProtocolDecimal();
        private ProtocolEnum<SecurityType, byte> _securityType = new ProtocolEnum<SecurityType, byte>();
        private ProtocolDecimal _shares = new ProtocolDecimal();
        private ProtocolDecimal _sharesIn = new ProtocolDecimal();
        private ProtocolDecimal _sharesOut = new ProtocolDecimal();
        private ProtocolEnum<FixPositionSide, byte> _side = new ProtocolEnum<FixPositionSide, byte>();
        /// <summary>
        /// Symbol, TradedSymbol and RootSymbol share a capacity of 32 and Branch has 50; keep each
        /// attribute and its constructor length equal.
        /// </summary>
        [IOSize(32)]
        private FastString _symbol = new FastString(32);
        [IOSize(32)]
        private FastString _tradedSymbol = new FastString(32);
        [IOSize(32)]
        private FastString _rootSymbol = new FastString(32);
        [IOSize(50)]
        private FastString _branch = new FastString(50);
        /// <summary>
        /// The four P&amp;L and exposure figures sit at the end of the layout, after Branch. Adding
        /// a field anywhere means adding it at the same position in both the read and the write
        /// method.
        /// </summary>
        private ProtocolDecimal _unrealized = new ProtocolDecimal();
        private ProtocolDecimal _dayRealized = new ProtocolDecimal();
        private ProtocolDecimal _dayUnrealized = new ProtocolDecimal();
        private ProtocolDecimal _exposure = new ProtocolDecimal();

        /// <summary>
        ///     Default constructor. It sets MsgType to Type OMSPosition.
        /// </summary>
        public OMSPosition()
            : base(_IOSize, MessageType.OMSPosition)
        {
            MsgType = MessageType.OMSPosition;
        }


        /// <summary>
        ///     Constructor with account. It also sets MsgType to Type OMSPosition.
        /// </summary>
        /// <param name="account"></param>
        public OMSPosition(string account)
            : base(_IOSize, MessageType.OMSPosition)
        {
            // Goes through the Account property, so the value is copied into the fixed 16-capacity
            // buffer.
            Account = account;
            MsgType = MessageType.OMSPosition;
        }

        /// <summary>
        /// Despite the name, this copies every value from the argument into this instance. Each
        /// value goes through the setters, so strings land in the FastString buffers and decimals
        /// in ProtocolDecimal. VirtualId and Sym are not copied, and a null argument throws on the
        /// first property read.
        /// </summary>
        public void CopyTo(IOMSPosition omsPosition)
        {
            Account = omsPosition.Account;
            AccountType = omsPosition.AccountType;
            ActionType = omsPosition.ActionType;
            DayOvr = omsPosition.DayOvr;
            DBAccountId = omsPosition.DBAccountId;
            DBPositionId = omsPosition.DBPositionId;
            DTOptExp = omsPosition.DTOptExp;
            PriceAvg = omsPosition.PriceAvg;
            PriceClose = omsPosition.PriceClose;
            PriceOpen = omsPosition.PriceOpen;
            PriceStrike = omsPosition.PriceStrike;
            PutCall = omsPosition.PutCall;
            Realized = omsPosition.Realized;
            SecurityType = omsPosition.SecurityType;
            Shares = omsPosition.Shares;
            SharesIn = omsPosition.SharesIn;
            SharesOut = omsPosition.SharesOut;
            Side = omsPosition.Side;
            Symbol = omsPosition.Symbol;
            TradedSymbol = omsPosition.TradedSymbol;
            RootSymbol = omsPosition.RootSymbol;
            CreatedDate = omsPosition.CreatedDate;
            UpdatedDate = omsPosition.UpdatedDate;

            MlegID = omsPosition.MlegID;
            LegIndex = omsPosition.LegIndex;

            Branch = omsPosition.Branch;
            Unrealized = omsPosition.Unrealized;
            DayRealized = omsPosition.DayRealized;
            DayUnrealized = omsPosition.DayUnrealized;
            Exposure = omsPosition.Exposure;
        }
        #region Properties - Copy to and from API call
        /// <summary>
        /// Reads the buffer back as a string. The setter copies into the existing FastString rather
        /// than replacing it, so the field's capacity stays fixed from construction.
        /// </summary>
        public string Account
        {
            get { return _account.AsString; }
            set { _account.CopyFrom(value, true); }
        }

        public FixAccountType AccountType
        {
            get { return _accountType.Enum; }
            set { _accountType.Enum = value; }
        }

        public char ActionType
        {
            get { return _actionType; }
            set { _actionType = value; }
        }

        public string DayOvr
        {
            get { return _dayOvr.AsString; }
            set { _dayOvr.CopyFrom(value, true); }
        }

        public uint DBAccountId
        {
            get { return _dbAccountId; }
            set { _dbAccountId = value; }
        }

        public long DBPositionId
        {
            get { return _dbPositionId; }
            set { _dbPositionId = value; }
        }

        public string VirtualId
        {
            get;
            set;
        }

        public long DTOptExp
        {
            get { return _dtOptExp; }
            set { _dtOptExp = value; }
        }

        /// <summary>
        /// ProtocolDecimal converts implicitly to decimal on read. The setter assigns its Value, so
        /// the same wrapper instance, and with it the serialized form, is updated in place.
        /// </summary>
        public decimal PriceAvg
        {
            get { return _priceAvg; }
            set { _priceAvg.Value = value; }
        }

        public decimal PriceClose
        {
            get { return _priceClose; }
            set { _priceClose.Value = value; }
        }

        public decimal PriceOpen
        {
            get { return _priceOpen; }
            set { _priceOpen.Value = value; }
        }

        public decimal PriceStrike
        {
            get { return _priceStrike; }
            set { _priceStrike.Value = value; }
        }

        public FixPutCall PutCall
        {
            get { return _putCall.Enum; }
            set { _putCall.Enum = value; }
        }

        public decimal Realized
        {
            get { return _realized; }
            set { _realized.Value = value; }
        }

        public SecurityType SecurityType
        {
            get { return _securityType.Enum; }
            set { _securityType.Enum = value; }
        }

        public decimal Shares
        {
            get { return _shares; }
            set { _shares.Value = value; }
        }

        public decimal SharesIn
        {
            get { return _sharesIn; }
            set { _sharesIn.Value = value; }
        }

        public decimal SharesOut
        {
            get { return _sharesOut; }
            set { _sharesOut.Value = value; }
        }

        public FixPositionSide Side
        {
            get { return _side.Enum; }
            set { _side.Enum = value; }
        }

        public long Sym
        {
            get { return _sym; }
            set { _sym = value; }
        }

        public string Symbol
        {
            get { return _symbol.AsString; }
            set { _symbol.CopyFrom(value, true); }
        }

        public string TradedSymbol
        {
            get { return _tradedSymbol.AsString; }
            set { _tradedSymbol.CopyFrom(value, true); }
        }

        public string RootSymbol
        {
            get { return _rootSymbol.AsString; }
            set { _rootSymbol.CopyFrom(value, true); }
        }

        /// <summary>
        /// The DateTime is kept exactly as assigned, including its Kind.
        /// </summary>
        public DateTime CreatedDate
        {
            get { return _createdDate; }
            set { _createdDate = value; }
        }

        public DateTime UpdatedDate
        {
            get { return _updatedDate; }
            set { _updatedDate = value; }
        }

        public string Branch
        {
            get { return _branch.AsString; }
            set { _branch.CopyFrom(value, true); }
        }

        public decimal Unrealized
        {
            get { return _unrealized; }
            set { _unrealized.Value = value; }
        }

        public decimal DayRealized
        {
            get { return _dayRealized; }
            set { _dayRealized.Value = value; }
        }

        public decimal DayUnrealized
        {
            get { return _dayUnrealized; }
            set { _dayUnrealized.Value = value; }
        }

        public decimal Exposure
        {
            get { return _exposure; }
            set { _exposure.Value = value; }
        }

        public long MlegID
        {
            get { return _mlegID; }
            set { _mlegID = value; }
        }

        public int LegIndex
        {
            get { return _legIndex; }
            set { _legIndex = value; }
        }
        #endregion
        /// <summary>
        ///     Updates the FastBuffer to Virtual Memory.
        /// </summary>
        /// <param name="buffer">Optional parameter if the given read buffer is different from the Fast Buffer.</param>
        /// <param name="offset">The offset in bytes.</param>
        /// <returns></returns>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            // The base header fields come first, then each member in the exact order used by
            // VirtualWriteData. Each call returns its byte count to advance the offset, so any
            // mismatch in order or width between the two methods shifts every later field. For
            // example, if _account takes 16 bytes after the header, _accountType is read at header
            // size plus 16.
            offset += base.VirtualReadData(buffer, offset);
            offset += _account.VirtualReadData(buffer, offset);
            offset += _accountType.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out _actionType);
            offset += _dayOvr.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out _dbAccountId);
            offset += IOReady.ReadMember(buffer, offset, out _dbPositionId);
            // The long slot is read into _virtualId; the string VirtualId property is untouched.
            offset += IOReady.ReadMember(buffer, offset, out _virtualId);
            offset += IOReady.ReadMember(buffer, offset, out _dtOptExp);
            offset += _priceAvg.VirtualReadData(buffer, offset);
            offset += _priceClose.VirtualReadData(buffer, offset);
            offset += _priceOpen.VirtualReadData(buffer, offset);
            offset += _priceStrike.VirtualReadData(buffer, offset);
            offset += _putCall.VirtualReadData(buffer, offset);
            offset += _realized.VirtualReadData(buffer, offset);
            offset += _securityType.VirtualReadData(buffer, offset);
            offset += _shares.VirtualReadData(buffer, offset);
            offset += _sharesIn.VirtualReadData(buffer, offset);
            offset += _sharesOut.VirtualReadData(buffer, offset);
            offset += _side.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out _sym);
            offset += _symbol.VirtualReadData(buffer, offset);
            offset += _tradedSymbol.VirtualReadData(buffer, offset);
            offset += _rootSymbol.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out _createdDate);
            offset += IOReady.ReadMember(buffer, offset, out _updatedDate);
            offset += IOReady.ReadMember(buffer, offset, out _mlegID);
            offset += IOReady.ReadMember(buffer, offset, out _legIndex);
            offset += _branch.VirtualReadData(buffer, offset);
            offset += _unrealized.VirtualReadData(buffer, offset);
            offset += _dayRealized.VirtualReadData(buffer, offset);
            offset += _dayUnrealized.VirtualReadData(buffer, offset);
            offset += _exposure.VirtualReadData(buffer, offset);

            // Returns the static size computed by SizeOf for the whole type, not the bytes
            // actually advanced, so callers step by the fixed record length.
            return _IOSize;
        }

        /// <summary>
        ///     Update Virtual Memory to the Fast Buffer
        /// </summary>
        /// <param name="buffer">Optional parameter if the given write buffer is different from the Fast Buffer.</param>
        /// <param name="offset">Optional in bytes.</param>
        /// <returns></returns>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            // Mirrors VirtualReadData: header first, then the same members in the same order and
            // widths. Keep the two lists in step when adding or moving a field.
            offset += base.VirtualWriteData(buffer, offset);
            offset += _account.VirtualWriteData(buffer, offset);
            offset += _accountType.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, _actionType);
            offset += _dayOvr.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, _dbAccountId);
            offset += IOReady.WriteMember(buffer, offset, _dbPositionId);
            // Writes the long _virtualId, not the string VirtualId property.
            offset += IOReady.WriteMember(buffer, offset, _virtualId);
            offset += IOReady.WriteMember(buffer, offset, _dtOptExp);
            offset += _priceAvg.VirtualWriteData(buffer, offset);
            offset += _priceClose.VirtualWriteData(buffer, offset);
            offset += _priceOpen.VirtualWriteData(buffer, offset);
            offset += _priceStrike.VirtualWriteData(buffer, offset);
            offset += _putCall.VirtualWriteData(buffer, offset);
            offset += _realized.VirtualWriteData(buffer, offset);
            offset += _securityType.VirtualWriteData(buffer, offset);
            offset += _shares.VirtualWriteData(buffer, offset);
            offset += _sharesIn.VirtualWriteData(buffer, offset);
            offset += _sharesOut.VirtualWriteData(buffer, offset);
            offset += _side.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, _sym);
            offset += _symbol.VirtualWriteData(buffer, offset);
            offset += _tradedSymbol.VirtualWriteData(buffer, offset);
            offset += _rootSymbol.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, _createdDate);
            offset += IOReady.WriteMember(buffer, offset, _updatedDate);
            offset += IOReady.WriteMember(buffer, offset, _mlegID);
            offset += IOReady.WriteMember(buffer, offset, _legIndex);
            offset += _branch.VirtualWriteData(buffer, offset);
            offset += _unrealized.VirtualWriteData(buffer, offset);
            offset += _dayRealized.VirtualWriteData(buffer, offset);
            offset += _dayUnrealized.VirtualWriteData(buffer, offset);
            offset += _exposure.VirtualWriteData(buffer, offset);

            return _IOSize;
        }

        /// <summary>
        /// Computed once by SizeOf over the OMSPosition type. Static initializers run before any
        /// instance constructor, so the constructors can pass this to the Header base even though
        /// it is declared last.
        /// </summary>
        private static int _IOSize = SizeOf(typeof(OMSPosition));
    }
}
