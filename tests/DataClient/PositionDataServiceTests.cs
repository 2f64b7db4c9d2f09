/*
 * Checks how PositionDataService turns positions and quotes into P&L and exposure. Positions come
 * from InitializePositions or from a later dispatch through AccountApiDataService. A fake market
 * data provider quotes each one by symbol, and each quote feeds the position's own P&L and its
 * symbol's row in FlatAggregatedPositions. Normalized legs that share an MlegID are paired into
 * one NormalizedPositions row, which gets its shares, average price, bid, market value and
 * exposure from its legs' quotes. Quotes are pushed through Subjects, and the asynchronous results
 * are polled with PortfolioAccountTotalsTests.Until.
 */
using System.Reactive.Subjects;
using BaseUtils.Markets;
using BaseUtils.MultiLeg;
using BaseUtils.Positions;
using RalvoLio.DataClient;
using RalvoLio.DataClient.DataServices.Accounts;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.PositionService;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Accounts;
using RalvoLio.Models.DataClient.Interfaces;
using static DalmeTix.Tests.caltaVan.OrderRecapTests;
using Position = RalvoLio.Models.Accounts.Position;

namespace DalmeTix.Tests.DataClient;

public class PositionDataServiceTests
{
    /// <summary>
    /// Minimal trade, quote and limits records that let a Level1Data be filled by hand.
    /// </summary>
    private sealed record Trade(TimeSpan Time, double Price, int Size, byte Market, double VWAP, long Volume, byte Flags = 0, byte Condition = 0) : ITrade;
    private sealed record BidAsk(TimeSpan Time, double Bid, int BidSize, byte BidExch, double Ask, int AskSize, byte AskExch, byte Condition = 0, byte Flags = 0) : IQuote;
    private sealed record Limits(double Open, double High, double Low, double Close, double YearHigh, double YearLow, double PrevClose, double PreMktHigh = 0, double PreMktLow = 0) : ISymbolLimits;

    private static Position Flat(long id, string symbol, decimal shares, decimal priceAvg, FixPositionSide side) => new()
    {
        DBPositionId = id, Account = "ACC1", Symbol = symbol, TradedSymbol = symbol, Shares = shares, PriceAvg = priceAvg,
        DayOvr = "", SecurityType = SecurityType.STK, Side = side,
    };

    /// <summary>
    /// A quote whose limits put the prev close at 95 (the last argument), with a trade at the given
    /// last price; it has no bid or ask.
    /// </summary>
    private static Level1Data Quote(string symbol, double last)
    {
        var l1 = new Level1Data(symbol, (_, _) => { }, new ExchangeProvider(), new DateTimeProvider());
        l1.ProcessLimits(new Limits(96, 111, 95, 0, 150, 80, 95));
        l1.ProcessTrade(new Trade(new TimeSpan(11, 0, 0), last, 100, 1, 105, 1000));
        return l1;
    }

    [Fact]
    public async Task The_aggregated_position_the_position_bar_shows_sums_the_pnl_and_exposure_of_all_its_positions()
    {
        // The fake looks each requested symbol up in this dictionary, so a request under any other
        // key, such as "BRK/B", throws from the indexer.
        var quotes = new Dictionary<string, Subject<ILevel1DataEx>> { ["IBM"] = new(), ["TSLA"] = new(), ["BRK.B"] = new() };
        var market = Fake<IMarketDataProvider>.Of((_, a) => quotes[(string)a![0]!]);
        using var positions = new PositionDataService(new AccountApiDataService(), market, Fake<IMultiLegDefinitionProvider>.Of((_, _) => null), new SchedulerProvider());

        // IBM held twice (1000 at 100, 500 at 106) and TSLA short 100 at 200; BRK.B, traded as
        // BRK/B, is quoted under its symbol.
        var brk = Flat(4, "BRK.B", 10m, 400m, FixPositionSide.Long);
        // The traded symbol differs from the symbol, which tests that the quote is asked for under
        // "BRK.B".
        brk.TradedSymbol = "BRK/B";
        positions.InitializePositions(new IPosition[]
        {
            Flat(1, "IBM", 1000m, 100m, FixPositionSide.Long), Flat(2, "IBM", 500m, 106m, FixPositionSide.Long), Flat(3, "TSLA", -100m, 200m, FixPositionSide.Short), brk,
        }, Array.Empty<IPositionNormalized>());
        quotes["IBM"].OnNext(Quote("IBM", 110));
        quotes["TSLA"].OnNext(Quote("TSLA", 190));
        quotes["BRK.B"].OnNext(Quote("BRK.B", 410));
        // The TSLA aggregate is checked for a gain or loss other than zero, which shows that the
        // quotes have been applied.
        await PortfolioAccountTotalsTests.Until(() => positions.FlatAggregatedPositions.Lookup("TSLA").Value.GainLoss != 0m);
        // 10 x (410 - 400) = 100, which can only come from the quote under "BRK.B".
        await PortfolioAccountTotalsTests.Until(() => positions.FlatPositions.Items.Single(p => p.Symbol == "BRK.B").Unrealized == 100m);

        // Lookup returns an optional keyed by symbol; .Value assumes the row exists.
        var ibm = positions.FlatAggregatedPositions.Lookup("IBM").Value;
        var tsla = positions.FlatAggregatedPositions.Lookup("TSLA").Value;
        // IBM: 10,000 + 2,000 on 110,000 + 55,000 (exposure and market value); the short TSLA
        // gains 1,000 as it falls to 190.
        Assert.Equal((1500m, 12_000m, 165_000m, 165_000m), (ibm.Shares, ibm.Unrealized, ibm.Exposure, ibm.MarketValue));
        // Short 100 at 200, now at 190: (190 - 200) x -100 = 1,000 gained, and -100 x 190 =
        // -19,000 exposure.
        Assert.Equal((1_000m, 1_000m, -19_000m), (tsla.Unrealized, tsla.DayUnrealized, tsla.Exposure));
        // The aggregated Open Positions rows show the symbol's quote, as its positions do.
        Assert.Equal((110m, 95d, 15d), (ibm.LastPrice, ibm.PrevClose, ibm.DayChange));
    }

    [Fact]
    public async Task A_quote_sums_the_value_in_and_out_of_all_the_symbols_positions_into_its_aggregate()
    {
        // One Subject is handed out for every symbol, since both positions are IBM.
        var quote = new Subject<ILevel1DataEx>();
        using var positions = new PositionDataService(new AccountApiDataService(), Fake<IMarketDataProvider>.Of((_, _) => quote), Fake<IMultiLegDefinitionProvider>.Of((_, _) => null), new SchedulerProvider());
        positions.InitializePositions(new IPosition[] { Flat(1, "IBM", 1000m, 100m, FixPositionSide.Long), Flat(2, "IBM", 500m, 106m, FixPositionSide.Long) }, Array.Empty<IPositionNormalized>());
        // ValueIn and ValueOut are set by hand: 1000 x 100 = 100,000 and 500 x 106 = 53,000 in,
        // with each position's shares as ValueOut.
        foreach (var position in positions.FlatPositions.Items)
            (position.ValueIn, position.ValueOut) = (position.Shares * position.PriceAvg, position.Shares);

        quote.OnNext(Quote("IBM", 110));
        await PortfolioAccountTotalsTests.Until(() => positions.FlatAggregatedPositions.Lookup("IBM").Value.GainLoss != 0m);

        var ibm = positions.FlatAggregatedPositions.Lookup("IBM").Value;
        // The aggregate sums them: 100,000 + 53,000 = 153,000 and 1000 + 500 = 1500.
        Assert.Equal((153_000m, 1500m), (ibm.ValueIn, ibm.ValueOut));
    }

    [Fact]
    public async Task A_position_whose_symbol_changes_is_replaced_in_the_flat_and_aggregated_views_and_quoted_under_its_new_symbol()
    {
        var quotes = new Dictionary<string, Subject<ILevel1DataEx>> { ["IBM"] = new(), ["IBMX"] = new() };
        var market = Fake<IMarketDataProvider>.Of((_, a) => quotes[(string)a![0]!]);
        var api = new AccountApiDataService();
        using var positions = new PositionDataService(api, market, Fake<IMultiLegDefinitionProvider>.Of((_, _) => null), new SchedulerProvider());
        // The only position, under IBM, with database id 1.
        positions.InitializePositions(new IPosition[] { Flat(1, "IBM", 1000m, 100m, FixPositionSide.Long) }, Array.Empty<IPositionNormalized>());

        // The accounts hub sends the same position (database id 1) under its new symbol.
        api.Dispatch<IPosition>(Flat(1, "IBMX", 1000m, 100m, FixPositionSide.Long));
        // The dispatch is applied asynchronously, so the test waits for the new traded symbol to
        // appear.
        await PortfolioAccountTotalsTests.Until(() => positions.FlatPositions.Items.Any(p => p.TradedSym == "IBMX"));
        quotes["IBMX"].OnNext(Quote("IBMX", 110));
        // 1000 x (110 - 100) = 10,000 appears only once the position is quoted under IBMX.
        await PortfolioAccountTotalsTests.Until(() => positions.FlatPositions.Items.Any(p => p.Unrealized != 0m));

        // The position is replaced, not added: one row remains.
        var position = Assert.Single(positions.FlatPositions.Items);
        Assert.Equal(("IBMX", 10_000m), (position.TradedSym, position.Unrealized));
        // One aggregated row, under the new symbol only.
        Assert.Equal(["IBMX"], positions.FlatAggregatedPositions.Keys);
    }

    [Fact]
    public void A_long_spread_shows_long_in_the_paired_positions_whichever_leg_comes_last()
    {
        // No quote ever arrives, so this test checks the pairing alone, right after
        // InitializePositions, without waiting.
        using var positions = new PositionDataService(new AccountApiDataService(), Fake<IMarketDataProvider>.Of((_, _) => new Subject<ILevel1DataEx>()), Fake<IMultiLegDefinitionProvider>.Of((_, _) => null), new SchedulerProvider());
        // Long 2 of the IBM 100/110 call vertical: long 2 of the 100 call (+1 a spread), short 2
        // of the 110 call (-1 a spread), as the server's virtual positions give them decorated.
        var vertical = new MlegDefinitionOSI
        {
            MlegID = 77, PairType = PairType.VerticalSpread,
            Legs = [new() { Symbol = "IBM   261218C00100000", LegQty = 1 }, new() { Symbol = "IBM   261218C00110000", LegQty = -1 }],
        };
        // Leg 0 costs 5 and leg 1 costs 2 (5 - 3 x index); both legs share MlegID 77 and the
        // vertical definition.
        PositionNormalized Leg(int index, string symbol, decimal shares, FixPositionSide side) => new()
        {
            VirtualId = "V" + index, DBPositionId = 8 + index, Account = "ACC1", Symbol = "IBM", TradedSymbol = symbol, SecurityType = SecurityType.OPT,
            PutCall = FixPutCall.Call, Shares = shares, PriceAvg = 5m - 3m * index, DayOvr = "", Side = side, MlegID = 77, LegIndex = index, MlegDefinition = vertical,
        };

        // No flat positions, so the paired row is built from the normalized legs alone.
        positions.InitializePositions(Array.Empty<IPosition>(), new IPositionNormalized[]
        {
            Leg(0, "IBM   261218C00100000", 2m, FixPositionSide.Long), Leg(1, "IBM   261218C00110000", -2m, FixPositionSide.Short),
        });

        // The two legs make a single paired row.
        var spread = Assert.Single(positions.NormalizedPositions.Items);
        // 2 spreads, from 2 long calls at LegQty 1, at 5 - 2 = 3 net a spread.
        Assert.Equal((2, 2m, 3m), (spread.Legs.Count, spread.Shares, spread.PriceAvg));
    }

    [Fact]
    public async Task A_covered_call_in_the_paired_positions_is_exposed_per_share_of_its_contracts()
    {
        var quotes = new Dictionary<string, Subject<ILevel1DataEx>> { ["IBM"] = new(), ["IBM   261218C00055000"] = new() };
        using var positions = new PositionDataService(new AccountApiDataService(), Fake<IMarketDataProvider>.Of((_, a) => quotes[(string)a![0]!]), Fake<IMultiLegDefinitionProvider>.Of((_, _) => null), new SchedulerProvider());
        // Long 200 IBM and short 2 of its 55 call: 2 covered calls of 100 shares and a call each.
        var coveredCall = new MlegDefinitionOSI
        {
            MlegID = 78, PairType = PairType.CoveredCall,
            Legs = [new() { Symbol = "IBM", LegQty = 100 }, new() { Symbol = "IBM   261218C00055000", LegQty = -1 }],
        };
        // The stock leg costs 50 and the call leg costs 2; a stock leg has no put or call.
        PositionNormalized Leg(int index, string symbol, SecurityType type, decimal shares, FixPositionSide side) => new()
        {
            VirtualId = "C" + index, DBPositionId = 20 + index, Account = "ACC1", Symbol = "IBM", TradedSymbol = symbol, SecurityType = type,
            PutCall = type == SecurityType.OPT ? FixPutCall.Call : FixPutCall.None, Shares = shares, PriceAvg = index == 0 ? 50m : 2m, DayOvr = "",
            Side = side, MlegID = 78, LegIndex = index, MlegDefinition = coveredCall,
        };
        // The account's flat positions of the two symbols, whose quotes the paired legs take.
        var call = Flat(31, "IBM", -2m, 2m, FixPositionSide.Short);
        (call.TradedSymbol, call.SecurityType, call.PutCall) = ("IBM   261218C00055000", SecurityType.OPT, FixPutCall.Call);
        positions.InitializePositions(new IPosition[] { Flat(30, "IBM", 200m, 50m, FixPositionSide.Long), call }, new IPositionNormalized[]
        {
            Leg(0, "IBM", SecurityType.STK, 200m, FixPositionSide.Long), Leg(1, "IBM   261218C00055000", SecurityType.OPT, -2m, FixPositionSide.Short),
        });

        // Bid 50.00 and ask 50.10, last trade at the 50.05 mid.
        quotes["IBM"].OnNext(Quoted("IBM", 50.00, 50.10));
        // Bid 1.90 and ask 2.00, last trade at the 1.95 mid.
        quotes["IBM   261218C00055000"].OnNext(Quoted("IBM   261218C00055000", 1.90, 2.00));
        // Stock and call legs pair into one row: 200 shares over LegQty 100 make 2 covered calls.
        var paired = Assert.Single(positions.NormalizedPositions.Items);
        // Waits for 50.00 - 2.00 = 48 and a market value other than zero, the outcome of both
        // quotes. Then 2 x 100 x 48 = 9,600, and 200 x 50.05 - 200 x 1.95 = 10,010 - 390 = 9,620.
        await PortfolioAccountTotalsTests.Until(() => paired.Bid == 48m && paired.MarketValue != 0m);

        // Its bid is 50.00 less the call's 2.00 ask a share; 2 covered calls of 100 shares: 9,600,
        // beside their market value of 200 x 50.05 less 2 x 100 x 1.95.
        Assert.Equal((2m, 9_620m, 9_600m), (paired.Shares, paired.MarketValue, paired.Exposure));
    }

    // A quote of the symbol with a trade at its mid.
    private static Level1Data Quoted(string symbol, double bid, double ask)
    {
        // The quote sets the bid and ask; the trade one second later at their mid sets the last
        // price, and the VWAP argument is the bid.
        var l1 = new Level1Data(symbol, (_, _) => { }, new ExchangeProvider(), new DateTimeProvider());
        l1.ProcessQuote(new BidAsk(new TimeSpan(11, 0, 0), bid, 1, 0, ask, 1, 0), out _, out _);
        l1.ProcessTrade(new Trade(new TimeSpan(11, 0, 1), (bid + ask) / 2, 100, 1, bid, 1000));
        return l1;
    }

    [Fact]
    public async Task A_risk_reversal_in_the_paired_positions_gets_its_exposure_and_market_value()
    {
        // Only the two option symbols have Subjects here.
        var quotes = new Dictionary<string, Subject<ILevel1DataEx>> { ["IBM   261218C00110000"] = new(), ["IBM   261218P00090000"] = new() };
        using var positions = new PositionDataService(new AccountApiDataService(), Fake<IMarketDataProvider>.Of((_, a) => quotes[(string)a![0]!]), Fake<IMultiLegDefinitionProvider>.Of((_, _) => null), new SchedulerProvider());
        // Long 2 of the IBM 110 call and short 2 of its 90 put: one call and one put, no two puts.
        var riskReversal = new MlegDefinitionOSI
        {
            MlegID = 79, PairType = PairType.RiskReversal,
            Legs = [new() { Symbol = "IBM   261218C00110000", LegQty = 1 }, new() { Symbol = "IBM   261218P00090000", LegQty = -1 }],
        };
        // Both legs cost 2 and share MlegID 79 and the risk reversal definition.
        PositionNormalized Leg(int index, string symbol, FixPutCall putCall, decimal shares, FixPositionSide side) => new()
        {
            VirtualId = "R" + index, DBPositionId = 40 + index, Account = "ACC1", Symbol = "IBM", TradedSymbol = symbol, SecurityType = SecurityType.OPT,
            PutCall = putCall, Shares = shares, PriceAvg = 2m, DayOvr = "", Side = side, MlegID = 79, LegIndex = index, MlegDefinition = riskReversal,
        };
        // A flat option position of ACC1, under the underlying symbol IBM, with the contract as
        // its traded symbol.
        Position Option(long id, string symbol, FixPutCall putCall, decimal shares, FixPositionSide side)
        {
            var option = Flat(id, "IBM", shares, 2m, side);
            (option.TradedSymbol, option.SecurityType, option.PutCall) = (symbol, SecurityType.OPT, putCall);
            return option;
        }
        positions.InitializePositions(
            new IPosition[] { Option(50, "IBM   261218C00110000", FixPutCall.Call, 2m, FixPositionSide.Long), Option(51, "IBM   261218P00090000", FixPutCall.Put, -2m, FixPositionSide.Short) },
            new IPositionNormalized[]
            {
                Leg(0, "IBM   261218C00110000", FixPutCall.Call, 2m, FixPositionSide.Long), Leg(1, "IBM   261218P00090000", FixPutCall.Put, -2m, FixPositionSide.Short),
            });

        // Call mid 1.95.
        quotes["IBM   261218C00110000"].OnNext(Quoted("IBM   261218C00110000", 1.90, 2.00));
        // Put mid 2.95.
        quotes["IBM   261218P00090000"].OnNext(Quoted("IBM   261218P00090000", 2.90, 3.00));
        var paired = Assert.Single(positions.NormalizedPositions.Items);
        // Waits until the paired row's bid is 0.90 and its market value is set, so both quotes
        // have been applied.
        await PortfolioAccountTotalsTests.Until(() => paired.Bid == 0.90m && paired.MarketValue != 0m);

        // 2 x 100 x the bought call's 1.90 bid against 2 x 100 x the sold put's 3.00 ask: 220,
        // beside their market value of 2 x 100 x 1.95 less 2 x 100 x 2.95.
        Assert.Equal((2m, -200m, 220m), (paired.Shares, paired.MarketValue, paired.Exposure));
    }
}
