/*
 * Supports the dialog that cancels or replaces an open portfolio order. Analyze scans the
 * account's open orders to see whether the order is one leg of a range pair or of a conditional
 * group. The OrderReplacementContext it returns is then passed to the price-initialisation,
 * description and request-building methods. Pairing rests on UserOrderId text: an r1 or r2 suffix
 * marks range legs, and the second and third dot-separated parts name a conditional group and each
 * leg's target. BuildReplacementRequests turns the user's quantity and prices into one
 * cancel/replace request, or two for a conditional group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtils;
using BaseUtils.Markets;
using RalvoLio.DataClient.Orders;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.DataClient.Interfaces;

namespace caltaVan.UI.PortfolioWatch.Services
{
    public class OrderReplacementService
    {
        private readonly IPortfolioAccountProvider _portfolioManager;
        private readonly IMarketDataProvider _marketDataProvider;

        public OrderReplacementService(IPortfolioAccountProvider portfolioManager, IMarketDataProvider marketDataProvider)
        {
            _portfolioManager = portfolioManager;
            _marketDataProvider = marketDataProvider;
        }

        /// <summary>
        /// Moves a limit price between the order's stored sign and the positive value the dialog
        /// shows. Only multileg (MlegId &gt; 0) Limit orders whose current LimitPrice is negative
        /// are transformed, and that test uses the order, not the supplied value. Example: such an
        /// order at -1.25 gives 1.25 FromOrder, and an entry of 1.40 goes back ToOrder as -1.40.
        /// All other orders pass through unchanged.
        /// </summary>
        public static decimal TransformLimitPrice(PriceDirection direction, IPortfolioOrder order, decimal suppliedLimitPrice)
        {
            var requiresTransform = RequiresTransform(order);

            return direction switch
            {
                PriceDirection.FromOrder => requiresTransform ? Math.Abs(suppliedLimitPrice) : suppliedLimitPrice,
                PriceDirection.ToOrder => requiresTransform ? -1 * Math.Abs(suppliedLimitPrice) : suppliedLimitPrice,
                _ => throw new ArgumentOutOfRangeException(nameof(direction), direction, null)
            };

            bool RequiresTransform(IPortfolioOrder b) => b.MlegId > 0 && b.OrderType == FixOrderType.Limit && b.LimitPrice < 0m;
        }

        /// <summary>
        /// Returns true only when ClientOrderId splits on '.' into exactly four parts whose third
        /// part is C2, as in a.b.C2.d. A null id gives false.
        /// </summary>
        public static bool IsC2Conditional(IPortfolioOrder order)
        {
            var clientOrderIdParts = order.ClientOrderId?.Split(".");

            return clientOrderIdParts != null && clientOrderIdParts.Length == 4 && clientOrderIdParts[2] == "C2";
        }

        /// <summary>
        /// An order whose OrderType is still the enum default has no type to resend in a replace.
        /// </summary>
        public static bool IsInvalidForReplace(IPortfolioOrder order) => order.OrderType == default(FixOrderType);

        /// <summary>
        /// The order counts as a range only when exactly two orders match. AssociatedOrder is the
        /// first alternate conditional leg, and IsPrimaryConditionalLeg comes from the same scan.
        /// </summary>
        public OrderReplacementContext Analyze(IPortfolioOrder order)
        {
            var rangePair = this.GetRangeOrderPair(order);
            var isRange = rangePair.Count == 2;

            var conditionalPair = this.GetConditionalLegPair(order, out var isPrimaryConditionalLeg);
            var isConditional = conditionalPair.Count > 0;

            return new OrderReplacementContext
            {
                IsRange = isRange,
                RangePair = rangePair,
                IsConditional = isConditional,
                IsPrimaryConditionalLeg = isPrimaryConditionalLeg,
                AlternateConditionalLegs = conditionalPair,
                AssociatedOrder = isConditional ? conditionalPair[0] : null
            };
        }

        public IReadOnlyList<IPortfolioOrder> GetRangeOrderPair(IPortfolioOrder order)
        {
            // Strips an r1 or r2 suffix so that both range legs share one base id. A null id
            // yields no pair.
            string orderId = GetReplaceOrderId(order);
            if (orderId is null)
            {
                return Array.Empty<IPortfolioOrder>();
            }

            // Matches on substring, so the order itself is in the result; Analyze treats the
            // result as a range only when exactly two open orders match.
            return _portfolioManager.OpenOrders().Where(t => t.UserOrderId.Contains(orderId)).ToList();
        }

        /// <summary>
        /// Finds the other legs of a conditional group from UserOrderId parts: part 1 is the group
        /// id and part 2 is the leg's target with one r2 removed. Example: for x.55.1r2 the group
        /// is 55 and the target is 1. An open order x.55.2 has a different target, so it is added,
        /// and because 1 &lt; 2 this order becomes the primary leg. Legs with the same target,
        /// including the order itself, are skipped.
        /// </summary>
        public List<IPortfolioOrder> GetConditionalLegPair(IPortfolioOrder order, out bool primaryConditionalLeg)
        {
            var alternateConditionalLegs = new List<IPortfolioOrder>();
            primaryConditionalLeg = false;

            try
            {
                var openOrders = _portfolioManager.OpenOrders();
                if (string.IsNullOrEmpty(order.UserOrderId))
                {
                    for (int i = 0; i < openOrders.Count; i++)
                    {
                        if (openOrders[i].UserOrderId.Contains(order.UserOrderId ?? string.Empty))
                        {
                            alternateConditionalLegs.Add(openOrders[i]);
                        }
                    }

                    return alternateConditionalLegs;
                }

                var userOrderParts = order.UserOrderId.Split(".");
                // An id with fewer than three parts cannot name both a group and a target, so no
                // legs are returned.
                if (userOrderParts.Length < 3)
                {
                    return alternateConditionalLegs;
                }

                var baseId = userOrderParts[1];
                string currentTarget = userOrderParts[2];
                if (currentTarget.Contains("r2"))
                {
                    currentTarget = userOrderParts[2].Remove(userOrderParts[2].IndexOf("r2", StringComparison.Ordinal), "r2".Length);
                }

                for (int i = 0; i < openOrders.Count; i++)
                {
                    var tempOrder = openOrders[i];
                    // Cheap substring filter on the group id before paying for a split.
                    if (!tempOrder.UserOrderId.Contains(baseId))
                    {
                        continue;
                    }

                    var tempParts = tempOrder.UserOrderId.Split(".");
                    if (tempParts.Length < 3)
                    {
                        continue;
                    }

                    string tempTarget = tempParts[2];
                    if (tempTarget.Contains("r2"))
                    {
                        tempTarget = tempTarget.Remove(tempTarget.IndexOf("r2", StringComparison.Ordinal), "r2".Length);
                    }

                    if (tempTarget != currentTarget)
                    {
                        alternateConditionalLegs.Add(tempOrder);
                        // A target that does not parse as an integer becomes 0. The primary flag
                        // is set if any alternate leg has a higher target.
                        int.TryParse(currentTarget, out int thisOrderTarget);
                        int.TryParse(tempTarget, out int tempOrderTarget);
                        if (thisOrderTarget < tempOrderTarget)
                        {
                            primaryConditionalLeg = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and the legs collected so far are returned, so callers get
                // a partial list instead of an exception.
                Logging.LogException(ex);
            }

            return alternateConditionalLegs;
        }

        /// <summary>
        /// Options are quoted by TradedSymbol when it is set. A multileg spread has no single
        /// quotable symbol, so it gets an empty string.
        /// </summary>
        public string GetOrderSymbol(IPortfolioOrder order) => order.SecurityType switch
        {
            SecurityType.Option => !string.IsNullOrEmpty(order.TradedSymbol) ? order.TradedSymbol : order.Symbol,
            SecurityType.MultilegSpread => string.Empty,
            _ => order.Symbol
        };

        public string GetSymbolForDisplay(IPortfolioOrder order)
        {
            if (order.SecurityType == SecurityType.MultilegSpread)
            {
                return order.Symbol;
            }

            var level1Data = _marketDataProvider.GetLevel1Data(GetOrderSymbol(order), true);
            // Falls back to the order's own Symbol when no level 1 data comes back.
            return level1Data?.SymbolForDisplay ?? order.Symbol;
        }

        public decimal GetDefaultPrice(IPortfolioOrder order)
        {
            if (order.SecurityType == SecurityType.MultilegSpread)
            {
                // This isn't a real option; no market data is available
                return 0;
            }

            var level1Data = _marketDataProvider.GetLevel1Data(GetOrderSymbol(order), true);

            if (level1Data is null)
            {
                return 0;
            }

            // Takes the first non-zero value of Last, Ask and Bid, and otherwise PrevClose. For
            // example, Last 0 and Ask 10.50 gives 10.50.
            return level1Data.Last != 0 ? (decimal)level1Data.Last :
                level1Data.Ask != 0 ? (decimal)level1Data.Ask :
                level1Data.Bid != 0 ? (decimal)level1Data.Bid :
                (decimal)level1Data.PrevClose;
        }

        public string GetSecTypeDesc(SecurityType securityType) => securityType switch
        {
            SecurityType.CommonStock => "share(s)",
            SecurityType.Option => "option(s)",
            SecurityType.MultilegSpread => "option(s)",
            _ => "share(s)"
        };

        /// <summary>
        /// The step is 10 for common stock and any unlisted type, and 1 for options and multileg
        /// spreads.
        /// </summary>
        public int GetSpinIncrement(SecurityType securityType) => securityType switch
        {
            SecurityType.CommonStock => 10,
            SecurityType.Option => 1,
            SecurityType.MultilegSpread => 1,
            _ => 10
        };

        /// <summary>
        /// Calculates the initial limit price for the dialog, accounting for order type and range context.
        /// </summary>
        public decimal GetInitialLimitPrice(IPortfolioOrder order, OrderReplacementContext ctx, decimal suppliedLimitPrice)
        {
            // Limit orders go through TransformLimitPrice so that a negative multileg limit shows
            // as positive. Stop-limit prices pass through as supplied.
            if (order.OrderType == FixOrderType.Limit)
                return TransformLimitPrice(PriceDirection.FromOrder, order, suppliedLimitPrice);

            if (order.OrderType == FixOrderType.StopLimit)
                return suppliedLimitPrice;

            // Range orders: for STOP component, show the limit from the other component
            if (ctx.IsRange)
            {
                // The other range leg is the one with a different UserOrderId. A Stop leg shows
                // that leg's limit, and every other type falls through to 0.
                var rangeLimitOrder = ctx.RangePair.FirstOrDefault(o => o.UserOrderId != order.UserOrderId);
                if (order.OrderType == FixOrderType.Stop) return rangeLimitOrder?.LimitPrice ?? 0;
            }

            return 0;
        }

        /// <summary>
        /// Calculates the initial stop price for the dialog, accounting for order type and range context.
        /// </summary>
        public decimal GetInitialStopPrice(IPortfolioOrder order, OrderReplacementContext ctx, decimal suppliedStopPrice)
        {
            if (order.OrderType == FixOrderType.Stop)
                return suppliedStopPrice;

            if (order.OrderType == FixOrderType.StopLimit)
                return suppliedStopPrice;

            // Range orders: for LMT component, show the fixed stop from the STOP component
            if (order.OrderType == FixOrderType.Limit && ctx.IsRange)
            {
                // The Limit leg of a range shows the other leg's stop price, or 0 when that leg is
                // absent.
                var rangeStopOrder = ctx.RangePair.FirstOrDefault(o => o.UserOrderId != order.UserOrderId);
                return rangeStopOrder?.StopPrice ?? 0;
            }

            return 0;
        }

        /// <summary>
        /// Conditional orders need two linked requests, and everything else, ranges included, needs
        /// one. ToList runs the lazy iterator, so all requests are built here.
        /// </summary>
        public IReadOnlyList<OrderPlacementRequest> BuildReplacementRequests(IPortfolioOrder order, OrderReplacementContext ctx, decimal quantity, decimal limitPrice, decimal stopPrice)
        {
            if (ctx.IsConditional)
            {
                return BuildConditionalRequests(order, ctx, quantity, limitPrice, stopPrice).ToList();
            }

            return [BuildSingleRequest(order, ctx, quantity, limitPrice, stopPrice)];
        }

        private OrderPlacementRequest BuildSingleRequest(IPortfolioOrder order, OrderReplacementContext ctx, decimal quantity, decimal limitPrice, decimal stopPrice)
        {
            // Order types not handled below keep a zero limit and the order's existing stop.
            decimal newLimit = 0;
            decimal newStop = order.StopPrice;

            switch (order.OrderType)
            {
                case FixOrderType.Limit:
                case FixOrderType.LimitOnClose:
                case FixOrderType.LimitOnOpen:
                    newLimit = TransformLimitPrice(PriceDirection.ToOrder, order, limitPrice);
                    break;

                case FixOrderType.Stop:
                    // A plain stop has no user limit, so the limit is filled with the default
                    // market price.
                    newLimit = GetDefaultPrice(order);
                    newStop = stopPrice;
                    break;

                case FixOrderType.StopLimit:
                    newLimit = limitPrice;
                    newStop = stopPrice;
                    break;
            }

            // For range orders the dialog's two prices override the type-based values. The sell
            // side keeps them as entered, and the buy side swaps them: a buy with limitPrice 12
            // and stopPrice 9 sends stop 12 and limit 9.
            if (ctx.IsRange)
            {
                if (order.OrderSide == FixSide.Sell || order.OrderSide == FixSide.SellShort)
                {
                    newLimit = limitPrice;
                    newStop = stopPrice;
                }
                else if (order.OrderSide == FixSide.Buy || order.OrderSide == FixSide.BuyMinus)
                {
                    newStop = limitPrice;
                    newLimit = stopPrice;
                }
            }

            string account = order.Account;
            // Every range leg is resent with type Range, and other orders keep their own type.
            return new CxlReplaceOrderPlacementRequestBuilder(order)
                .WithAccount(account)
                .WithLimit(newLimit)
                .WithQuantity(quantity)
                .WithStop(newStop)
                .WithType(ctx.IsRange ? FixOrderType.Range : order.OrderType)
                .Build();
        }

        /// <summary>
        /// Builds the edited order and the first alternate leg as a linked pair of cancel/replace
        /// requests. As an iterator it runs only when enumerated. The edited order's prices are
        /// chosen as in BuildSingleRequest, except that only plain Limit orders get the sign
        /// transform.
        /// </summary>
        private IEnumerable<OrderPlacementRequest> BuildConditionalRequests(IPortfolioOrder order, OrderReplacementContext ctx, decimal quantity, decimal limitPrice, decimal stopPrice)
        {
            decimal newLimit = 0;
            decimal newStop = order.StopPrice;

            switch (order.OrderType)
            {
                case FixOrderType.Limit:
                    newLimit = TransformLimitPrice(PriceDirection.ToOrder, order, limitPrice);
                    break;

                case FixOrderType.Stop:
                    newLimit = GetDefaultPrice(order);
                    newStop = stopPrice;
                    break;

                case FixOrderType.StopLimit:
                    newLimit = limitPrice;
                    newStop = stopPrice;
                    break;
            }

            if (ctx.IsRange)
            {
                if (order.OrderSide == FixSide.Sell || order.OrderSide == FixSide.SellShort)
                {
                    newLimit = limitPrice;
                    newStop = stopPrice;
                }
                else if (order.OrderSide == FixSide.Buy || order.OrderSide == FixSide.BuyMinus)
                {
                    newStop = limitPrice;
                    newLimit = stopPrice;
                }
            }

            var builder = new CxlReplaceOrderPlacementRequestBuilder(order)
                .WithAccount(order.Account)
                .WithLimit(newLimit)
                .WithStop(newStop)
                .WithQuantity(quantity);

            // The condition text is 2. followed by 0 for the primary leg and 1 otherwise. The
            // associated request gets the opposite index, so the pair always holds 2.0 and 2.1.
            var replacementOrder = builder.WithCondition($"{2}.{(ctx.IsPrimaryConditionalLeg ? 0 : 1)}").Build();

            // IsConditional is true only when Analyze found at least one alternate leg, so index 0
            // exists here.
            var associatedOrder = ctx.AlternateConditionalLegs[0];
            decimal associatedOrderNewLimit;
            decimal associatedOrderNewStop;

            // Two alternate legs mean the other side is itself a range pair. If the first leg has
            // no stop, its limit becomes the new stop and the second leg's stop becomes the new
            // limit; otherwise the roles reverse.
            if (ctx.AlternateConditionalLegs.Count == 2)
            {
                if (ctx.AlternateConditionalLegs[0].StopPrice == 0)
                {
                    associatedOrderNewStop = ctx.AlternateConditionalLegs[0].LimitPrice;
                    associatedOrderNewLimit = ctx.AlternateConditionalLegs[1].StopPrice;
                }
                else
                {
                    associatedOrderNewLimit = ctx.AlternateConditionalLegs[0].StopPrice;
                    associatedOrderNewStop = ctx.AlternateConditionalLegs[1].LimitPrice;
                }
            }
            else
            {
                // With a single alternate leg, market-like types take the last traded price as
                // their limit (0 without data) and keep their stop. Range legs send High as the
                // limit and Low as the stop, and every other type resends its own limit and stop.
                switch (associatedOrder.OrderType)
                {
                    case FixOrderType.Market:
                    case FixOrderType.Stop:
                    case FixOrderType.OnClose:
                    case (FixOrderType)'s':
                        var l1Data = _marketDataProvider.GetLevel1Data(associatedOrder.Symbol, true);
                        associatedOrderNewLimit = l1Data == null ? 0m : (decimal)l1Data.Last;
                        associatedOrderNewStop = associatedOrder.StopPrice;
                        break;

                    case FixOrderType.Limit:
                    case FixOrderType.StopLimit:
                    default:
                        associatedOrderNewLimit = associatedOrder.LimitPrice;
                        associatedOrderNewStop = associatedOrder.StopPrice;
                        break;

                    case FixOrderType.Range:
                        associatedOrderNewLimit = associatedOrder.High;
                        associatedOrderNewStop = associatedOrder.Low;
                        break;
                }
            }

            // The associated leg is resent with its own share count, so only the edited order
            // takes the new quantity.
            var associatedOrderReplacementRequestBuilder = new CxlReplaceOrderPlacementRequestBuilder(ctx.AlternateConditionalLegs[0])
                .WithAccount(order.Account)
                .WithLimit(associatedOrderNewLimit)
                .WithStop(associatedOrderNewStop)
                .WithQuantity(ctx.AlternateConditionalLegs[0].Shares);

            var associateOrderRequest = associatedOrderReplacementRequestBuilder.WithCondition($"{2}.{(ctx.IsPrimaryConditionalLeg ? 1 : 0)}").Build();

            // The primary leg's request comes first. When this order is primary, the result is
            // this order with 2.0, then the associated order with 2.1.
            if (ctx.IsPrimaryConditionalLeg)
            {
                yield return replacementOrder;
                yield return associateOrderRequest;
            }
            else
            {
                yield return associateOrderRequest;
                yield return replacementOrder;
            }
        }

        /// <summary>
        /// Builds the confirmation text. Non-range example: a Limit order with Shares 100 and
        /// LeavesQuantity 40 reads "You currently have a Limit order to &lt;side&gt; 100 share(s)
        /// (40 share(s) remaining) of ..." and then the replace instruction. When cancelling, the
        /// text starts with "Cancel the" and ends with a question mark.
        /// </summary>
        public string GenerateDescription(
            IPortfolioOrder order,
            OrderReplacementContext ctx,
            bool deleteOnly,
            string secTypeDesc,
            string symbolForDisplay)
        {
            var opName = deleteOnly ? "Cancel" : "Replace";

            if (!ctx.IsRange)
            {
                var replaceType = order.OrderType.ToString();
                var replaceSide = SideHelpers.GetSideToString(order.OrderSide);
                var replaceQty = order.Shares.ToString("N0");
                // When nothing is filled the value is a single space, so the text still reads
                // "share(s) of".
                var replaceRemaining = order.LeavesQuantity != order.Shares ? $" ({order.LeavesQuantity:N0} {secTypeDesc} remaining)" : " ";
                // Limit orders show their limit price and all other orders show their stop price,
                // both in currency format with four decimals.
                var oldPriceStr = order.OrderType == FixOrderType.Limit ? $"{order.LimitPrice:C4}" : $"{order.StopPrice:C4}";
                var prefix = opName == "Replace" ? "You currently have a " : opName + " the ";
                var suffix = opName == "Replace" ? ". Replace the current order with the replacement values specified below, or Cancel to do nothing:" : "?";

                return $"{prefix}{replaceType} order to {replaceSide} {replaceQty} {secTypeDesc}{replaceRemaining}of {symbolForDisplay} at {oldPriceStr}{suffix}";
            }
            else
            {
                // The range text describes both legs from RangePair and adds an s to share only
                // when Shares > 1. On cancel it adds a warning that the whole range goes.
                var rangeOrder1 = ctx.RangePair[0];
                var rangeOrder2 = ctx.RangePair[1];
                var range1PriceStr = rangeOrder1.OrderType == FixOrderType.Limit ? $"{rangeOrder1.LimitPrice:C4}" : $"{rangeOrder1.StopPrice:C4}";
                var range2PriceStr = rangeOrder2.OrderType == FixOrderType.Limit ? $"{rangeOrder2.LimitPrice:C4}" : $"{rangeOrder2.StopPrice:C4}";
                var rangeDescription = $"{opName} the {order.OrderType} component of the range order to {rangeOrder1.OrderSide} {rangeOrder1.Shares:N0} share{(rangeOrder1.Shares > 1 ? "s" : string.Empty)} of {rangeOrder1.Symbol} with {rangeOrder1.OrderType} {range1PriceStr} and {rangeOrder2.OrderType} {range2PriceStr}?";
                if (deleteOnly)
                {
                    rangeDescription += " NOTE: If you cancel this component of the range order, the entire range order will be canceled.";
                }

                return rangeDescription;
            }
        }

        /// <summary>
        /// Example: the id 77r1 or 77r2 becomes 77. Any other id, or null, is returned unchanged.
        /// </summary>
        internal static string GetReplaceOrderId(IPortfolioOrder o)
        {
            if (o.UserOrderId != null && (o.UserOrderId.EndsWith("r1") || o.UserOrderId.EndsWith("r2")))
            {
                return o.UserOrderId.Remove(o.UserOrderId.Length - 2);
            }

            return o.UserOrderId;
        }
    }
}
