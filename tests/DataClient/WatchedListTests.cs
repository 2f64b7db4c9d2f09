/*
 * Checks WatchedLevel1DataProvider over a top list fed through a TopListDispatcher, with a fake
 * market data provider. The fake answers GetLevel1Observable with one Subject per symbol, made on
 * first ask, and records every other call as its name and symbol. The list of calls therefore
 * shows which symbols were subscribed or released and how often.
 */
using System.Reactive.Subjects;
using DynamicData;
using MktDataProtocol;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.DataClient.TopLists;
using RalvoLio.DataClient.WatchedLists;
using RalvoLio.Models.DataClient.Enums;
using RalvoLio.Models.DataClient.Interfaces;
using static DalmeTix.Tests.caltaVan.OrderRecapTests;

namespace DalmeTix.Tests.DataClient;

public class WatchedListTests
{
    [Fact]
    public void Watched_top_list_symbols_are_subscribed_once_hand_their_level1_rows_and_are_released_when_they_leave()
    {
        var calls = new List<string>();
        var feeds = new Dictionary<string, Subject<ILevel1DataEx>>();
        var market = Fake<IMarketDataProvider>.Of((m, a) =>
        {
            var symbol = (string)a![0]!;
            if (m.Name == "GetLevel1Observable")
                return feeds.TryGetValue(symbol, out var feed) ? feed : feeds[symbol] = new Subject<ILevel1DataEx>();
            calls.Add($"{m.Name} {symbol}");
            return null;
        });
        var dispatcher = new TopListDispatcher(null!);
        using var lists = new TopListSymbolProvider(dispatcher);
        var topList = lists[new TopListKey((ExchangeEnum)0, TopListEnum.MostActive)];
        using var watched = new WatchedLevel1DataProvider<string>(market, topList);

        dispatcher.DispatchTopListMessage(new TopList { ListType = (byte)TopListEnum.MostActive, Rank = 1, Symbol = "AAPL" });
        dispatcher.DispatchTopListMessage(new TopList { ListType = (byte)TopListEnum.MostActive, Rank = 2, Symbol = "MSFT" });
        // A fake level1 whose Symbol is MSFT and whose other members return null.
        var quote = Fake<ILevel1DataEx>.Of((m, _) => m.Name == "get_Symbol" ? "MSFT" : null);
        feeds["MSFT"].OnNext(quote);
        // The quote is pushed twice but the row count stays at one, so a repeated update replaces
        // the row.
        feeds["MSFT"].OnNext(quote);

        Assert.Equal(new[] { "SubscribeSymbolLevel1 AAPL", "SubscribeSymbolLevel1 MSFT" }, calls);
        // Rows are keyed by (category, symbol).
        Assert.Same(quote, watched.WatchedL1Data.Lookup(("MostActive", "MSFT")).Value.Data);
        Assert.Equal(1, watched.WatchedL1Data.Count);

        // MSFT takes rank 1 and AAPL leaves the list: AAPL is unsubscribed, MSFT stays subscribed once.
        dispatcher.DispatchTopListMessage(new TopList { ListType = (byte)TopListEnum.MostActive, Rank = 1, Symbol = "MSFT" });
        // An empty symbol at rank 2 clears that rank and leaves only MSFT at rank 1.
        dispatcher.DispatchTopListMessage(new TopList { ListType = (byte)TopListEnum.MostActive, Rank = 2, Symbol = "" });
        Assert.Equal("UnsubscribeSymbolLevel1 AAPL", calls.Last());
        // Three calls in all: MSFT's move from rank 2 to rank 1 brings no second subscribe.
        Assert.Equal(3, calls.Count);

        // Disposing the watcher releases MSFT, and disposing the list's only holder removes its
        // key.
        watched.Dispose();
        topList.Dispose();
        Assert.Equal("UnsubscribeSymbolLevel1 MSFT", calls.Last());
        Assert.Empty(lists.Keys);
    }
}
