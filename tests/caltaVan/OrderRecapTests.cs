/*
 * Builds an order recap for 100 MSFT shares against a Level 1 snapshot with bid 400.10 and ask
 * 400.20. The account and commission services are faked, and the recap's fields are turned into a
 * name-to-value map. The tests check the estimated total for market, limit and stop orders, along
 * with the fee line and the account field.
 */
using System.Globalization;
using System.Reflection;
using BaseUtils.Markets;
using caltaVan.UI.Ticket.OrderConfirmation;
using RalvoLio.DataClient.Orders;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Accounts;
using RalvoLio.Models.DataClient.Interfaces;

namespace DalmeTix.Tests.caltaVan;

public class OrderRecapTests
{
    /// <summary>
    /// Implements IQuote as a positional record, so that a single quote can be fed to Level1Data.
    /// </summary>
    private sealed record Quote(TimeSpan Time, double Bid, int BidSize, byte BidExch, double Ask, int AskSize, byte AskExch, byte Condition = 0, byte Flags = 0) : IQuote;

    // Answers every interface call through one function, so only the members the service calls need an answer.
    public class Fake<T> : DispatchProxy
    {
        /// <summary>
        /// Receives every interface call with its MethodInfo and arguments. Property getters arrive
        /// named get_ followed by the property name, which is how the fakes below pick them out.
        /// </summary>
        public Func<MethodInfo, object?[]?, object?> Answer = (_, _) => null;
        protected override object? Invoke(MethodInfo? m, object?[]? a) => Answer(m!, a);
        public static T Of(Func<MethodInfo, object?[]?, object?> answer)
        {
            // Create returns the proxy typed as T; it is cast back to Fake<T> to install the
            // answer before the proxy is handed out.
            var t = Create<T, Fake<T>>();
            ((Fake<T>)(object)t!).Answer = answer;
            return t;
        }
    }

    private static OrderPlacementRequest Order(FixSide side, FixOrderType type, decimal limit, string route, decimal stop = 0) => new(
        new OrderInstrumentId("MSFT"), "ACC1", side, type, FixTimeInForce.Day, new OrderPrice(limit), new OrderPrice(stop),
        new OrderQuantity(100), new OrderQuantity(0), new OrderRoute(route), SecurityType.Stock, OrderMethod.Regular,
        null, null, null, string.Empty, Array.Empty<string>(), MultiLegId.Empty, default, string.Empty);

    private static async Task<Dictionary<string, string>> Recap(OrderPlacementRequest order)
    {
        // The symbol is initialized and given one quote, so market orders have a bid and an ask to
        // be priced against.
        var l1 = new Level1Data("MSFT", (_, _) => { }, new ExchangeProvider(), new DateTimeProvider());
        l1.InitializeSymbol(1, new DateTime(2026, 3, 2, 4, 0, 0), "NSDQ", "Microsoft", "USD", "US", false);
        l1.ProcessQuote(new Quote(new TimeSpan(10, 0, 5), 400.10, 3, 0, 400.20, 5, 0), out _, out _);
        var account = Fake<IPortfolioAccount>.Of((m, _) => m.Name == "get_Account" ? "ACC1" : null);
        var accounts = Fake<IPortfolioAccountProvider>.Of((m, _) => m.Name == "get_CurrentAccount" ? account : null);
        var market = Fake<IMarketDataProvider>.Of((m, _) => m.Name == "GetLevel1Data" ? l1 : null);
        // Every call to the fee service answers with the same response; its 0.25 is what the recap
        // shows as the fee.
        var fees = Fake<IOrderTransactionCommissionEstimatorService>.Of((_, _) => Task.FromResult(new CommissionEstimatorResponse(1m, 0.25m, "")));
        var recap = await new OrderRecapService(fees, accounts, market).GetOrderRecap(order);
        return recap.Fields.ToDictionary(f => f.Name, f => f.Value);
    }

    [Fact]
    public async Task MarketOrdersArePricedAtTheQuoteSideAndPaperRoutesShowNoFees()
    {
        var buy = await Recap(Order(FixSide.Buy, FixOrderType.Market, 0, "SMART"));
        // A market buy is priced at the ask: 400.20 × 100 shares.
        Assert.Equal((400.20m * 100).ToString("N2", CultureInfo.InvariantCulture), buy["Total (est.)"]);
        Assert.Equal("0.250", buy["Fees (est.)"]);
        Assert.Equal("ACC1", buy["Account"]);

        var sell = await Recap(Order(FixSide.Sell, FixOrderType.Market, 0, "PAPER"));
        // A market sell uses the bid, 400.10 × 100, and the PAPER route leaves out the fee line.
        Assert.Equal((400.10m * 100).ToString("N2", CultureInfo.InvariantCulture), sell["Total (est.)"]);
        Assert.False(sell.ContainsKey("Fees (est.)"));

        var limit = await Recap(Order(FixSide.Buy, FixOrderType.Limit, 9.5m, "SMART"));
        Assert.Equal("9.500", limit["Limit Price"]);
        // A limit order is priced at its limit whatever the quote: 9.5 × 100 = 950.00.
        Assert.Equal("950.00", limit["Total (est.)"]);

        // A stop order (the ticket sends the last price as its limit) shows and is priced at its stop.
        var stop = await Recap(Order(FixSide.Buy, FixOrderType.Stop, 400.15m, "SMART", stop: 405m));
        Assert.Equal(("405.00", (405m * 100).ToString("N2", CultureInfo.InvariantCulture), false), (stop["Stop Price"], stop["Total (est.)"], stop.ContainsKey("Limit Price")));
    }
}
