/*
 * Holds one order, or one leg of a multi-leg order, for display and keeps its figures in step with
 * the server. The order constructors take every figure through TakeOrder. The leg constructor then
 * overwrites the quantities, prices and option details with the leg's own, and the copy
 * constructor copies another leg field by field. Each update runs inside a BeginUpdate/EndUpdate
 * bracket whose counter lets brackets nest. Listeners hear one change, with an empty property
 * name, only when the outermost bracket closes.
 */
using System;
using System.ComponentModel;
using BaseUtils.Markets;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.DataClient.Interfaces;

namespace RalvoLio.DataClient.Subscriptions;

/// <summary>
/// One order of an account, or one leg of a multi-leg order, as the portfolio shows it: the
/// order's figures from the server (UpdateFromOrder) and the symbol's prices. Changes are made
/// between BeginUpdate and EndUpdate; the outermost EndUpdate tells the listeners.
/// </summary>
public class PortfolioOrderLeg : IPortfolioOrderLeg
{
    /// <summary>
    /// Counts the BeginUpdate calls that have no EndUpdate yet; PropertyChanged fires only when it
    /// falls back to 0.
    /// </summary>
    private int _updateDepth;

    public PortfolioOrderLeg()
    {
    }

    public PortfolioOrderLeg(IBaseOrder order)
    {
        // ArrivalTime is the local time the object was built, not a time taken from the order.
        ArrivalTime = DateTime.Now;
        // An order with no start time (a default DateTime) takes the current local time instead.
        Created = order.StartTime == default ? DateTime.Now : order.StartTime;
        // Not the overridable UpdateFromOrder: a derived order's own fields are not set up yet.
        TakeOrder(order);
    }

    /// <summary>One leg of a multi-leg order: the order's figures, then the leg's own.</summary>
    public PortfolioOrderLeg(IBaseOrder order, RalvoLio.Models.Accounts.LegDetails leg)
        : this(order)
    {
        try
        {
            // Inside a constructor nobody can have subscribed yet, so the notification at
            // EndUpdate reaches no one; the bracket only keeps the depth balanced.
            BeginUpdate();
            LegIndex = leg.Index;
            Symbol = leg.Symbol;
            TradedSymbol = leg.Symbol;
            OrderSide = leg.Side;
            OpenClose = leg.OpenClose;
            Shares = leg.Qty;
            PriceAvg = leg.AvgPx;
            LeavesQuantity = leg.LvsQty;
            Cancelled = leg.CxlQty;
            // Executed is derived, not sent: a leg of 100 with 30 leaving and 20 cancelled has 50
            // executed.
            Executed = leg.Qty - leg.LvsQty - leg.CxlQty;
            LastPrice = leg.LastPx;
            LastQuantity = leg.LastQty;
            // A null symbol is parsed as an empty string. When the symbol is not a valid option,
            // the security type and option details stay as the order set them.
            var option = new OptionProperties(leg.Symbol ?? string.Empty);
            if (option.IsValid)
            {
                // SecurityType becomes Option only for a parsed option symbol, and the strike,
                // expiry and root all come from the symbol text.
                SecurityType = SecurityType.Option;
                PutCall = option.CallPut;
                PriceStrike = option.Strike;
                OptionExpirationDate = option.Expiry;
                RootSymbol = option.Root;
            }
        }
        finally
        {
            EndUpdate();
        }
    }

    /// <summary>
    /// Copies the figures of another leg without a bracket and without its listeners: the new
    /// object starts with no PropertyChanged subscribers.
    /// </summary>
    public PortfolioOrderLeg(IPortfolioOrderLeg order)
    {
        ArrivalTime = order.ArrivalTime;
        Account = order.Account;
        Symbol = order.Symbol;
        UserOrderId = order.UserOrderId;
        ClientOrderId = order.ClientOrderId;
        Route = order.Route;
        Shares = order.Shares;
        LeavesQuantity = order.LeavesQuantity;
        Executed = order.Executed;
        LimitPrice = order.LimitPrice;
        StopPrice = order.StopPrice;
        TrailStopPrice = order.TrailStopPrice;
        PriceAvg = order.PriceAvg;
        PutCall = order.PutCall;
        SecurityType = order.SecurityType;
        OrderSide = order.OrderSide;
        OrderStatus = order.OrderStatus;
        TimeInForce = order.TimeInForce;
        OrderType = order.OrderType;
        OptionExpirationDate = order.OptionExpirationDate;
        PriceStrike = order.PriceStrike;
        OpenClose = order.OpenClose;
        RootSymbol = order.RootSymbol;
        TradedSymbol = order.TradedSymbol;
        RootSymbolPrice = order.RootSymbolPrice;
        Cancelled = order.Cancelled;
        MaxDisplayQuantity = order.MaxDisplayQuantity;
        AccountType = order.AccountType;
        ExecutionInstructions = order.ExecutionInstructions;
        IsRangeOrder = order.IsRangeOrder;
        Description = order.Description;
        MlegId = order.MlegId;
        LegIndex = order.LegIndex;
        PegDifference = order.PegDifference;
        PegOffsetType = order.PegOffsetType;
        CancelOrderId = order.CancelOrderId;
        Created = order.Created;
        DBOrderId = order.DBOrderId;
        LastPrice = order.LastPrice;
        LastQuantity = order.LastQuantity;
        Close = order.Close;
        Open = order.Open;
        High = order.High;
        Low = order.Low;
        Bid = order.Bid;
        Ask = order.Ask;
        OptionAttribute = order.OptionAttribute;
        OrdPegDiff = order.OrdPegDiff;
        OrigTrader = order.OrigTrader;
        ReferencePrice = order.ReferencePrice;
        RiskOrderId = order.RiskOrderId;
        Text = order.Text;
        Updated = order.Updated;
        Delta = order.Delta;
        Gamma = order.Gamma;
        Theta = order.Theta;
        Vega = order.Vega;
        Rho = order.Rho;
    }

    /// <summary>
    /// Raised only from EndUpdate, with an empty name, the usual way to say that all properties
    /// changed.
    /// </summary>
    public event PropertyChangedEventHandler? PropertyChanged;

    #region Order keys and figures

    public DateTime ArrivalTime { get; set; }
    public string Account { get; set; }
    public string Symbol { get; set; }
    public string UserOrderId { get; set; }
    public string ClientOrderId { get; set; }
    public string Route { get; set; }
    public decimal Shares { get; set; }
    /// <summary>
    /// After TakeOrder or the leg constructor, Executed, LeavesQuantity and Cancelled add up to
    /// Shares by construction.
    /// </summary>
    public decimal LeavesQuantity { get; set; }
    public decimal Executed { get; set; }
    public decimal LimitPrice { get; set; }
    public decimal StopPrice { get; set; }
    public decimal? TrailStopPrice { get; set; }
    public decimal PriceAvg { get; set; }
    public FixPutCall PutCall { get; set; }
    public SecurityType SecurityType { get; set; }
    public FixSide OrderSide { get; set; }
    public FixOrderStatus OrderStatus { get; set; }
    public FixTimeInForce TimeInForce { get; set; }
    public FixOrderType OrderType { get; set; }

    public DateTime? OptionExpirationDate { get; set; }
    public decimal? PriceStrike { get; set; }
    public FixOpenClose OpenClose { get; set; }
    public string RootSymbol { get; set; }
    public string TradedSymbol { get; set; }
    public decimal? RootSymbolPrice { get; set; }

    public decimal Cancelled { get; set; }
    public decimal MaxDisplayQuantity { get; set; }
    public FixAccountType AccountType { get; set; }
    public FixExecInst ExecutionInstructions { get; set; }
    public bool IsRangeOrder { get; set; }
    public string Description { get; set; }
    public long MlegId { get; set; }
    public int LegIndex { get; set; }
    public decimal PegDifference { get; set; }
    public FixPegOffsetType PegOffsetType { get; set; }

    public string CancelOrderId { get; set; }
    public DateTime Created { get; set; }
    public int DBOrderId { get; set; }

    public decimal? LastPrice { get; set; }
    public decimal LastQuantity { get; set; }
    public decimal Close { get; set; }
    public decimal Open { get; set; }
    public decimal High { get; set; }
    public decimal Low { get; set; }
    public decimal Bid { get; set; }
    public decimal Ask { get; set; }
    public char OptionAttribute { get; set; }
    public decimal OrdPegDiff { get; set; }
    public string OrigTrader { get; set; }
    public decimal ReferencePrice { get; set; }
    public long RiskOrderId { get; set; }
    public string Text { get; set; }
    public DateTime Updated { get; set; }

    public decimal? Delta { get; set; }
    public decimal? Gamma { get; set; }
    public decimal? Theta { get; set; }
    public decimal? Vega { get; set; }
    public decimal? Rho { get; set; }

    /// <summary>Still working at the market: not filled, cancelled, rejected, expired or done.</summary>
    public bool IsOpen => OrderStatus is not (FixOrderStatus.Filled or FixOrderStatus.Canceled or FixOrderStatus.Rejected or FixOrderStatus.Expired or FixOrderStatus.DoneForDay);

    /// <summary>
    /// A signed quantity: sells and short sells count negative and every other side positive, so a
    /// sell of 100 shares gives -100.
    /// </summary>
    public decimal Qty => OrderSide is FixSide.Sell or FixSide.SellShort ? -Shares : Shares;
    /// <summary>
    /// A plain average with no check for a missing quote: bid 10 and ask 10.20 give 10.10, and an
    /// empty quote gives 0.
    /// </summary>
    public decimal Mid => (Bid + Ask) / 2;
    public decimal? Last => LastPrice;

    #endregion

    /// <summary>Takes the order's figures from the server's order message.</summary>
    public virtual void UpdateFromOrder(IBaseOrder order) => TakeOrder(order);

    /// <summary>
    /// Copies the order inside its own bracket, so listeners hear one change for all fields. When a
    /// caller has already called BeginUpdate, the notice waits for that caller's EndUpdate.
    /// </summary>
    private void TakeOrder(IBaseOrder order)
    {
        try
        {
            BeginUpdate();
            Account = order.Account;
            AccountType = order.AccountType;
            Symbol = order.Symbol;
            TradedSymbol = order.TradedSymbol;
            RootSymbol = order.RootSymbol;
            UserOrderId = order.UserOrdId;
            ClientOrderId = order.CliOrdId;
            Route = order.Route;
            Shares = order.Quantity;
            LeavesQuantity = order.LvsQty;
            Cancelled = order.Cancelled;
            // The same derivation as for a leg: quantity minus leaves minus cancelled.
            Executed = order.Quantity - order.LvsQty - order.Cancelled;
            LimitPrice = order.EffectiveLimitPrice();
            StopPrice = order.PriceStop;
            PriceAvg = order.PriceAvg;
            PutCall = order.PutCall;
            SecurityType = order.SecurityType;
            OrderSide = order.Side;
            OrderStatus = order.Status;
            TimeInForce = order.Tif;
            OrderType = order.Type;
            // Zero or default values from the server become null, so an order with no strike,
            // expiry or root price carries none rather than 0.
            OptionExpirationDate = order.DTOptExpire == default ? null : order.DTOptExpire;
            PriceStrike = order.PriceStrike == 0 ? null : order.PriceStrike;
            OpenClose = order.OpenClose;
            RootSymbolPrice = order.PriceRootSym == 0 ? null : order.PriceRootSym;
            MaxDisplayQuantity = order.MaxDisplayQty;
            ExecutionInstructions = order.ExecInstr;
            MlegId = order.MlegID;
            LegIndex = order.LegIndex;
            PegDifference = order.PegDifference;
            PegOffsetType = order.PegOffsetType;
            LastPrice = order.LastPrice;
            LastQuantity = order.LastQty;
            Text = order.Text;
            Updated = order.LastUpdated;
            // Runs last, after Symbol and the other fields are set, so an override sees this
            // update's values.
            SetDisplaySymbol();
        }
        finally
        {
            EndUpdate();
        }
    }

    /// <summary>Sets what the order shows as its symbol; the plain order shows its symbol as is.</summary>
    public virtual void SetDisplaySymbol()
    {
        // Only fills an empty Description: once it is set, a later update with another symbol
        // leaves it as it was.
        Description ??= Symbol;
    }

    protected void NotifyPropertyChanged(string propertyName) =>
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    #region Notifications support

    /// <summary>
    /// Brackets nest. Begin, Begin, End leaves depth 1 and raises no event; the second End brings
    /// the depth to 0 and raises it.
    /// </summary>
    public void BeginUpdate() => _updateDepth++;

    public void EndUpdate()
    {
        // An EndUpdate with no open bracket does nothing, so the depth never goes below 0.
        if (_updateDepth > 0 && --_updateDepth == 0)
        {
            NotifyPropertyChanged(string.Empty);
        }
    }

    #endregion
}
