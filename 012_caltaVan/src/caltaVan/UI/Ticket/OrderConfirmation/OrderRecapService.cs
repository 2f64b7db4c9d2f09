/*
 * Builds the confirmation recap shown before an order is placed. The recap is a list of labelled
 * text fields: symbol, quantity, side, order type, type-specific prices, an estimated total,
 * estimated fees, route, expiration and account. The entry method awaits a commission estimate for
 * the current account and reads level-1 quotes for the symbol. It then has the price helper append
 * the price fields and return the per-unit estimate that the total is computed from. Fields appear
 * in the order they are added.
 */
using caltaVan.Extensions;
using System;
using System.Globalization;
using System.Threading.Tasks;
using RalvoLio.DataClient.Interfaces;
using RalvoLio.DataClient.Orders;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.DataClient.Interfaces;

namespace caltaVan.UI.Ticket.OrderConfirmation;

/// <summary>
/// Dependencies are injected and held read-only, and no per-order state is kept between calls, so
/// each recap is built from scratch.
/// </summary>
public class OrderRecapService : IOrderRecapService
{
    private readonly IOrderTransactionCommissionEstimatorService _commissionEstimatorService;
    private readonly IPortfolioAccountProvider _portfolioAccountProvider;
    private readonly IMarketDataProvider _marketDataProvider;
    /// <summary>
    /// Labels for the type-specific fields that the price helper adds; the other labels are written
    /// inline.
    /// </summary>
    private readonly string _limitPrice = "Limit Price";
    private readonly string _stopPrice = "Stop Price";
    private readonly string _rangeDetails = "Range Details";
    private readonly string _trailOffsetType = "Trail Offset Type";
    private readonly string _trailOffsetAmount = "Trail Offset Amount";
    private readonly string _lastPrice = "Last Price";
    private readonly string _initialStopPrice = "Initial Stop Price";

    public OrderRecapService(IOrderTransactionCommissionEstimatorService commissionEstimatorService,
        IPortfolioAccountProvider portfolioAccountProvider,
        IMarketDataProvider marketDataProvider)
    {
        _commissionEstimatorService = commissionEstimatorService;
        _portfolioAccountProvider = portfolioAccountProvider;
        _marketDataProvider = marketDataProvider;
    }

    /// <summary>
    /// Every request currently goes through the simple recap path.
    /// </summary>
    public Task<OrderRecap> GetOrderRecap(OrderPlacementRequest orderPlacementRequest)
    {
        return GetSimpleOrderRecap(orderPlacementRequest);
    }

    private async Task<OrderRecap> GetSimpleOrderRecap(OrderPlacementRequest order)
    {
        // Quantity is cast to long for the header, while the total below multiplies by
        // Quantity.Quantity.
        var orderRecap = OrderRecapBuilder.CreateBuilder(order.Instrument.Symbol,
            (long)order.Quantity,
            order.Side);
        orderRecap.AddField(new OrderRecapField("Order Type", order.OrderType.ToString()));
        var account = _portfolioAccountProvider.CurrentAccount.Account;
        // The estimate is awaited even for PAPER routes, where its fees are not shown.
        var commisionResponse = await _commissionEstimatorService.Estimate(CommissionEstimatorRequest.FromOrder(order, account));
        // This quote supplies the ask or bid used for market-style and trailing estimates.
        var data = _marketDataProvider.GetLevel1Data(order.Instrument.Symbol, true);
        // The builder is passed by ref so that fields added inside the helper stay on the builder
        // used here; the returned value is a per-unit price.
        var price = GetAndBuildPrice(order, data,ref orderRecap);
        // For example, an estimate of 51 on 10 shares gives 510. Order types the helper does not
        // handle leave the estimate at zero, so their total reads zero.
        orderRecap.AddField(new OrderRecapField("Total (est.)", (price * order.Quantity.Quantity).ToPriceString(CultureInfo.InvariantCulture) ?? "--"));

        // Estimated fees are added only when the route differs from PAPER.
        if (order.Route != new OrderRoute("PAPER"))
            orderRecap.AddField(new OrderRecapField("Fees (est.)", commisionResponse.Fees.ToPriceString(CultureInfo.InvariantCulture)));
        orderRecap.AddField(new OrderRecapField("Route", order.Route.Route))
            .AddField(new OrderRecapField("Expiration", order.TimeInForce.ToString()))
            .AddField(new OrderRecapField("Account", account));
        return orderRecap.Build();
    }

    /// <summary>
    /// Picks a per-unit estimate from the order type and appends the matching recap fields to the
    /// builder. Each case reads LimitPrice, StopPrice or PegInstructions, so those must be set for
    /// the order types that use them.
    /// </summary>
    private decimal GetAndBuildPrice(OrderPlacementRequest order, ILevel1DataEx l1Data, ref OrderRecapBuilder builder)
    {
        var estimatedPrice = decimal.Zero;
        // Buyers are quoted against the ask and sellers against the bid; any other side gives
        // zero.
        var lastPrice = order.Side is FixSide.Buy or FixSide.BuyToCover ? (decimal)l1Data.Ask :
            order.Side is FixSide.Sell or FixSide.SellShort ? (decimal)l1Data.Bid : decimal.Zero;
        switch (order.OrderType)
        {
            case FixOrderType.Market:
            case FixOrderType.MarketOnClose:
                estimatedPrice = lastPrice;
                break;
            case FixOrderType.Stop:
                estimatedPrice = order.StopPrice!.Price;
                builder = builder.AddField(new OrderRecapField(_stopPrice,
                    order.StopPrice!.Price.ToPriceString(CultureInfo.InvariantCulture)));
                break;
            case FixOrderType.Limit:
            case FixOrderType.StopLimit:
                // Limit and StopLimit both estimate from the limit price, so LimitPrice must
                // be set for these types.
                estimatedPrice = order.LimitPrice!.Price;
                builder = builder.AddField(new OrderRecapField(_limitPrice,
                    order.LimitPrice!.Price.ToPriceString(CultureInfo.InvariantCulture)));
                break;
            // Estimates from the limit price and shows both prices in one range line, whose
            // wording depends on the side.
            case FixOrderType.LimitWithStop:
                estimatedPrice = order.LimitPrice!.Price;
                {
                    var rangeDetails = order.Side is FixSide.Buy or FixSide.BuyToCover
                        ? $"LMT at {order.StopPrice.Price:C}, Stop-MKT at {order.LimitPrice.Price:C}"
                        : $"Stop-MKT at {order.StopPrice.Price:C}, LMT at {order.LimitPrice.Price:C}";
                    builder = builder.AddField(new OrderRecapField(_rangeDetails, rangeDetails));
                }
                break;
            // Shows both the limit and the stop price, but only the limit price feeds the
            // estimate.
            case FixOrderType.StopProtect:
                estimatedPrice = order.LimitPrice!.Price;
                builder = builder.AddField(new OrderRecapField(_limitPrice,
                    order.LimitPrice!.Price.ToPriceString(CultureInfo.InvariantCulture))).AddField(new OrderRecapField(_stopPrice,
                    order.StopPrice.Price.ToPriceString(CultureInfo.InvariantCulture)));
                break;
            case FixOrderType.TrailingStop:
                estimatedPrice = (decimal)order.StopPrice!;
                builder = builder.AddField(new OrderRecapField(_stopPrice,
                    order.StopPrice.Price.ToPriceString(CultureInfo.InvariantCulture)));
                break;
            case FixOrderType.TrailingStopLimit:
                // The initial stop moves away from the quote by the peg difference, either as a
                // fixed amount or as a percentage of the quote. With an ask of 50, a buy with an
                // amount of 0.5 gives 50.5, and a buy with 2 percent gives 50 + 2/100*50 = 51. A
                // sell at a bid of 50 with 2 percent gives 49.
                estimatedPrice = order.Side switch
                {
                    FixSide.Buy or FixSide.BuyToCover => order.PegInstructions.Value.PegOffsetType is FixPegOffsetType.Amount ?
                        lastPrice + (decimal)order.PegInstructions.Value.PegDifference :
                        lastPrice + (decimal)order.PegInstructions.Value.PegDifference / 100 * lastPrice,
                    FixSide.Sell or FixSide.SellShort => order.PegInstructions.Value.PegOffsetType is FixPegOffsetType.Amount ?
                        lastPrice - (decimal)order.PegInstructions.Value.PegDifference :
                        lastPrice - (decimal)order.PegInstructions.Value.PegDifference / 100 * lastPrice,
                    _ => lastPrice
                };
                // The computed estimate is also shown to the user as the initial stop price.
                builder = builder.AddField(new OrderRecapField(_trailOffsetType,
                        order.PegInstructions.Value.PegOffsetType.ToString()))
                    .AddField(new OrderRecapField(_trailOffsetAmount, TrailOffsetAmountString(order.PegInstructions.Value)))
                    .AddField(new OrderRecapField(_lastPrice, lastPrice.ToPriceString(CultureInfo.InvariantCulture)))
                    .AddField(new OrderRecapField(_initialStopPrice, estimatedPrice.ToPriceString(CultureInfo.InvariantCulture)));
                break;
            // Uses the limit price for the estimate but adds no price field.
            case FixOrderType.MarketPreOpen:
                estimatedPrice = order.LimitPrice!.Price;
                break;
        }

        return estimatedPrice;
    }

    /// <summary>
    /// Formats the peg difference for display: plain for amounts, with a percent sign for
    /// percentages, and empty for any other offset type.
    /// </summary>
    private string TrailOffsetAmountString(PegInstructions pegInstruction)
    {
        var offsetAmount = pegInstruction.PegDifference.Price.ToPriceString(CultureInfo.InvariantCulture);
        return pegInstruction.PegOffsetType switch
        {
            FixPegOffsetType.Amount => offsetAmount ?? "",
            FixPegOffsetType.Percentage => offsetAmount + "%",
            _ => string.Empty,
        };
    }
}
