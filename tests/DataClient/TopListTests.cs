using MktDataProtocol;
using RalvoLio.DataClient.TopLists;
using RalvoLio.DataClient.WatchedLists;
using RalvoLio.Models.DataClient.Enums;
using RalvoLio.Models.DataClient.Interfaces;

namespace DalmeTix.Tests.DataClient;

public class TopListTests
{
    private sealed class Dispatcher : ITopListDispatcher
    {
        public readonly List<(ExchangeEnum, TopListEnum, int)> Requests = new();
        public event EventHandler<ITopList> OnTopListMessage;
        public bool Connected => true;
        public void DispatchTopListMessage(ITopList message) => OnTopListMessage?.Invoke(this, message);
        public void SendTopListRequest(ExchangeEnum exchange, TopListEnum topList, int count = 10) => Requests.Add((exchange, topList, count));
    }

    private static TopList Row(TopListEnum list, ushort rank, string symbol)
        => new() { ListType = (byte)list, Exchange = 0, Rank = rank, Symbol = symbol };

    [Fact]
    public void A_watched_top_list_is_asked_for_once_filled_by_rank_and_dropped_with_its_last_holder()
    {
        var dispatcher = new Dispatcher();
        using var provider = new TopListSymbolProvider(dispatcher);
        var key = new TopListKey((ExchangeEnum)0, TopListEnum.MostActive);

        var first = provider[key];
        var second = provider[key];
        dispatcher.DispatchTopListMessage(Row(TopListEnum.MostActive, 1, "AAPL"));
        dispatcher.DispatchTopListMessage(Row(TopListEnum.MostActive, 2, "MSFT"));
        dispatcher.DispatchTopListMessage(Row(TopListEnum.PercentChangeUp, 1, "TSLA"));
        dispatcher.DispatchTopListMessage(Row(TopListEnum.MostActive, 1, "NVDA"));

        Assert.Single(dispatcher.Requests);
        Assert.Equal(new[] { "MSFT", "NVDA" }, first.SymbolSource.Items.Select(s => s.Symbol).OrderBy(s => s));
        Assert.All(first.SymbolSource.Items, s => Assert.Equal("MostActive", s.Category));

        first.Dispose();
        Assert.Contains(key, provider.Keys);
        second.Dispose();
        Assert.DoesNotContain(key, provider.Keys);
        provider[key].Dispose();
        Assert.Equal(2, dispatcher.Requests.Count);
    }
}
