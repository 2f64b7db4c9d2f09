using System.Net;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using BaseUtils;
using caltaVan.Services;
using caltaVan.UI.Level2View;
using caltaVan.UI.Ticket;
using DalmeTix.Tests.caltaVan;
using caltaVan.UI.MicrostructureFeed;
using Microsoft.Extensions.DependencyInjection;
using MktDataProtocol;
using MktDataProtocol.LegacyQuotesProtocol;
using RalvoLio.DataClient;
using RalvoLio.DataClient.Extensions;
using RalvoLio.DataClient.Subscriptions;

using static DalmeTix.Tests.Protocol.QuotesProtocolTests;

namespace DalmeTix.Tests.caltaVanConnect;

// The level 2 book of a symbol as the book service builds it from the makers a data server of the
// test's own sends.
[Collection(nameof(ConnectTestSettings))]
public class Level2BookTests
{
    internal static Maker Maker(string mmid, uint bid, uint bidSize, uint ask, uint askSize) => new()
    {
        symc = 7, bid = bid, bidSize = bidSize, ask = ask, askSize = askSize,
        mmid = BitConverter.ToUInt32(System.Text.Encoding.ASCII.GetBytes(mmid.PadRight(4, '\0'))),
    };

    // The data client logged on to a data server of the test's own: the test is given the
    // client's subscription manager and the server's side of the line.
    internal static async Task OnDataServer(Func<SubscriptionManager, NetworkStream, Task> test)
    {
        var services = ConnectTestSettings.DataClientServices();
        var manager = services.GetRequiredService<SubscriptionManager>();
        var listener = new TcpListener(IPAddress.Loopback, 0);
        try
        {
            using var server = await LogOn(manager, listener);
            await test(manager, server.GetStream());
        }
        finally
        {
            manager.StandardQuotes?.Disconnect();
            listener.Stop();
        }
    }

    [Fact]
    public Task Makers_are_merged_into_price_levels_and_every_quote_is_counted() => OnDataServer(async (manager, stream) =>
    {
        var book = new Level2BookService(manager.MarketDataProvider);
        var full = book.ObserveBook("MSFT", TimeSpan.FromMilliseconds(20))
            .FirstAsync(snapshot => snapshot.QuoteUpdateCount == 4)
            .Timeout(TimeSpan.FromSeconds(10))
            .ToTask();

        await Task.Delay(200);
        await Write(stream, new Symbol { SymbolCode = 7, SymbolTicker = "MSFT", Exchange = "NASDAQ" });
        await Write(stream, Maker("ARCA", 1_000_000, 300, 1_000_500, 200));
        await Write(stream, Maker("NSDQ", 1_000_000, 100, 1_001_000, 400));
        await Write(stream, Maker("EDGX", 999_900, 50, 0, 0));
        // A maker's later quote replaces its earlier one.
        await Write(stream, Maker("EDGX", 999_800, 70, 0, 0));

        var snapshot = await full;
        Assert.Equal(new[] { new PriceLevel(100.0, 400, 2), new PriceLevel(99.98, 70, 1) }, snapshot.Bids);
        Assert.Equal(new[] { new PriceLevel(100.05, 200, 1), new PriceLevel(100.1, 400, 1) }, snapshot.Asks);

        var ladder = Level2BookService.ToBookLadderSnapshot(snapshot, 1);
        Assert.Equal((100.05, 100.0, 400u), (ladder.Asks.Single().Price, ladder.Bids.Single().Price, ladder.MaxSize));
    });

    // A symbol already quoted when its book opens: the data server named its code once, before the
    // book existed, and its makers still reach the book.
    [Fact]
    public Task A_book_opened_after_the_symbols_code_came_takes_its_makers() => OnDataServer(async (manager, stream) =>
    {
        await Write(stream, new Symbol { SymbolCode = 7, SymbolTicker = "MSFT", Exchange = "NASDAQ" });
        await DataClient.PortfolioAccountTotalsTests.Until(() => (manager.MarketDataProvider.GetLevel1Data("MSFT", false) as Level1Data)?.SymbolCode == 7);

        var book = new Level2BookService(manager.MarketDataProvider);
        var full = book.ObserveBook("MSFT", TimeSpan.FromMilliseconds(20))
            .FirstAsync(snapshot => snapshot.Bids.Count > 0)
            .Timeout(TimeSpan.FromSeconds(5))
            .ToTask();
        await Task.Delay(200);
        await Write(stream, Maker("ARCA", 1_000_000, 300, 1_000_500, 200));

        Assert.Equal((100.0, 100.05), ((await full).BestBid, (await full).BestAsk));
    });

    // The ticket's market maker list: its Show LULD setting takes the limit-band quote off the list
    // it already shows, and puts it back, with no new quote from the data server.
    [Fact]
    public Task Show_LULD_narrows_the_market_makers_shown() => OnDataServer(async (manager, stream) =>
    {
        var settings = new TicketSettingsViewModel();
        using var level2 = new Level2ViewModel(manager.MarketDataProvider, new ImmediateUi(), settings, Observable.Return("MSFT"));
        await Task.Delay(200);
        await Write(stream, new Symbol { SymbolCode = 7, SymbolTicker = "MSFT", Exchange = "NASDAQ" });
        await Write(stream, Maker("ARCA", 1_000_000, 300, 1_000_500, 200));
        await Write(stream, Maker("LULD", 900_000, 0, 1_100_000, 0));
        string[] Makers() => level2.MakerBidSide.ToList().Select(q => q.MMID).ToArray();
        await DataClient.PortfolioAccountTotalsTests.Until(() => Makers().Length == 2);

        settings.ShowLULD = false;
        await DataClient.PortfolioAccountTotalsTests.Until(() => Makers().Length == 1);
        Assert.Equal(new[] { "ARCA" }, Makers());
        settings.ShowLULD = true;
        await DataClient.PortfolioAccountTotalsTests.Until(() => Makers().Length == 2);
    });
}
