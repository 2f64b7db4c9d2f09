/*
 * Holds one account's identity, risk limits, buying power and profit-and-loss figures as a
 * fixed-layout binary message, and moves those values between this message and any IOMSAccount.
 * CopyTo fills this instance from another account through the public properties. The properties
 * keep strings in fixed-capacity FastString buffers and numbers in ProtocolDecimal holders.
 * VirtualWriteData lays out the header and then each field in one fixed order, and VirtualReadData
 * walks the same order back, so the two methods must stay mirror images. Both report the size
 * fixed once in _IOSize, not the number of bytes they actually walked.
 */
using BaseUtils;
using MessagePack;
using RalvoLio.Models.DataClient.Types;
using RalvoLio.Models.Risk.Interfaces;

namespace MktDataProtocol;

/// <summary>
/// With keyAsPropertyName set to true, MessagePack keys members by name; that encoding is separate
/// from the hand-written byte layout in VirtualReadData and VirtualWriteData.
/// </summary>
[MessagePackObject(true)]
public class OMSAccount : Header, IOMSAccount
{
    /// <summary>
    /// This capacity is shared by the status text and, through ident_len, by every 16-wide name
    /// field, so changing it changes the wire size of each of those fields.
    /// </summary>
    private const int status_len = 16;
    /// <summary>
    /// Each FastString declared with ident_len gets the same value twice, once in its IOSize
    /// attribute and once in its constructor; keep the two in step when changing either.
    /// </summary>
    private const int ident_len = status_len;

    /// <summary>
    /// Computed once from the type when the class is first used, and shared by all instances. It is
    /// the size handed to the Header constructor and also the value that both VirtualReadData and
    /// VirtualWriteData return.
    /// </summary>
    private static int _IOSize = IOReady.SizeOf(typeof (OMSAccount));
    /// <summary>
    /// The account key is written as a raw long straight after the header.
    /// </summary>
    private long _accountId;

    /// <summary>
    /// Each string lives in a fixed-capacity buffer allocated here. The properties read and replace
    /// the buffer's contents, but no code in this class reassigns the buffer itself, so the
    /// serializers always find the same object.
    /// </summary>
    [IOSize(ident_len)]
    private FastString _accountName = new(ident_len);
    /// <summary>
    /// Money and quantity values live in ProtocolDecimal holders created once per instance. Setters
    /// change a holder's Value instead of replacing the holder, and each holder reads and writes
    /// its own bytes.
    /// </summary>
    private ProtocolDecimal _autoSellEquity = new();
    private ProtocolDecimal _autoSellEquityPct = new();
    private ProtocolDecimal _autoSellPnl = new();
    private bool _autoSellEnabled;
    private ProtocolDecimal _bpMargin = new();
    private ProtocolDecimal _bpMarginOpen = new();
    private ProtocolDecimal _bpOverNight = new();
    private int _bpMultiplier;
    [IOSize(ident_len)]
    private FastString _branchName = new(ident_len);
    /// <summary>
    /// The two master-account names hold 50 characters instead of ident_len. The literal appears in
    /// both the IOSize attribute and the constructor, so change both together.
    /// </summary>
    [IOSize(50)]
    private FastString _csMasterAccount = new(50);
    private ProtocolDecimal _dayRealized = new();
    private ProtocolDecimal _dayUnrealized = new();
    private ProtocolDecimal _dayTotalPNL = new();
    [IOSize(ident_len)]
    private FastString _firmName = new(ident_len);
    [IOSize(ident_len)]
    private FastString _firstName = new(ident_len);
    private ProtocolDecimal _equity = new();
    private ProtocolDecimal _equityPct = new();
    private int _executedOrders;
    private ProtocolDecimal _exposure = new();
    private ProtocolDecimal _liquidateOnlyEquity = new();
    private ProtocolDecimal _liquidateOnlyEquityPct = new();
    private ProtocolDecimal _liquidateOnlyPnl = new();
    private bool _liquidateOnlyEnabled;
    [IOSize(ident_len)]
    private FastString _lastName = new(ident_len);
    private ProtocolDecimal _openShares = new();
    [IOSize(50)]
    private FastString _optMasterAccount = new(50);
    /// <summary>
    /// These two holders are public while the other fields are private; the OptionsSpreadValue and
    /// OptionsCashUsed properties wrap them in the same way as the other decimals.
    /// </summary>
    public ProtocolDecimal _optionsSpreadValue = new();
    public ProtocolDecimal _optionsCashUsed = new();
    private int _optionLevel;
    private ProtocolDecimal _realized = new();
    [IOSize(ident_len)]
    private FastString _routeCs = new(ident_len);
    [IOSize(ident_len)]
    private FastString _routeOpt = new(ident_len);
    private ProtocolDecimal _sodEquity = new();
    [IOSize(status_len)]
    private FastString _status = new(status_len);

    [IOSize(ident_len)]
    private FastString _userName = new(ident_len);
    private ProtocolDecimal _totalCommissions = new();
    private ProtocolDecimal _totalLocateCosts = new();
    private ProtocolDecimal _totalPNL = new();
    private ProtocolDecimal _tradedShares = new();
    private ProtocolDecimal _tradedValue = new();
    private ProtocolDecimal _unrealized = new();
    private ProtocolDecimal _userAutoSellEquity = new();
    private ProtocolDecimal _userAutoSellEquityPct = new();
    private ProtocolDecimal _userAutoSellPnl = new();
    private bool _userAutoSellEnabled;
    private bool _useUMC;

    /// <summary>
    /// Passes the precomputed message size and the OMSAccount message type to Header. Field
    /// initializers run before this base call, so every buffer and holder exists before any read or
    /// write.
    /// </summary>
    public OMSAccount() : base(_IOSize, MessageType.OMSAccount)
    {
    }

    /// <summary>
    /// Fills this instance from the argument rather than the other way round: each line reads a
    /// property of omsAccount and assigns it to the matching property here. A null argument throws
    /// on the first line, before anything has changed. OptionsCashValue is not copied, because it
    /// is computed from the two options values assigned last. Strings go through the FastString
    /// setters and decimals through ProtocolDecimal.Value, so the existing buffers and holders are
    /// reused.
    /// </summary>
    public void CopyTo(IOMSAccount omsAccount)
    {
        AccountId = omsAccount.AccountId;
        AccountName = omsAccount.AccountName;
        UserName = omsAccount.UserName;
        Status = omsAccount.Status;
        BranchName = omsAccount.BranchName;
        FirmName = omsAccount.FirmName;
        EquityPct = omsAccount.EquityPct;
        Equity = omsAccount.Equity;
        SodEquity = omsAccount.SodEquity;
        Exposure = omsAccount.Exposure;
        Realized = omsAccount.Realized;
        Unrealized = omsAccount.Unrealized;
        TotalPNL = omsAccount.TotalPNL;
        DayRealized = omsAccount.DayRealized;
        DayUnrealized = omsAccount.DayUnrealized;
        DayTotalPNL = omsAccount.DayTotalPNL;
        OpenShares = omsAccount.OpenShares;
        ExecutedOrders = omsAccount.ExecutedOrders;
        TradedShares = omsAccount.TradedShares;
        TradedValue = omsAccount.TradedValue;
        OptionLevel = omsAccount.OptionLevel;
        RouteCs = omsAccount.RouteCs;
        RouteOpt = omsAccount.RouteOpt;
        BpMargin = omsAccount.BpMargin;
        BpMarginOpen = omsAccount.BpMarginOpen;
        BpOverNight = omsAccount.BpOverNight;
        BpMultiplier = omsAccount.BpMultiplier;
        FirstName = omsAccount.FirstName;
        LastName = omsAccount.LastName;
        AutoSellPnl = omsAccount.AutoSellPnl;
        AutoSellEquity = omsAccount.AutoSellEquity;
        AutoSellEquityPct = omsAccount.AutoSellEquityPct;
        AutoSellEnabled = omsAccount.AutoSellEnabled;
        LiquidateOnlyPnl = omsAccount.LiquidateOnlyPnl;
        LiquidateOnlyEquity = omsAccount.LiquidateOnlyEquity;
        LiquidateOnlyEquityPct = omsAccount.LiquidateOnlyEquityPct;
        LiquidateOnlyEnabled = omsAccount.LiquidateOnlyEnabled;
        UserAutoSellPnl = omsAccount.UserAutoSellPnl;
        UserAutoSellEquity = omsAccount.UserAutoSellEquity;
        UserAutoSellEquityPct = omsAccount.UserAutoSellEquityPct;
        UserAutoSellEnabled = omsAccount.UserAutoSellEnabled;
        CsMasterAccount = omsAccount.CsMasterAccount;
        OptMasterAccount = omsAccount.OptMasterAccount;
        TotalCommissions = omsAccount.TotalCommissions;
        TotalLocateCosts = omsAccount.TotalLocateCosts;
        UseUMC = omsAccount.UseUMC;
        OptionsSpreadValue = omsAccount.OptionsSpreadValue;
        OptionsCashUsed = omsAccount.OptionsCashUsed;
    }

    public long AccountId
    {
        get { return _accountId; }
        set { _accountId = value; }
    }

    /// <summary>
    /// Each string property exposes its FastString's contents. The setter hands the text to
    /// CopyFrom on the existing buffer, and this class keeps no reference to the string itself, so
    /// what reads back depends on how CopyFrom treats text that is longer than the buffer.
    /// </summary>
    public string AccountName
    {
        get { return _accountName.AsString; }
        set { _accountName.CopyFrom(value, true); }
    }

    public string UserName
    {
        get { return _userName.AsString; }
        set { _userName.CopyFrom(value, true); }
    }

    public string Status
    {
        get { return _status.AsString; }
        set { _status.CopyFrom(value, true); }
    }

    public string BranchName
    {
        get { return _branchName.AsString; }
        set { _branchName.CopyFrom(value, true); }
    }

    public string FirmName
    {
        get { return _firmName.AsString; }
        set { _firmName.CopyFrom(value, true); }
    }

    /// <summary>
    /// Each decimal property converts its ProtocolDecimal to decimal on read through the holder's
    /// implicit conversion, and on write sets the holder's Value, so the instance used by
    /// serialization stays the same.
    /// </summary>
    public decimal EquityPct
    {
        get { return _equityPct; }
        set { _equityPct.Value = value; }
    }

    public decimal Equity
    {
        get { return _equity; }
        set { _equity.Value = value; }
    }

    public decimal SodEquity
    {
        get { return _sodEquity; }
        set { _sodEquity.Value = value; }
    }

    public decimal Exposure
    {
        get { return _exposure; }
        set { _exposure.Value = value; }
    }

    public decimal Realized
    {
        get { return _realized; }
        set { _realized.Value = value; }
    }

    public decimal Unrealized
    {
        get { return _unrealized; }
        set { _unrealized.Value = value; }
    }

    public decimal TotalPNL
    {
        get { return _totalPNL; }
        set { _totalPNL.Value = value; }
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

    public decimal DayTotalPNL
    {
        get { return _dayTotalPNL; }
        set { _dayTotalPNL.Value = value; }
    }

    public decimal OpenShares
    {
        get { return _openShares; }
        set { _openShares.Value = value; }
    }

    /// <summary>
    /// Plain int, long and bool fields are stored directly and serialized with IOReady.ReadMember
    /// and IOReady.WriteMember instead of through a holder object.
    /// </summary>
    public int ExecutedOrders
    {
        get { return _executedOrders; }
        set { _executedOrders = value; }
    }

    public int OptionLevel
    {
        get { return _optionLevel; }
        set { _optionLevel = value; }
    }

    public decimal TradedShares
    {
        get { return _tradedShares; }
        set { _tradedShares.Value = value; }
    }

    public decimal TradedValue
    {
        get { return _tradedValue; }
        set { _tradedValue.Value = value; }
    }

    public string RouteCs
    {
        get { return _routeCs.AsString; }
        set { _routeCs.CopyFrom(value, true); }
    }

    public string RouteOpt
    {
        get { return _routeOpt.AsString; }
        set { _routeOpt.CopyFrom(value, true); }
    }

    public decimal BpMargin
    {
        get { return _bpMargin; }
        set { _bpMargin.Value = value; }
    }

    public decimal BpMarginOpen
    {
        get { return _bpMarginOpen; }
        set { _bpMarginOpen.Value = value; }
    }

    public decimal BpOverNight
    {
        get { return _bpOverNight; }
        set { _bpOverNight.Value = value; }
    }

    public int BpMultiplier
    {
        get { return _bpMultiplier; }
        set { _bpMultiplier = value; }
    }

    public string FirstName
    {
        get { return _firstName.AsString; }
        set { _firstName.CopyFrom(value, true); }
    }

    public string LastName
    {
        get { return _lastName.AsString; }
        set { _lastName.CopyFrom(value, true); }
    }

    public decimal AutoSellPnl
    {
        get { return _autoSellPnl; }
        set { _autoSellPnl.Value = value; }
    }

    public decimal AutoSellEquity
    {
        get { return _autoSellEquity; }
        set { _autoSellEquity.Value = value; }
    }

    public decimal AutoSellEquityPct
    {
        get { return _autoSellEquityPct; }
        set { _autoSellEquityPct.Value = value; }
    }


    public bool AutoSellEnabled
    {
        get { return _autoSellEnabled; }
        set { _autoSellEnabled = value; }
    }

    public decimal LiquidateOnlyPnl
    {
        get { return _liquidateOnlyPnl; }
        set { _liquidateOnlyPnl.Value = value; }
    }

    public decimal LiquidateOnlyEquity
    {
        get { return _liquidateOnlyEquity; }
        set { _liquidateOnlyEquity.Value = value; }
    }

    public decimal LiquidateOnlyEquityPct
    {
        get { return _liquidateOnlyEquityPct; }
        set { _liquidateOnlyEquityPct.Value = value; }
    }

    public bool LiquidateOnlyEnabled
    {
        get { return _liquidateOnlyEnabled; }
        set { _liquidateOnlyEnabled = value; }
    }

    public decimal UserAutoSellPnl
    {
        get { return _userAutoSellPnl; }
        set { _userAutoSellPnl.Value = value; }
    }

    public decimal UserAutoSellEquity
    {
        get { return _userAutoSellEquity; }
        set { _userAutoSellEquity.Value = value; }
    }


    public decimal UserAutoSellEquityPct
    {
        get { return _userAutoSellEquityPct; }
        set { _userAutoSellEquityPct.Value = value; }
    }

    public bool UserAutoSellEnabled
    {
        get { return _userAutoSellEnabled; }
        set { _userAutoSellEnabled = value; }
    }

    public string CsMasterAccount
    {
        get { return _csMasterAccount.AsString; }
        set { _csMasterAccount.CopyFrom(value, true); }
    }

    public string OptMasterAccount
    {
        get { return _optMasterAccount.AsString; }
        set { _optMasterAccount.CopyFrom(value, true); }
    }

    public decimal TotalCommissions
    {
        get { return _totalCommissions; }
        set { _totalCommissions.Value = value; }
    }

    public decimal TotalLocateCosts
    {
        get { return _totalLocateCosts; }
        set { _totalLocateCosts.Value = value; }
    }
    
    public bool UseUMC
    {
        get { return _useUMC; }
        set { _useUMC = value; }
    }

    public decimal OptionsSpreadValue
    {
        get { return _optionsSpreadValue; }
        set { _optionsSpreadValue.Value = value; }
    }

    public decimal OptionsCashUsed
    {
        get { return _optionsCashUsed; }
        set { _optionsCashUsed.Value = value; }
    }

    /// <summary>
    /// Derived on every read from the two stored values: for example, a spread value of 1500 plus
    /// cash used of 250 gives 1750. It has no backing field, so it is neither serialized nor copied
    /// by CopyTo.
    /// </summary>
    public decimal OptionsCashValue => OptionsSpreadValue + OptionsCashUsed;

    /// <summary>
    /// Restores every field from buffer, starting at offset, in exactly the order VirtualWriteData
    /// emits them; the order here, not the declaration order, defines the layout. Each call returns
    /// how many bytes it consumed, which moves offset on to the next field. The value returned is
    /// the fixed _IOSize, not offset minus the starting position.
    /// </summary>
    public override int VirtualReadData(byte[] buffer, int offset)
    {
        // The header occupies the front of the message, so it must be read first for every later
        // field to land at the right position.
        offset += base.VirtualReadData(buffer, offset);
        // Value-typed members are read into their field through an out parameter, and the returned
        // count moves offset past them.
        offset += IOReady.ReadMember(buffer, offset, out _accountId);
        offset += _accountName.VirtualReadData(buffer, offset);
        offset += _userName.VirtualReadData(buffer, offset);
        offset += _status.VirtualReadData(buffer, offset);
        offset += _branchName.VirtualReadData(buffer, offset);
        offset += _firmName.VirtualReadData(buffer, offset);
        offset += _equityPct.VirtualReadData(buffer, offset);
        offset += _equity.VirtualReadData(buffer, offset);
        offset += _sodEquity.VirtualReadData(buffer, offset);
        offset += _exposure.VirtualReadData(buffer, offset);
        offset += _realized.VirtualReadData(buffer, offset);
        offset += _unrealized.VirtualReadData(buffer, offset);
        offset += _totalPNL.VirtualReadData(buffer, offset);
        offset += _dayRealized.VirtualReadData(buffer, offset);
        offset += _dayUnrealized.VirtualReadData(buffer, offset);
        offset += _dayTotalPNL.VirtualReadData(buffer, offset);
        offset += _openShares.VirtualReadData(buffer, offset);
        // These two int fields sit together on the wire, between OpenShares and TradedShares,
        // which is not where they are declared.
        offset += IOReady.ReadMember(buffer, offset, out _executedOrders);
        offset += IOReady.ReadMember(buffer, offset, out _optionLevel);
        offset += _tradedShares.VirtualReadData(buffer, offset);
        offset += _tradedValue.VirtualReadData(buffer, offset);
        offset += _routeCs.VirtualReadData(buffer, offset);
        offset += _routeOpt.VirtualReadData(buffer, offset);
        offset += _bpMargin.VirtualReadData(buffer, offset);
        offset += _bpMarginOpen.VirtualReadData(buffer, offset);
        offset += _bpOverNight.VirtualReadData(buffer, offset);
        offset += IOReady.ReadMember(buffer, offset, out _bpMultiplier);
        offset += _firstName.VirtualReadData(buffer, offset);
        offset += _lastName.VirtualReadData(buffer, offset);
        offset += _autoSellPnl.VirtualReadData(buffer, offset);
        offset += _autoSellEquity.VirtualReadData(buffer, offset);
        offset += _autoSellEquityPct.VirtualReadData(buffer, offset);
        // Each flag follows the three decimal values of its group (AutoSell, LiquidateOnly,
        // UserAutoSell), the same grouping the writer uses.
        offset += IOReady.ReadMember(buffer, offset, out _autoSellEnabled);
        offset += _liquidateOnlyPnl.VirtualReadData(buffer, offset);
        offset += _liquidateOnlyEquity.VirtualReadData(buffer, offset);
        offset += _liquidateOnlyEquityPct.VirtualReadData(buffer, offset);
        offset += IOReady.ReadMember(buffer, offset, out _liquidateOnlyEnabled);
        offset += _userAutoSellPnl.VirtualReadData(buffer, offset);
        offset += _userAutoSellEquity.VirtualReadData(buffer, offset);
        offset += _userAutoSellEquityPct.VirtualReadData(buffer, offset);
        offset += IOReady.ReadMember(buffer, offset, out _userAutoSellEnabled);
        offset += _csMasterAccount.VirtualReadData(buffer, offset);
        offset += _optMasterAccount.VirtualReadData(buffer, offset);
        offset += _totalCommissions.VirtualReadData(buffer, offset);
        offset += _totalLocateCosts.VirtualReadData(buffer, offset);
        offset += IOReady.ReadMember(buffer, offset, out _useUMC);
        offset += _optionsSpreadValue.VirtualReadData(buffer, offset);
        offset += _optionsCashUsed.VirtualReadData(buffer, offset);        
        // Returns _IOSize whatever offset has reached, so a caller sees the fixed size from
        // IOReady.SizeOf rather than the count walked here.
        return _IOSize;
    }

    /// <summary>
    /// Mirrors VirtualReadData: writes the header and then each field in the identical sequence,
    /// with each call returning the bytes it wrote. Inserting, removing or reordering a field here
    /// without the same change in VirtualReadData shifts every later field for the reader.
    /// </summary>
    public override int VirtualWriteData(byte[] buffer, int offset)
    {
        // The header goes first, as VirtualReadData expects.
        offset += base.VirtualWriteData(buffer, offset);
        // AccountId is the first body field on both the read and write sides.
        offset += IOReady.WriteMember(buffer, offset, _accountId);
        offset += _accountName.VirtualWriteData(buffer, offset);
        offset += _userName.VirtualWriteData(buffer, offset);
        offset += _status.VirtualWriteData(buffer, offset);
        offset += _branchName.VirtualWriteData(buffer, offset);
        offset += _firmName.VirtualWriteData(buffer, offset);
        offset += _equityPct.VirtualWriteData(buffer, offset);
        offset += _equity.VirtualWriteData(buffer, offset);
        offset += _sodEquity.VirtualWriteData(buffer, offset);
        offset += _exposure.VirtualWriteData(buffer, offset);
        offset += _realized.VirtualWriteData(buffer, offset);
        offset += _unrealized.VirtualWriteData(buffer, offset);
        offset += _totalPNL.VirtualWriteData(buffer, offset);
        offset += _dayRealized.VirtualWriteData(buffer, offset);
        offset += _dayUnrealized.VirtualWriteData(buffer, offset);
        offset += _dayTotalPNL.VirtualWriteData(buffer, offset);
        offset += _openShares.VirtualWriteData(buffer, offset);
        offset += IOReady.WriteMember(buffer, offset, _executedOrders);
        offset += IOReady.WriteMember(buffer, offset, _optionLevel);
        offset += _tradedShares.VirtualWriteData(buffer, offset);
        offset += _tradedValue.VirtualWriteData(buffer, offset);
        offset += _routeCs.VirtualWriteData(buffer, offset);
        offset += _routeOpt.VirtualWriteData(buffer, offset);
        offset += _bpMargin.VirtualWriteData(buffer, offset);
        offset += _bpMarginOpen.VirtualWriteData(buffer, offset);
        offset += _bpOverNight.VirtualWriteData(buffer, offset);
        offset += IOReady.WriteMember(buffer, offset, _bpMultiplier);
        offset += _firstName.VirtualWriteData(buffer, offset);
        offset += _lastName.VirtualWriteData(buffer, offset);
        offset += _autoSellPnl.VirtualWriteData(buffer, offset);
        offset += _autoSellEquity.VirtualWriteData(buffer, offset);
        offset += _autoSellEquityPct.VirtualWriteData(buffer, offset);
        offset += IOReady.WriteMember(buffer, offset, _autoSellEnabled);
        offset += _liquidateOnlyPnl.VirtualWriteData(buffer, offset);
        offset += _liquidateOnlyEquity.VirtualWriteData(buffer, offset);
        offset += _liquidateOnlyEquityPct.VirtualWriteData(buffer, offset);
        offset += IOReady.WriteMember(buffer, offset, _liquidateOnlyEnabled);
        offset += _userAutoSellPnl.VirtualWriteData(buffer, offset);
        offset += _userAutoSellEquity.VirtualWriteData(buffer, offset);
        offset += _userAutoSellEquityPct.VirtualWriteData(buffer, offset);
        offset += IOReady.WriteMember(buffer, offset, _userAutoSellEnabled);
        offset += _csMasterAccount.VirtualWriteData(buffer, offset);
        offset += _optMasterAccount.VirtualWriteData(buffer, offset);
        offset += _totalCommissions.VirtualWriteData(buffer, offset);
        offset += _totalLocateCosts.VirtualWriteData(buffer, offset);
        // UseUMC comes after the cost totals and before the two options values, which are the last
        // fields written and read.
        offset += IOReady.WriteMember(buffer, offset, _useUMC);
        offset += _optionsSpreadValue.VirtualWriteData(buffer, offset);
        offset += _optionsCashUsed.VirtualWriteData(buffer, offset);

        // Returns the same fixed size as VirtualReadData, whatever offset has reached.
        return _IOSize;
    }
}
