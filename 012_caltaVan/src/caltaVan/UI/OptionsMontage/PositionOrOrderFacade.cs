/*
 * Gives portfolio positions, orders and single position legs one common shape: symbols, root,
 * multi-leg id, quantity and a leg list. Legs from positions and multi-leg orders are ordered by
 * LegIndex and wrapped in LegFacade. For order legs, LegFacade turns sell quantities negative and
 * fills missing put/call, strike and expiration by parsing the traded symbol as an OSI option
 * symbol. StrategyLegsComparer orders legs for a given strategy. The extension methods build
 * facades and read the first option leg's symbol, parsed elements or expiration.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BaseUtils.Extensions;
using BaseUtils.Markets;
using caltaVan.Option;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.FixAPI.Enums;

namespace caltaVan.UI.OptionsMontage {
    [DebuggerDisplay("{Symbol}/{Root}-{SecurityType}, mLeg: {MlegID}, Qty: {Qty}, Legs: {Legs.Count}")]
    public class PositionOrOrderFacade {
        public PositionOrOrderFacade(IPortfolioPosition position) {
            if (position is null) {
                throw new ArgumentNullException(nameof(position));
            }

            Symbol = position.Symbol;
            TradedSymbol = position.TradedSym;
            // An empty or null RootSymbol falls back to the traded symbol.
            Root = (string.IsNullOrEmpty(position.RootSymbol) ? position.TradedSym : position.RootSymbol);
            MlegID = position.MlegID;
            SecurityType = position.SecurityType;
            Qty = position.Qty;
            Legs = position.Legs.OrderBy(leg => leg.LegIndex).Select(leg => new LegFacade(leg)).ToList();
        }
        public PositionOrOrderFacade(IPortfolioOrder order) {
            if (order is null) {
                throw new ArgumentNullException(nameof(order));
            }

            Symbol = order.Symbol;
            TradedSymbol = order.TradedSymbol;
            Root = order.RootSymbol;
            MlegID = order.MlegId;
            SecurityType = order.SecurityType;
            Qty = order.Qty;
            // Only multi-leg orders carry legs; any other order gets an empty list, so leg-based
            // lookups fall back to the order's own symbol.
            Legs = SecurityType == SecurityType.MLeg
                ? order.Legs.OrderBy(leg => leg.LegIndex).Select(leg => new LegFacade(leg)).ToList()
                : Array.Empty<LegFacade>();

        }

        /// <summary>
        /// A facade built from one leg has no sub-legs, and MlegID keeps its default of 0.
        /// </summary>
        public PositionOrOrderFacade(IPortfolioPositionLeg leg) {
            Root = leg.RootSymbol;
            Qty = leg.Qty;
            SecurityType = leg.SecurityType;
            Symbol = leg.Symbol;
            TradedSymbol = leg.TradedSym;
            Legs = Array.Empty<LegFacade>();
        }
        public SecurityType SecurityType { get; private set; }
        public string Root { get; private set; }
        public string Symbol { get; private set; }
        public string TradedSymbol { get; private set; }
        public long MlegID { get; private set; }
        public decimal Qty { get; private set; }
        public IReadOnlyList<LegFacade> Legs { get; private set; }
    }

    [DebuggerDisplay("LegFacade: {TradedSym} {SecurityType} Qty: {Qty} Strike: {PriceStrike.GetValueOrDefault()}")]
    public class LegFacade {
        public LegFacade(IPortfolioPositionLeg leg) {
            if (leg is null) {
                throw new ArgumentNullException(nameof(leg));
            }

            // Stock legs take the plain Symbol, while option legs take the traded option symbol.
            TradedSym = leg.SecurityType.IsStock() ? leg.Symbol : leg.TradedSym;
            SecurityType = leg.SecurityType;
            Qty = leg.Qty;
            PutCall = leg.PutCall;
            PriceStrike = leg.PriceStrike;
            Expiration = leg.OptionExpirationDate;
        }
        public LegFacade(IPortfolioOrderLeg leg) {
            if (leg is null) {
                throw new ArgumentNullException(nameof(leg));
            }

            // The parsed OSI elements are nullable; when parsing yields null, the values below
            // fall back to the leg's own fields or to None/null.
            var osiElements = leg.TradedSymbol.AsOSIOptionElements();
            // Order leg quantities are turned into signed values: a sell of 3 becomes -3, and any
            // other side stays positive.
            int multiplier = leg.OrderSide == FixSide.Sell ? -1 : 1;
            TradedSym = leg.SecurityType.IsStock() ? leg.Symbol : leg.TradedSymbol;
            // Multi-leg security types are recorded as Option at the leg level.
            SecurityType = leg.SecurityType.IsMLEG() ? SecurityType.Option : leg.SecurityType;
            Qty = leg.Qty * multiplier;
            PutCall = leg.PutCall == FixPutCall.None ? osiElements?.putCall ?? FixPutCall.None : leg.PutCall;
            PriceStrike = leg.PriceStrike == null && osiElements != null ? osiElements.Value.strikePrice : leg.PriceStrike;
            // Expiration comes only from the parsed symbol, so a leg whose traded symbol does not
            // parse has no expiration.
            Expiration = osiElements?.expiration;
        }
        public string TradedSym { get; private set; }
        public decimal? PriceStrike { get; }
        public decimal Qty { get; private set; }
        public FixPutCall PutCall { get; }
        public SecurityType SecurityType { get; }
        public DateTime? Expiration { get; }
    }

    public class StrategyLegsComparer : IComparer<LegFacade> {
        private readonly Strategy _strategy;
        public StrategyLegsComparer(Strategy strategy) {
            _strategy = strategy;
        }
        public int Compare(LegFacade? x, LegFacade? y) {
            int CompareStrikes() {
                return x.PriceStrike!.Value.CompareTo(y.PriceStrike!.Value);
            }

            if (x == null) throw new ArgumentNullException(nameof(x));
            if (y == null) throw new ArgumentNullException(nameof(y));
            // For stock-and-option strategies, x sorts before y when x is a stock leg and after it
            // otherwise. For the spreads, calls sort by ascending strike and puts by descending
            // strike. Every other strategy sorts by ascending strike, which needs PriceStrike on
            // both legs.
            return _strategy switch {
                Strategy.CoveredCallOrders => x.SecurityType.IsStock()
                    ? -1
                    : 1,
                Strategy.ProtectivePutOrders => x.SecurityType.IsStock()
                    ? -1
                    : 1,
                Strategy.CollarOrders => x.SecurityType.IsStock()
                    ? -1
                    : 1,
                Strategy.BullCallSpread => x.PutCall.IsCall()
                    ? CompareStrikes()
                    : -CompareStrikes(),
                Strategy.BullPutSpread => x.PutCall.IsCall()
                    ? CompareStrikes()
                    : -CompareStrikes(),
                Strategy.BearSpread => x.PutCall.IsCall()
                    ? CompareStrikes()
                    : -CompareStrikes(),
                Strategy.IronButterfly => CompareStrikes(),
                Strategy.Strangle => CompareStrikes(),
                Strategy.PutCallRatio1x2 => CompareStrikes(),
                Strategy.PutCallRatio1x3 => CompareStrikes(),
                Strategy.PutCallRatio2x3 => CompareStrikes(),
                Strategy.PutCallRatio2x4 => CompareStrikes(),
                _ => CompareStrikes()
            };
        }
    }

    public static class PositionOrOrderFacadeExtensions {
        public static PositionOrOrderFacade ToPositionFacade(this IPortfolioPosition position) {
            return new PositionOrOrderFacade(position);
        }

        public static PositionOrOrderFacade ToPositionFacade(this IPortfolioOrder order) {
            return new PositionOrOrderFacade(order);
        }
        public static PositionOrOrderFacade ToPositionFacade(this IPortfolioPositionLeg leg) {
            return new PositionOrOrderFacade(leg);
        }

        /// <summary>
        /// Get first leg of Position/Order as OSIOptionElements
        /// </summary>
        /// <param name="facade"></param>
        /// <returns>
        /// <see cref="System.Nullable"/>  <see cref="ValueTuple<T1,T2>"/>: Root symbol/Put or Call/Expiration date/strike price
        /// </returns>
        public static (string rootSymbol, FixPutCall putCall, DateTime expiration, decimal strikePrice)? ToFirstOptionSymbolElements(this PositionOrOrderFacade facade) {
            if (facade is null) throw new ArgumentNullException(nameof(facade));
            // Parses the symbol from ToFirstOptionSymbol, so a facade with no option legs parses
            // its own traded symbol.
            return facade.ToFirstOptionSymbol().AsOSIOptionElements();
        }

        /// <summary>
        /// Get traded symbol of first option leg of Position/Order
        /// </summary>
        /// <param name="facade"></param>
        /// <returns>
        /// Traded symbol of the first option leg, or the Position/Order traded symbol when there is none
        /// </returns>
        public static string ToFirstOptionSymbol(this PositionOrOrderFacade facade) {
            if (facade is null) throw new ArgumentNullException(nameof(facade));

            // Only Option and OPASS legs count as option legs; with none, the facade's own
            // TradedSymbol is returned.
            return facade.Legs.FirstOrDefault(leg => leg.SecurityType is SecurityType.Option or SecurityType.OPASS)?.TradedSym ?? facade.TradedSymbol;
        }

        public static DateTime? ToOptionPositionExpiration(this PositionOrOrderFacade facade) {
            if (facade is null) throw new ArgumentNullException(nameof(facade));
            // Unlike ToFirstOptionSymbol, this has no fallback: with no option leg, the result is
            // null.
            return facade.Legs.FirstOrDefault(leg => leg.SecurityType is SecurityType.Option or SecurityType.OPASS)?.Expiration;
        }
    }
}
