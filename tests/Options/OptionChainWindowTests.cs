using System.Net;
using System.Net.Sockets;
using System.Reactive.Subjects;
using caltaVan.UI.L1Header;
using caltaVan.UI.SymbolHeaderDisplay;
using DalmeTix.Tests.caltaVan;
using DalmeTix.Tests.caltaVanConnect;
using Microsoft.Extensions.DependencyInjection;
using MktDataProtocol;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.Provider;
using RalvoLio.DataClient.Subscriptions;

using static DalmeTix.Tests.Protocol.QuotesProtocolTests;

namespace DalmeTix.Tests.Options;

// The option chain window's markup and header. The chain's and the montage's view models take WPF's
// Dispatcher and the montage's strike rows WPF brushes, none of which load here: the montage's
// expanding is checked in its markup (the tree behaviour is attached once the grid has its tree
// view, so it hears every expiration's node events), and the header is built as the chain builds
// it, with the symbol stream the chain feeds once it takes the header's symbol.
[Collection(nameof(ConnectTestSettings))]
public class OptionChainWindowTests
{
    [Fact]
    public void The_montage_attaches_its_behaviours_once_its_grid_has_the_tree_view()
    {
        var grid = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/OptionChain/OptionChainMontageView.xaml").Root!
            .Descendants().Single(e => e.Name.LocalName == "GridControl");
        var parts = grid.Elements().Select(e => e.Name.LocalName).ToList();

        Assert.True(parts.IndexOf("GridControl.View") < parts.IndexOf("Interaction.Behaviors"));
        Assert.Contains(grid.Descendants(), e => e.Name.LocalName == "OptionChainTreeExpandCollapseBehavior");
    }

    [Fact]
    public async Task A_symbol_typed_in_the_header_is_the_headers_symbol_and_the_header_shows_its_quote_from_the_data_server()
    {
        var chain = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/OptionChain/OptionChainView.xaml").Root!;
        var header = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/L1Header/L1HeaderView.xaml").Root!;
        var quote = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/SymbolHeaderDisplay/SymbolHeaderView.xaml").Root!;
        Assert.Equal("HeaderVm", SourceMarkup.BindingPath(chain.Descendants().Single(e => e.Name.LocalName == "L1HeaderView"), "DataContext"));
        Assert.Equal("Symbol", SourceMarkup.BindingPath(header.Descendants().Single(e => e.Name.LocalName == "SymbolSearch"), "Symbol"));
        Assert.Equal("SymbolHeaderVm", SourceMarkup.BindingPath(header.Descendants().Single(e => e.Name.LocalName == "SymbolHeaderView"), "DataContext"));
        Assert.All(quote.Descendants().SelectMany(e => new[] { SourceMarkup.BindingPath(e, "Text"), SourceMarkup.BindingPath(e, "Content"), SourceMarkup.BindingPath(e, "Command") }).OfType<string>(),
            path => Assert.NotNull(typeof(SymbolHeaderDisplayViewModel).GetProperty(path.Split('.')[0])));

        var services = ConnectTestSettings.DataClientServices(s => s.AddSingleton<IUIThreadScheduler>(new ImmediateUi()));
        var manager = services.GetRequiredService<SubscriptionManager>();
        var listener = new TcpListener(IPAddress.Loopback, 0);
        try
        {
            using var server = await LogOn(manager, listener);
            var stream = server.GetStream();
            using var symbols = new Subject<string>();
            using var headerVm = new L1HeaderViewModel(services.GetService<IDayTradingExclusionListProvider>(), manager.MarketDataProvider, symbols);
            headerVm.Symbol = "QCH";
            symbols.OnNext(headerVm.Symbol);
            Assert.Equal("QCH", (await ReadMessage<ReqOrDelLevel1or2>(stream)).Symbol);
            await Write(stream, new Symbol { SymbolCode = 7, SymbolTicker = "QCH", Exchange = "NASDAQ" });
            await Write(stream, new Trade { symc = 7, price = 1_005_000, size = 100 });

            await Locates.LocatorFlowTests.WaitUntil(() => headerVm.SymbolHeaderVm.Price?.Value == 100.5m);
        }
        finally
        {
            manager.StandardQuotes?.Disconnect();
            listener.Stop();
        }
    }
}
