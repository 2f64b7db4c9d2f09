using BaseUtils.Markets;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.DataClient.Interfaces;

namespace DalmeTix.Tests.DataClient;

public class Level1DataTests
{
    private sealed record Quote(TimeSpan Time, double Bid, int BidSize, byte BidExch, double Ask, int AskSize, byte AskExch, byte Condition = 0, byte Flags = 0) : IQuote;
    internal sealed record Trade(TimeSpan Time, double Price, int Size, byte Market, double VWAP, long Volume, byte Flags = 0, byte Condition = 0) : ITrade;
    internal sealed record Limits(double Open, double High, double Low, double Close, double YearHigh, double YearLow, double PrevClose, double PreMktHigh = 0, double PreMktLow = 0) : ISymbolLimits;

    internal static Level1Data NewLevel1(string symbol, List<(BaseData, uint)> registered)
    {
        var exchanges = new ExchangeProvider();
        exchanges.Update(3, "NSDQ");
        return new Level1Data(symbol, (d, code) => registered.Add((d, code)), exchanges, new DateTimeProvider());
    }

    [Fact]
    public void FeedMessagesUpdateTheQuoteAndGiveTimeAndSalesOnlyForWhatChanged()
    {
        var registered = new List<(BaseData, uint)>();
        var l1 = NewLevel1("MSFT", registered);
        l1.InitializeSymbol(77, new DateTime(2026, 3, 2, 4, 0, 0), "NSDQ", "Microsoft", "USD", "US", false);
        Assert.Equal((l1, 77u), registered.Single());

        var time = l1.ProcessQuote(new Quote(new TimeSpan(10, 0, 5), 400.10, 3, 3, 400.20, 5, 9), out var bid, out var ask);
        Assert.Equal(new DateTime(2026, 3, 2, 10, 0, 5), time);
        Assert.Equal((TimeAndSaleDataType.Bid, 400.10, 3, "NSDQ"), (bid.DataType, bid.Price, bid.Size, bid.Exch));
        Assert.Equal(("9", 400.20), (ask.Exch, ask.Price)); // an exchange the feed did not name shows its id

        l1.ProcessQuote(new Quote(new TimeSpan(10, 0, 6), 400.10, 3, 3, 400.15, 5, 3), out bid, out ask);
        Assert.Equal(string.Empty, bid.Exch); // unchanged side: nothing to show
        Assert.Equal(400.15, ask.Price);

        // A pre-market print is no part of the day's open, high and low (the limits keep the
        // pre-market's apart); its change is the special session's, against the previous close.
        l1.ProcessLimits(new Limits(0, 0, 0, 0, 450, 300, 395, 396, 396));
        l1.ProcessTrade(new Trade(new TimeSpan(8, 0, 0), 396, 50, 3, 0, 0));
        Assert.Equal((0.0, 0.0, 0.0, 1.0), (l1.Open, l1.High, l1.Low, l1.SpecialSessionNetChange));

        l1.ProcessLimits(new Limits(399, 401, 398, 0, 450, 300, 395));
        var trade = l1.ProcessTrade(new Trade(new TimeSpan(10, 0, 7), 400.15, 100, 3, 399.9, 12345));
        Assert.Equal(TradeTickType.AtAsk, trade.TickType);
        Assert.Equal(TradeTickType.BelowBid, l1.ProcessTrade(new Trade(new TimeSpan(10, 0, 8), 400.00, 10, 3, 0, 0)).TickType);
        Assert.Equal((400.00, 10, 12345L, 399.9), (l1.Last, l1.LastSize, l1.Volume, l1.VWAP));
        Assert.Equal(5.0, l1.DayChanged, 6);
        Assert.Equal(5.0 / 395 * 100, l1.DayPercentageChanged, 6);
        Assert.Null(l1.SpecialSessionNetChange); // regular hours

        // After the close, a post-market print moves the last price but not the day's high or its
        // close; its change is against the close.
        l1.ProcessLimits(new Limits(399, 401, 398, 400, 450, 300, 395));
        l1.ProcessTrade(new Trade(new TimeSpan(16, 30, 0), 402, 10, 3, 0, 0));
        Assert.Equal((402.0, 401.0, 400.0, 2.0), (l1.Last, l1.High, l1.Close, l1.SpecialSessionNetChange));
    }

    // A window's title, as the symbol title service and the windows build it: the description
    // and the currency once each after the symbol.
    // A caption asks as its symbol is set, before the data server has described the symbol: the
    // title service waits for the description rather than keeping "MSFT : ".
    [Fact]
    public async Task TheSymbolTitleNamesTheDescriptionOnce()
    {
        var l1 = NewLevel1("MSFT", []);
        var quotes = new System.Reactive.Subjects.BehaviorSubject<ILevel1DataEx>(l1);
        var market = global::DalmeTix.Tests.caltaVan.OrderRecapTests.Fake<IMarketDataProvider>.Of((m, _) => m.Name == "GetLevel1Data" ? l1 : m.Name == "GetLevel1Observable" ? quotes : null);
        var phases = global::DalmeTix.Tests.caltaVan.OrderRecapTests.Fake<global::RalvoLio.DataClient.DataServices.MarketData.IMarketDataService>.Of((m, _) =>
            m.Name == "get_ConnectionPhaseObservable" ? System.Reactive.Linq.Observable.Return(global::RalvoLio.DataClient.Connectivity.ConnectionPhase.Connected) : null);
        var titles = new List<string>();
        using var titled = new global::caltaVan.Services.SymbolTitleService(market, phases).ObserveTitle("MSFT").Subscribe(titles.Add);
        l1.InitializeSymbol(77, new DateTime(2026, 3, 2, 4, 0, 0), "NSDQ", "Microsoft", "USD", "US", false);
        quotes.OnNext(l1);

        await PortfolioAccountTotalsTests.Until(() => titles.LastOrDefault() == "MSFT : Microsoft : USD");
        Assert.Equal("MSFT : Microsoft : USD", global::caltaVan.Core.Extensions.MarketDataProviderExtensions.AsSymbolTitle(l1));
    }
}
