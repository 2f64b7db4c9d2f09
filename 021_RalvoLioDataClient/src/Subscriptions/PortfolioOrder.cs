/*
 * Represents a portfolio order that, when multi-leg, owns its legs: leg updates are indexed by leg
 * index, kept in Legs, and folded through an aggregator into the parent's Greeks. UpdateFromOrder
 * refreshes the parent from a broker order and pushes its status down to every leg. AddOrUpdateLeg
 * adds or refreshes one leg and recomputes the Greeks. Leg work runs under one lock.
 * SetDisplaySymbol turns option symbols into readable text and, for multi-leg orders, later swaps
 * Symbol for the definition's display name.
 */
using System.ComponentModel;
using System.Diagnostics;
using BaseUtils;
using BaseUtils.Extensions;
using BaseUtils.Markets;
using BaseUtils.MultiLeg;
using BaseUtils.Options;
using RalvoLio.DataClient.Orders;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.Types;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.DataClient.Interfaces;

namespace RalvoLio.DataClient.Subscriptions;

using Logging = BaseUtils.Logging;

[DebuggerDisplay("PortfolioOrder: {Symbol} {Shares} Side: {OrderSide} Type: {OrderType}")]
public class PortfolioOrder : PortfolioOrderLeg, IPortfolioOrder
{
    public List<IPortfolioOrderLeg> Legs { get; set; }

    /// <summary>
    /// Index of legs by leg index, kept in step with Legs and guarded, like it, by _legsLock.
    /// </summary>
    private readonly Dictionary<long, PortfolioOrderLeg> _legs = new Dictionary<long, PortfolioOrderLeg>();
    private readonly PortfolioOrderLegsAggregator? _portfolioOrderLegsAggregator;

    private readonly object _legsLock = new object();

    public PortfolioOrder(IBaseOrder order) : base(order)
    {
        Legs = new List<IPortfolioOrderLeg>();
        _legs = new Dictionary<long, PortfolioOrderLeg>();

        // A multi-leg order clears its per-option fields, and only such an order gets an
        // aggregator.
        if (MlegId != 0)
        {
            PutCall = (FixPutCall)(-1);
            OptionExpirationDate = null;
            PriceStrike = null;
            _portfolioOrderLegsAggregator = new PortfolioOrderLegsAggregator(false);
        }
    }

    /// <summary>
    /// The copied order's figures are taken as they are; a multi-leg one gets its aggregator too.
    /// </summary>
    public PortfolioOrder(IPortfolioOrder order) : base(order)
    {
        Legs = new List<IPortfolioOrderLeg>();
        if (MlegId != 0)
        {
            _portfolioOrderLegsAggregator = new PortfolioOrderLegsAggregator(false);
        }
    }

    public override void UpdateFromOrder(IBaseOrder order)
    {
        BeginUpdate();
        try
        {
            base.UpdateFromOrder(order);

            // A multi-leg order with LegIndex -1 takes its Greeks from its legs and only PriceAvg
            // from the update; any other order copies its state fields directly.
            if (MlegId != 0 && LegIndex == -1)
            {
                lock (_legsLock)
                {
                    UpdateFromLegs();
                }
                PriceAvg = order.PriceAvg;
            }
            else
            {
                BeginUpdate();
                Cancelled = order.Cancelled;
                ClientOrderId = order.CliOrdId;
                LeavesQuantity = order.LvsQty;
                OrderStatus = order.Status;
                PriceAvg = order.PriceAvg;
                Updated = order.LastUpdated;
                LastPrice = order.LastPrice;
                LastQuantity = order.LastQty;
                Updated = order.LastUpdated;
                Text = order.Text;
                MlegId = order.MlegID;
                LimitPrice = order.EffectiveLimitPrice();
                StopPrice = order.PriceStop;
                OrderType = order.Type;
            }

            // Copies the parent's just-updated status onto every leg, so the legs follow it.
            if (Legs.Count > 0)
            {
                lock (_legsLock)
                {
                    for (var j = 0; j < Legs.Count; j++)
                    {
                        Legs[j].OrderStatus = OrderStatus;
                    }
                }
            }
        }
        finally
        {
            EndUpdate();
            // An empty property name tells listeners that every property may have changed.
            NotifyPropertyChanged(string.Empty);
        }
    }

    public override void SetDisplaySymbol()
    {
        base.SetDisplaySymbol();

        switch (SecurityType)
        {
            case SecurityType.Option:
                // Keeps the raw symbol in TradedSymbol, because Symbol is overwritten with display
                // text below.
                if (string.IsNullOrEmpty(TradedSymbol))
                {
                    TradedSymbol = Symbol;
                }

                if (OptionsUtils.ParseOsiOptionSymbol(TradedSymbol, out var root, out var callPut,
                        out var expiration, out var strike))
                {
                    // The root is passed as both root and underlying; Symbol becomes the root,
                    // side character, expiry date and strike.
                    var displayFormat = new OptionProperties(root, root, expiration, callPut, strike);
                    Symbol = displayFormat.Display;
                }

                break;
            case SecurityType.MultiLeg:
                var provider = this.Service<MultiLegDefinitionProvider>();
                // Not awaited: Symbol changes later to the definition's DisplayName, or is
                // reassigned unchanged when no definition comes back; a fault in that step is
                // logged.
                _ = Task.Run(() => { provider.Resolve(MlegId).ContinueWith<string?>(t =>
                            {
                                var result = t.Result?.DisplayName ?? Symbol;
                                return Symbol = result;
                            }, TaskContinuationOptions.OnlyOnRanToCompletion)
                        .ContinueWith(t => Logging.LogException(t.Exception), TaskContinuationOptions.OnlyOnFaulted);
                });

                break;
        }
    }

    protected internal void AddOrUpdateLeg(IBaseOrder order)
    {
        // Only updates whose leg index differs from this order's own are handled as legs.
        if (order.LegIndex != LegIndex)
        {
            lock (_legsLock)
            {
                // Legs the order service put straight into Legs (an order loaded at logon) join the
                // index first, so their updates reach them instead of adding them again.
                foreach (var known in Legs.OfType<PortfolioOrderLeg>()) _legs.TryAdd(known.LegIndex, known);
                if (_legs.ContainsKey(order.LegIndex))
                {
                    _legs[order.LegIndex].UpdateFromOrder(order);
                }
                else
                {
                    // A new leg starts with the parent's status, as UpdateFromOrder gives existing
                    // legs.
                    var leg = new PortfolioOrderLeg(order)
                    {
                        OrderStatus = OrderStatus
                    };

                    Legs.Add(leg);
                    _legs.Add(leg.LegIndex, leg);
                }

                // Any leg change, new or updated, recomputes the parent's Greeks while the lock is
                // still held.
                UpdateFromLegs();
            }
        }
    }

    /// <summary>
    /// Copies the five Greeks from the aggregate inside one update block; callers in this class
    /// hold _legsLock.
    /// </summary>
    protected internal void UpdateFromLegs()
    {
        var leg = GetAggregatedLeg(Legs);
        try
        {
            BeginUpdate();
            Delta = leg.Delta;
            Gamma = leg.Gamma;
            Theta = leg.Theta;
            Vega = leg.Vega;
            Rho = leg.Rho;
        }
        finally
        {
            EndUpdate();
            NotifyPropertyChanged(string.Empty);
        }
    }

    public IPortfolioOrderLeg GetAggregatedLeg(List<IPortfolioOrderLeg> legs)
    {
        // Feeds each leg's Ask, Bid and Quantity to the aggregator and reads the Greeks from its
        // aggregate; only orders built with a nonzero MlegId have one.
        foreach (var leg in legs)
        {
            _portfolioOrderLegsAggregator!.AggregateField(AggregateFieldEnum.Ask, leg);
            _portfolioOrderLegsAggregator.AggregateField(AggregateFieldEnum.Bid, leg);
            _portfolioOrderLegsAggregator.AggregateField(AggregateFieldEnum.Quantity, leg);
        }

        return _portfolioOrderLegsAggregator!.GetAggregate();
    }
}
