/*
 * Holds one position, or one leg of a multi-leg position, for display and works out its P&L.
 * Server figures arrive through UpdateFromPosition, either from the position service's normalized
 * record or from another leg when an aggregate is built. Market prices arrive through
 * UpdateFromL1, which recomputes unrealized and realized P&L, exposure, market value and gain.
 * Every update runs inside a nesting BeginUpdate/EndUpdate bracket, and listeners hear one change
 * with an empty property name when the outermost bracket closes. Two legs count as equal when
 * their UniquePositionId matches.
 */
using System;
using System.ComponentModel;
using BaseUtils.Markets;
using BaseUtils.MultiLeg;
using BaseUtils.Positions;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.PositionService;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.DataClient.Interfaces;

namespace RalvoLio.DataClient.Subscriptions;

/// <summary>
/// One position of an account, or one leg of a multi-leg position (ParentPosition set), as the
/// portfolio shows it: the position's figures from the server and its prices and P&amp;L from the
/// symbol's level 1 data. Changes are made between BeginUpdate and EndUpdate; the outermost
/// EndUpdate tells the listeners that the position changed.
/// </summary>
public class PortfolioPositionLeg : IPortfolioPositionLeg, INotifyPropertyChanged
{
    /// <summary>
    /// Counts the open BeginUpdate calls that have no EndUpdate yet; the event fires when this
    /// returns to 0.
    /// </summary>
    private int _updateDepth;

    public PortfolioPositionLeg()
    {
    }

    public PortfolioPositionLeg(IPositionNormalized position)
    {
        UpdateFromPosition(position);
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>The multi-leg position this leg belongs to; null for a plain position.</summary>
    [Browsable(false)]
    public PortfolioPosition? ParentPosition { get; set; }

    #region Position figures

    public string Account { get; set; }
    public FixAccountType AccountType { get; set; }
    public string DayOvr { get; set; }
    public uint DBAccountId { get; set; }
    public long DBPositionId { get; set; }
    public long DTOptExp { get; set; }
    public string VirtualId { get; set; }
    /// <summary>
    /// VirtualId wins when it has text; otherwise the database id is used as text, so VirtualId
    /// null and DBPositionId 42 give 42.
    /// </summary>
    public string UniquePositionId => !string.IsNullOrEmpty(VirtualId) ? VirtualId : DBPositionId.ToString();

    public DateTime? OptionExpirationDate { get; set; }
    public decimal PriceAvg { get; set; }
    public decimal PriceClose { get; set; }
    public decimal PriceOpen { get; set; }
    public decimal? PriceStrike { get; set; }
    public FixPutCall PutCall { get; set; }
    public decimal Realized { get; set; }
    public SecurityType SecurityType { get; set; }
    public decimal Shares { get; set; }
    public decimal SharesIn { get; set; }
    public decimal SharesOut { get; set; }
    public FixPositionSide Side { get; set; }
    public long Sym { get; set; }
    public string Symbol { get; set; }
    public string TradedSym { get; set; }
    public string RootSymbol { get; set; }
    public DateTime? UpdatedDate { get; set; }
    /// <summary>
    /// Empty when no update date is known, otherwise month/day and 24-hour time.
    /// </summary>
    public string UpdatedDateDisplay => UpdatedDate?.ToString("MM/dd HH:mm:ss") ?? string.Empty;

    public long MlegID { get; set; }
    public int LegIndex { get; set; }
    [Browsable(false)]
    public MlegDefinitionOSI MlegDefinition { get; set; }

    #endregion

    #region Prices and P&L

    public string FullName { get; set; }
    public string SymbolForDisplay { get; set; }
    public decimal Bid { get; set; }
    public decimal Ask { get; set; }
    public decimal? LastPrice { get; set; }
    public DateTime? LastTime { get; set; }
    public string LastTimeDisplay => LastTime?.ToString("HH:mm:ss") ?? string.Empty;
    public double? PrevClose { get; set; }
    public decimal? High { get; set; }
    public decimal? Low { get; set; }

    public decimal PriceIn { get; set; }
    public decimal PriceOut { get; set; }
    public decimal ValueIn { get; set; }
    public decimal ValueOut { get; set; }

    public decimal Unrealized { get; set; }
    public decimal DayUnrealized { get; set; }
    public decimal DayRealized { get; set; }
    public decimal GainLoss { get; set; }
    public decimal GainLossPct { get; set; }
    public decimal Exposure { get; set; }
    public decimal MarketValue { get; set; }
    public double DayChange { get; set; }
    public decimal DayChangePct { get; set; }

    public decimal? Delta { get; set; }
    public decimal? Gamma { get; set; }
    public decimal? Theta { get; set; }
    public decimal? Vega { get; set; }
    public decimal? Rho { get; set; }

    /// <summary>
    /// Shares as it stands, with no sign change by side, unlike the order leg's Qty.
    /// </summary>
    public decimal Qty => Shares;
    public decimal Mid => (Bid + Ask) / 2;
    public decimal? Last => LastPrice;

    #endregion

    /// <summary>
    /// Takes the server's figures only. Prices and P&amp;L from level 1 keep their last values, and
    /// GainLoss is summed again from the new Realized and the current Unrealized.
    /// </summary>
    public void UpdateFromPosition(IPositionNormalized position)
    {
        try
        {
            BeginUpdate();
            Account = position.Account;
            AccountType = position.AccountType;
            DayOvr = position.DayOvr;
            DBAccountId = position.DBAccountId;
            DBPositionId = position.DBPositionId;
            DTOptExp = position.DTOptExp;
            VirtualId = position.VirtualId;
            PriceAvg = position.PriceAvg;
            PriceClose = position.PriceClose;
            PriceOpen = position.PriceOpen;
            PriceStrike = position.PriceStrike;
            PutCall = position.PutCall;
            Realized = position.Realized;
            SecurityType = position.SecurityType;
            Shares = position.Shares;
            SharesIn = position.SharesIn;
            SharesOut = position.SharesOut;
            Side = position.Side;
            Sym = position.Sym;
            Symbol = position.Symbol;
            // The symbol the position service quotes and aggregates the position under.
            TradedSym = position.ActualSymbol();
            RootSymbol = position.RootSymbol;
            UpdatedDate = position.UpdatedDate;
            MlegID = position.MlegID;
            LegIndex = position.LegIndex;
            MlegDefinition = position.MlegDefinition;

            // Parsed from position.TradedSymbol, which can differ from TradedSym; any non-option
            // symbol leaves the expiration null.
            var option = new OptionProperties(position.TradedSymbol ?? string.Empty);
            OptionExpirationDate = option.IsValid ? option.Expiry : null;
            // Set only the first time: a parsed option shows its display form, and anything else
            // shows the traded symbol.
            SymbolForDisplay ??= option.IsValid ? option.Display : TradedSym;
            GainLoss = Realized + Unrealized;
        }
        finally
        {
            EndUpdate();
        }
    }

    /// <summary>
    /// Copies another leg's figures, quote and P&amp;L. DBPositionId, VirtualId, LegIndex and
    /// MlegDefinition are not taken, so this leg keeps its own UniquePositionId.
    /// </summary>
    public void UpdateFromPosition(IPortfolioPositionLeg position)
    {
        try
        {
            BeginUpdate();
            Account = position.Account;
            AccountType = position.AccountType;
            DayOvr = position.DayOvr;
            DBAccountId = position.DBAccountId;
            OptionExpirationDate = position.OptionExpirationDate;
            PriceAvg = position.PriceAvg;
            PriceClose = position.PriceClose;
            PriceOpen = position.PriceOpen;
            PriceStrike = position.PriceStrike;
            PutCall = position.PutCall;
            Realized = position.Realized;
            SecurityType = position.SecurityType;
            Shares = position.Shares;
            SharesIn = position.SharesIn;
            SharesOut = position.SharesOut;
            Side = position.Side;
            Sym = position.Sym;
            Symbol = position.Symbol;
            TradedSym = position.TradedSym;
            RootSymbol = position.RootSymbol;
            UpdatedDate = position.UpdatedDate;
            MlegID = position.MlegID;
            // The symbol's quote, the same for every position an aggregate sums.
            FullName = position.FullName;
            Bid = position.Bid;
            Ask = position.Ask;
            LastPrice = position.LastPrice;
            LastTime = position.LastTime;
            PrevClose = position.PrevClose;
            High = position.High;
            Low = position.Low;
            DayChange = position.DayChange;
            DayChangePct = position.DayChangePct;
            Delta = position.Delta;
            Gamma = position.Gamma;
            Theta = position.Theta;
            Vega = position.Vega;
            Rho = position.Rho;
            // An aggregate starts from its first position's P&L and adds the rest to it.
            Unrealized = position.Unrealized;
            DayUnrealized = position.DayUnrealized;
            DayRealized = position.DayRealized;
            Exposure = position.Exposure;
            MarketValue = position.MarketValue;
            ValueIn = position.ValueIn;
            ValueOut = position.ValueOut;
            GainLoss = Realized + Unrealized;
        }
        finally
        {
            EndUpdate();
        }
    }

    /// <summary>
    /// Takes the symbol's prices and works out the P&amp;L: unrealized against the average price
    /// (for the day against the previous close when held overnight), exposure, market value and
    /// the day's change.
    /// </summary>
    public virtual void UpdateFromL1(ILevel1DataEx data)
    {
        // Null data leaves everything untouched and raises no event.
        if (data == null) return;
        try
        {
            BeginUpdate();
            FullName = data.Description;
            Bid = (decimal)data.Bid;
            Ask = (decimal)data.Ask;
            // A last of 0 means no trade yet, so the previous last price stays.
            if (data.Last != 0) LastPrice = (decimal)data.Last;
            // A default time from the feed keeps the earlier LastTime.
            LastTime = data.LastTime == default ? LastTime : data.LastTime;
            PrevClose = data.PrevClose;
            High = (decimal)data.High;
            Low = (decimal)data.Low;
            DayChange = data.DayChanged;
            DayChangePct = (decimal)data.DayPercentageChanged;
            // Greeks come only from Level1Data for an option; other data leaves the earlier Greeks
            // in place.
            if (data is Level1Data level1 && level1.IsOption)
            {
                Delta = (decimal)level1.Delta;
                Gamma = (decimal)level1.Gamma;
                Theta = (decimal)level1.Theta;
                Vega = (decimal)level1.Vega;
                Rho = (decimal)level1.Rho;
            }

            var overnight = this.IsOvernight();
            var pnl = PnLCalculation.CalculateUnrealizedPnL(data, Shares, PriceAvg, overnight);
            // Data other than Level1Data is taken with a multiplier of 1.
            var multiplier = data is Level1Data l1 ? (decimal)l1.ContractMultiplier : 1m;
            Unrealized = pnl.UnrealizedPnL;
            DayUnrealized = pnl.DayUnrealizedPnL;
            Exposure = pnl.Exposure;
            // Uses the kept LastPrice, or 0 when there is none: 2 contracts at 3.50 with a
            // multiplier of 100 give 700.
            MarketValue = Shares * (LastPrice ?? 0) * multiplier;
            // When the position is held overnight, the day's realized P&L is measured from the
            // previous close: sold out at 12 against a close of 10, with 50 shares out and
            // multiplier 1, gives 100, or -100 on the short side. No previous close gives 0. When
            // not overnight, the whole Realized counts for the day.
            DayRealized = overnight
                ? PrevClose is > 0 ? (PriceOut - (decimal)PrevClose.Value) * SharesOut * multiplier * (Side == FixPositionSide.Short ? -1 : 1) : 0
                : Realized;
            GainLoss = Realized + Unrealized;
            // The gain over the cost of the absolute holding, scaled by 100, or by 1 when
            // SecurityType is Options: a gain of 50, an average of 10 and -20 shares give 25. A
            // zero average or zero shares gives 0 rather than dividing by zero.
            GainLossPct = PriceAvg != 0 && Shares != 0 ? (SecurityType == SecurityType.Options ? 1m : 100m) * GainLoss / (PriceAvg * Math.Abs(Shares)) : 0;
        }
        finally
        {
            EndUpdate();
        }
    }

    /// <summary>
    /// A shallow copy: references such as ParentPosition and MlegDefinition, the update depth and
    /// the PropertyChanged subscribers are all shared with the copy.
    /// </summary>
    public IPortfolioPositionLeg Clone() => (IPortfolioPositionLeg)MemberwiseClone();

    #region Equality: the same position of the same account

    /// <summary>
    /// Matches by UniquePositionId alone, so two objects for the same position compare equal; the
    /// same reference, including two nulls, is always equal.
    /// </summary>
    public bool Equals(IPortfolioPositionLeg? x, IPortfolioPositionLeg? y) =>
        ReferenceEquals(x, y) || (x != null && y != null && x.UniquePositionId == y.UniquePositionId);

    public int GetHashCode(IPortfolioPositionLeg obj) => obj.UniquePositionId?.GetHashCode() ?? 0;

    /// <summary>
    /// Follows UniquePositionId, so changing VirtualId or DBPositionId while the leg sits in a hash
    /// set or dictionary loses it there.
    /// </summary>
    public override int GetHashCode() => UniquePositionId?.GetHashCode() ?? 0;

    #endregion

    #region Notifications support

    public void BeginUpdate() => _updateDepth++;

    public void EndUpdate()
    {
        // Extra EndUpdate calls are ignored, and the depth stays at 0.
        if (_updateDepth > 0 && --_updateDepth == 0)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty));
        }
    }

    #endregion
}
