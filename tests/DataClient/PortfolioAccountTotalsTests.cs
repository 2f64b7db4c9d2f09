/*
 * Checks the portfolio account's day totals, order-cancel waiting, liquidation and position resets
 * against real position and order data services. Both services are fed by one
 * AccountApiDataService, and quotes are pushed through Subjects that a fake market data provider
 * hands out. Each test sets ServicesProvider.Services before any account exists. The asserted
 * values update asynchronously through the schedulers, so each test polls with Until before
 * asserting.
 */
using System.Reactive.Subjects;
using BaseUtils.Markets;
using BaseUtils.Positions;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient;
using RalvoLio.DataClient.DataServices.Accounts;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.Orders;
using RalvoLio.DataClient.OrderService;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.PositionService;
using RalvoLio.DataClient.Subscriptions;
using PortfolioAccount = RalvoLio.DataClient.Types.PortfolioAccount;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Accounts;
using Position = RalvoLio.Models.Accounts.Position;
using RalvoLio.Models.DataClient.Interfaces;
using static DalmeTix.Tests.caltaVan.OrderRecapTests;

namespace DalmeTix.Tests.DataClient;

// The portfolio account finds its position and order services through the process-wide
// ServicesProvider, so these tests run alone.
[CollectionDefinition(nameof(PortfolioAccountTotalsTests), DisableParallelization = true)]
public class PortfolioAccountTotalsCollection { }

/// <summary>
/// Joins the collection defined above, whose DisableParallelization keeps these tests from running
/// beside others that also set ServicesProvider.Services.
/// </summary>
[Collection(nameof(PortfolioAccountTotalsTests))]
public class PortfolioAccountTotalsTests
{
    /// <summary>
    /// Minimal ITrade and ISymbolLimits records, so a Level1Data can be filled by hand without a
    /// live feed.
    /// </summary>
    private sealed record Trade(TimeSpan Time, double Price, int Size, byte Market, double VWAP, long Volume, byte Flags = 0, byte Condition = 0) : ITrade;
    private sealed record Limits(double Open, double High, double Low, double Close, double YearHigh, double YearLow, double PrevClose, double PreMktHigh = 0, double PreMktLow = 0) : ISymbolLimits;

    /// <summary>
    /// Polls the condition every 20 ms for about 5 seconds (250 sleeps), then checks it once more,
    /// so a success after the last sleep still passes and a real timeout fails with "timed out".
    /// PositionDataServiceTests uses it too.
    /// </summary>
    internal static async Task Until(Func<bool> condition)
    {
        for (var waited = 0; !condition() && waited < 5000; waited += 20)
            await Task.Delay(20);
        Assert.True(condition(), "timed out");
    }

    /// <summary>
    /// A stock position of account ACC1 whose traded symbol equals its symbol; a zero-share
    /// position with a realized amount stands for a round trip closed today.
    /// </summary>
    private static Position Flat(long id, string symbol, decimal shares, decimal priceAvg, decimal realized) => new()
    {
        DBPositionId = id, Account = "ACC1", Symbol = symbol, TradedSymbol = symbol, Shares = shares, PriceAvg = priceAvg,
        Realized = realized, DayOvr = "", SecurityType = SecurityType.STK,
    };

    [Fact]
    public async Task Positions_orders_and_the_account_record_make_the_totals_the_account_details_show()
    {
        var manager = new PortfolioManager();
        var api = new AccountApiDataService();
        var schedulers = new SchedulerProvider();
        var ibmQuotes = new Subject<ILevel1DataEx>();
        // The fake sees each call's method and arguments: only GetLevel1Observable("IBM") gets the
        // Subject the test pushes to, and every other call gets a fresh Subject that never emits.
        var market = Fake<IMarketDataProvider>.Of((m, a) => m.Name == "GetLevel1Observable" && (string)a![0]! == "IBM" ? ibmQuotes : new Subject<ILevel1DataEx>());
        var multiLeg = Fake<IMultiLegDefinitionProvider>.Of((_, _) => null);
        using var positions = new PositionDataService(api, market, multiLeg, schedulers);
        using var orders = new OrderDataService(api, schedulers, null!, manager);
        // Set before the account record below is processed, since the account looks these services
        // up through this provider.
        ServicesProvider.Services = new ServiceCollection()
            .AddSingleton<ISchedulerProvider>(schedulers)
            .AddSingleton<IPositionDataService>(positions)
            .AddSingleton<IOrderDataService>(orders)
            .AddSingleton(new DataQualityOpenPositionService(manager))
            .BuildServiceProvider();

        // The account record: start-of-day equity, buying power at leverage 4 and fees.
        manager.ProcessBuyingPower(new Account
        {
            AccountNumber = "ACC1", Equity = 50_000m, Bp = 200_000m, Leverage = 4, TotalCommissions = 30m, TotalLocateCosts = 20m,
        });
        manager.ChangeCurrentAccount("ACC1");
        var account = manager.CurrentAccount!;

        // 1000 IBM bought today at 100, and MSFT bought and sold today for a 250 gain.
        var ibm = Flat(1, "IBM", 1000m, 100m, 0m);
        // The MSFT row has no shares and 250 realized, so it adds to DayRealized only; IBM is also
        // given as one normalized position with VirtualId "1".
        positions.InitializePositions(new IPosition[] { ibm, Flat(2, "MSFT", 0m, 0m, 250m) },
            new IPositionNormalized[] { new PositionNormalized(ibm) { VirtualId = "1" } });
        // Totals arrive asynchronously, so the test waits for the realized 250 before any quote is
        // pushed.
        await Until(() => account.DayRealized == 250m);

        // IBM trades at 110: 10,000 unrealized on a 110,000 exposure.
        var l1 = new Level1Data("IBM", (_, _) => { }, new ExchangeProvider(), new DateTimeProvider());
        // Prev close is the last argument, 95; the trade sets the last price to 110.
        l1.ProcessLimits(new Limits(96, 111, 95, 0, 150, 80, 95));
        l1.ProcessTrade(new Trade(new TimeSpan(11, 0, 0), 110, 100, 1, 105, 1000));
        ibmQuotes.OnNext(l1);
        await Until(() => account.EquityExposure != 0m);

        // Unrealized is 1000 x (110 - 100) = 10,000 and exposure is 1000 x 110 = 110,000; DayTotal
        // is 10,000 + 250.
        Assert.Equal((10_000m, 250m, 10_250m, 110_000m), (account.DayUnrealized, account.DayRealized, account.DayTotal, account.EquityExposure));
        // 50,000 + 10,250 - (30 + 20) fees
        Assert.Equal(60_200m, account.AccountValue);
        // A double ratio, about 54.727, compared to 6 decimal places.
        Assert.Equal(60_200.0 / 110_000.0 * 100.0, account.EquityRatio, 6);
        // Exposure over account value: 110,000 / 60,200, about 1.827.
        Assert.Equal(110_000m / 60_200m, account.UsedLeverage);
        // Matches both the record's equity and its buying power over leverage (200,000 / 4), so
        // this case does not tell the two apart.
        Assert.Equal(50_000m, account.AvailableCash);
        // Account value less start-of-day equity: 60,200 - 50,000 = 10,200, which is 20.4 percent
        // of 50,000.
        Assert.Equal(10_200m / 50_000m * 100, account.DayPctChange); // percent, as Account Details' "Day %" shows it

        // A live fill of 300 shares counts as shares traded; its cancel shows under its user order id.
        api.Dispatch(new Order { Account = "ACC1", UserOrdId = "U1", Symbol = "IBM", TradedSymbol = "IBM", Quantity = 500m, LastQty = 300m, Status = FixOrderStatus.PartiallyFilled });
        // A partial fill is not a cancel, so the wait runs out after 200 ms and returns false.
        Assert.False(await account.AwaitOrderCancellation("U1", TimeSpan.FromMilliseconds(200)));
        api.Dispatch(new Order { Account = "ACC1", UserOrdId = "U1", Symbol = "IBM", TradedSymbol = "IBM", Quantity = 500m, Status = FixOrderStatus.Canceled });
        Assert.True(await account.AwaitOrderCancellation("U1", TimeSpan.FromSeconds(5)));
        // Only the partial fill's LastQty of 300 counts; the cancel carries no LastQty.
        Assert.Equal(300m, account.SharesTraded);
    }

    // An account of its own over the given order service and order placement, the position service left out.
    private static PortfolioAccount LoneAccount(IOrderDataService orders, IOrderPlacementService placement)
    {
        var manager = new PortfolioManager();
        ServicesProvider.Services = new ServiceCollection()
            .AddSingleton<ISchedulerProvider>(new SchedulerProvider())
            .AddSingleton(Fake<IPositionDataService>.Of((_, _) => null))
            .AddSingleton(orders)
            .AddSingleton(placement)
            .AddSingleton(Fake<IClientOrderIdProvider>.Of((_, _) => new ClientOrderId("C1")))
            .AddSingleton(new DataQualityOpenPositionService(manager))
            .BuildServiceProvider();
        // Built directly, not through the manager's ChangeCurrentAccount, so no account record is
        // needed.
        return new PortfolioAccount(manager, new Account { AccountNumber = "ACC1" });
    }

    // A Liquidate All whose cancel request throws still lets the next one run.
    [Fact]
    public async Task A_liquidation_whose_cancel_throws_does_not_block_the_next_one()
    {
        var api = new AccountApiDataService();
        using var orders = new OrderDataService(api, new SchedulerProvider(), null!, new PortfolioManager());
        // Counts every call on the placement fake; each call throws, standing for a cancel that
        // cannot be sent.
        var cancels = 0;
        var account = LoneAccount(orders, Fake<IOrderPlacementService>.Of((_, _) => { cancels++; throw new InvalidOperationException("not connected"); }));
        api.Dispatch(new Order { Account = "ACC1", UserOrdId = "U1", Symbol = "IBM", TradedSymbol = "IBM", SecurityType = SecurityType.STK, Quantity = 100m, LvsQty = 100m, Status = FixOrderStatus.New });
        // Waits until the order service lists the New order as open, so the liquidation has an
        // order to cancel.
        await Until(() => orders.AllOpenOrders("IBM").Count == 1);

        await Assert.ThrowsAsync<InvalidOperationException>(() => account.CancelAllOpenOrdersAndSellPositionsAtMarketValue("SMART", 100, "IBM"));
        // Had the first failure left the liquidation marked as running, this second call would not
        // reach the placement service and the count would stay at 1.
        await Assert.ThrowsAsync<InvalidOperationException>(() => account.CancelAllOpenOrdersAndSellPositionsAtMarketValue("SMART", 100, "IBM"));
        // One placement call per liquidation: each run stops at its first throwing call.
        Assert.Equal(2, cancels);
    }

    // Clearing the positions (a Remove of null, sent as a reset) reaches each symbol's stream.
    [Fact]
    public void Clearing_the_positions_resets_each_symbols_position_streams()
    {
        var account = LoneAccount(Fake<IOrderDataService>.Of((_, _) => null), Fake<IOrderPlacementService>.Of((_, _) => null));
        var seen = new List<string>();
        // Each stream records its change types, or the exception's type name if it fails, so an
        // error would show up in the list instead of passing silently.
        foreach (var stream in new[] { account.GetAggregatedNormalizedPositionForSymbol("IBM"), account.GetOpenNormalizedPositionForSymbol("IBM"), account.GetClosedPositionForSymbol("IBM") })
            stream.Subscribe(c => seen.Add(c.ChangeType.ToString()), e => seen.Add(e.GetType().Name));

        account.ClearPositionsData();
        // Exactly three Resets and nothing else: subscribing with no positions emitted nothing,
        // and none of the streams failed.
        Assert.Equal(new[] { "Reset", "Reset", "Reset" }, seen);
    }
}
