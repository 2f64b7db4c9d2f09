/*
 * Checks that TopListSymbolProvider asks for a watched list once, fills it by rank from dispatched
 * rows, and forgets it when its last holder is disposed. A view model built before the logon must
 * get its rows once a loopback data server takes the logon. Two more tests check that the filter
 * converter turns numeric literals into humanized text and back, including on a comma-decimal
 * culture.
 */
using System.Net;
using System.Net.Sockets;
using caltaVan.Components.TopList;
using caltaVan.Converters;
using caltaVan.Core.Settings;
using DalmeTix.Tests.caltaVanConnect;
using Microsoft.Extensions.DependencyInjection;
using MktDataProtocol;
using RalvoLio.DataClient.Authentication;
using RalvoLio.DataClient.DataServices.MarketData;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.DataClient.TopLists;
using RalvoLio.DataClient.WatchedLists;
using RalvoLio.Models.DataClient.Enums;
using RalvoLio.Models.DataClient.Interfaces;
using static DalmeTix.Tests.DataClient.PortfolioAccountTotalsTests;
using static DalmeTix.Tests.Protocol.QuotesProtocolTests;

namespace DalmeTix.Tests.DataClient;

[Collection(nameof(ConnectTestSettings))]
public class TopListTests
{
    /// <summary>
    /// A fake dispatcher that always reports itself connected. SendTopListRequest only records the
    /// request, and DispatchTopListMessage raises the event, so the test feeds rows as if the
    /// server had sent them.
    /// </summary>
    private sealed class Dispatcher : ITopListDispatcher
    {
        public readonly List<(ExchangeEnum, TopListEnum, int)> Requests = new();
        public event EventHandler<ITopList> OnTopListMessage;
        public bool Connected => true;
        public void DispatchTopListMessage(ITopList message) => OnTopListMessage?.Invoke(this, message);
        public void SendTopListRequest(ExchangeEnum exchange, TopListEnum topList, int count = 10) => Requests.Add((exchange, topList, count));
    }

    /// <summary>
    /// Every row has exchange 0, matching the key used in the provider test.
    /// </summary>
    private static TopList Row(TopListEnum list, ushort rank, string symbol)
        => new() { ListType = (byte)list, Exchange = 0, Rank = rank, Symbol = symbol };

    [Fact]
    public void A_watched_top_list_is_asked_for_once_filled_by_rank_and_dropped_with_its_last_holder()
    {
        var dispatcher = new Dispatcher();
        using var provider = new TopListSymbolProvider(dispatcher);
        var key = new TopListKey((ExchangeEnum)0, TopListEnum.MostActive);

        var first = provider[key];
        // A second holder of the same key shares the entry that the first one created.
        var second = provider[key];
        dispatcher.DispatchTopListMessage(Row(TopListEnum.MostActive, 1, "AAPL"));
        dispatcher.DispatchTopListMessage(Row(TopListEnum.MostActive, 2, "MSFT"));
        // This row belongs to another list, so the MostActive entry ignores it.
        dispatcher.DispatchTopListMessage(Row(TopListEnum.PercentChangeUp, 1, "TSLA"));
        // A second rank-1 row replaces AAPL, so the list ends as MSFT and NVDA.
        dispatcher.DispatchTopListMessage(Row(TopListEnum.MostActive, 1, "NVDA"));

        // Two holders and four rows still produce one request.
        Assert.Single(dispatcher.Requests);
        Assert.Equal(new[] { "MSFT", "NVDA" }, first.SymbolSource.Items.Select(s => s.Symbol).OrderBy(s => s));
        // Each symbol's Category is the list's name.
        Assert.All(first.SymbolSource.Items, s => Assert.Equal("MostActive", s.Category));

        first.Dispose();
        // One holder remains, so the key stays.
        Assert.Contains(key, provider.Keys);
        second.Dispose();
        Assert.DoesNotContain(key, provider.Keys);
        provider[key].Dispose();
        // A holder taken after the key was dropped asks the server again, making two requests.
        Assert.Equal(2, dispatcher.Requests.Count);
    }

    // A Top List window opened before the logon asks while the line is down (the request is
    // dropped); once the data server has taken the logon the provider asks again and the window
    // gets its rows (All, Most Active: the window's first choices). Its view model takes the provider
    // and market data the start registers.
    [Fact]
    public async Task A_list_watched_before_the_logon_is_asked_for_once_the_line_is_up()
    {
        var services = ConnectTestSettings.DataClientServices();
        var manager = services.GetRequiredService<SubscriptionManager>();
        manager.UseLegacyForOrders = true;
        // Only the construction is needed here; the returned instance is not kept.
        services.GetRequiredService<IAuthenticationService>();
        // Keeps any existing context and installs a plain SynchronizationContext when the thread
        // has none.
        SynchronizationContext.SetSynchronizationContext(SynchronizationContext.Current ?? new SynchronizationContext());
        // The view model is built before LogOn, so its first request goes out while the line is
        // down.
        using var list = new TopListViewModel(services.GetRequiredService<IMarketDataProvider>(), services.GetRequiredService<TopListSymbolProvider>(), new ComponentSettingsProvider().General);
        var listener = new TcpListener(IPAddress.Loopback, 0);
        try
        {
            using var server = await LogOn(manager, listener);
            var stream = server.GetStream();
            await Write(stream, new Symbol { SymbolTicker = "SYSMSG" });

            var request = await ReadMessage<ReqTopList>(stream);
            // The renewed request is for exchange ALL and the MostActive list.
            Assert.Equal(((byte)ExchangeEnum.ALL, (byte)TopListEnum.MostActive), (request.Exchange, request.ListType));
            // The reply repeats the request's exchange and list type so it lands in the watched
            // list.
            await Write(stream, new TopList { Exchange = request.Exchange, ListType = request.ListType, Rank = 1, Symbol = "AAPL" });
            // Until polls because rows reach the view model asynchronously.
            await Until(() => list.TopListData.Count == 1 && list.TopListData[0].Symbol == "AAPL");
        }
        finally
        {
            manager.StandardQuotes?.Disconnect();
            listener.Stop();
        }
    }

    // The grid shows its filter with humanized numbers (TopListView's display text) and the view
    // model expands what comes back; the view itself is WPF, so the two converter calls it makes are
    // driven here.
    [Fact]
    public void A_humanized_filter_reads_back_as_the_numbers_it_was_given()
    {
        var shown = NumberHumanizerConverter.HumanizeNumericLiteralsInFilter("[Volume] >= 1234L And [Volume] < 999999L");

        // Each literal loses its L suffix and appears quoted and humanized: 1234 becomes '1.234K'
        // and 999999 becomes '999.999K'. Expanding restores the exact original text.
        Assert.Equal("[Volume] >= '1.234K' And [Volume] < '999.999K'", shown);
        Assert.Equal("[Volume] >= 1234L And [Volume] < 999999L", NumberHumanizerConverter.ExpandHumanizedLiteralsInFilter(shown));
    }

    [Fact]
    public void A_humanized_filter_reads_back_on_a_comma_decimal_culture()
    {
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        // de-DE writes a comma as its decimal separator.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            var shown = NumberHumanizerConverter.HumanizeNumericLiteralsInFilter("[Volume] > 1500000L");

            // The humanized text still uses a dot, as in '1.5M', and expands back to 1500000L.
            Assert.Equal("[Volume] > '1.5M'", shown);
            Assert.Equal("[Volume] > 1500000L", NumberHumanizerConverter.ExpandHumanizedLiteralsInFilter(shown));
        }
        finally
        {
            // Restores the culture so later tests on this thread do not run under de-DE.
            System.Globalization.CultureInfo.CurrentCulture = culture;
        }
    }
}
