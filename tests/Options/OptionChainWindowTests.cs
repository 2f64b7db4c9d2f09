using System.Net;
using System.Net.Sockets;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using caltaVan.Core.Behaviors;
using caltaVan.UI.OptionChain;
using caltaVan.UI.L1Header;
using caltaVan.UI.SymbolHeaderDisplay;
using DalmeTix.Tests.caltaVan;
using DalmeTix.Tests.caltaVanConnect;
using Microsoft.Extensions.DependencyInjection;
using MktDataProtocol;
using RalvoLio.DataClient.DataServices.MarketData;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.Provider;
using RalvoLio.DataClient.Subscriptions;

using static DalmeTix.Tests.Protocol.QuotesProtocolTests;

namespace DalmeTix.Tests.Options;

// The option chain window's markup and header. The chain's and the montage's view models take WPF's
// Dispatcher, and the montage's strike rows are WPF types (brushes), none of which load here: the
// chain is made without its constructor, given the header and services its constructor gives it, and
// is handed the symbol typed in its header through its own OnHeaderSymbolChanged. A load goes as far
// as the montage's first touch of its strike rows (clearing them), so the expirations, their strikes
// and quotes are not reached; the montage's expanding is checked in its markup.
[Collection(nameof(ConnectTestSettings))]
public class OptionChainWindowTests
{
    [Fact]
    public void The_montage_opens_an_expiration_through_the_button_of_its_row_template_ties_expansion_to_IsExpanded_redraws_updated_rows_marks_the_at_the_money_strike_and_picks_its_display_mode_strike_count_and_columns()
    {
        var montage = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/OptionChain/OptionChainMontageView.xaml").Root!;
        var grid = montage.Descendants().Single(e => e.Name.LocalName == "GridControl");
        var parts = grid.Elements().Select(e => e.Name.LocalName).ToList();
        var tree = grid.Descendants().Single(e => e.Name.LocalName == "TreeListViewEx");
        // The resource a {StaticResource key} names.
        XElement Resource(string reference) => montage.Descendants().Single(e =>
            (string?)e.Attribute(XName.Get("Key", "http://schemas.microsoft.com/winfx/2006/xaml")) == Regex.Match(reference, @"^\{StaticResource (.+)\}$").Groups[1].Value);
        var selector = Resource(tree.Attribute("DataRowTemplateSelector")!.Value);
        var row = Resource(selector.Attribute("ExpirationRowTemplate")!.Value);

        Assert.Equal(nameof(OptionChainNode.IsExpanded), tree.Attribute("ExpandStateFieldName")?.Value);
        Assert.Equal("OptionChainRowTemplateSelector", selector.Name.LocalName);
        Assert.Contains(row.Descendants(), e => e.Name.LocalName == "Button" && e.Attribute("Tag")?.Value == "ExpirationExpand");
        Assert.Equal("Row.Label", SourceMarkup.BindingPath(row.Descendants().Single(e => e.Name.LocalName == "TextBlock"), "Text"));
        // The tree behaviour is attached once the grid has its tree view, so it hears its node events.
        Assert.True(parts.IndexOf("GridControl.View") < parts.IndexOf("Interaction.Behaviors"));
        Assert.Contains(grid.Descendants(), e => e.Name.LocalName == "OptionChainTreeExpandCollapseBehavior");
        // A strike row's quote arriving after it is drawn redraws it: the rows' published updates
        // reach the grid through the batched refresh behaviour.
        Assert.Equal("Rows", SourceMarkup.BindingPath(grid.Descendants().Single(e => e.Name.LocalName == "TreeListBatchedRefreshBehavior"), "Rows"));
        Assert.True(typeof(ITreeListIndexUpdateSource).IsAssignableFrom(typeof(OptionChainMontageViewModel).GetProperty("Rows")!.PropertyType));
        // The pickers of the display mode (the Classic tabs and the Compact list show only in their
        // modes) and of the strike count set the montage's DisplayMode and StrikeCount from its options.
        XElement Picker(string name) => montage.Descendants().Single(e => (string?)e.Attribute(XName.Get("Name", "http://schemas.microsoft.com/winfx/2006/xaml")) == name);
        Assert.Equal(("DisplayModeOptions", "DisplayMode", "Value", "AllowableStrikeCounts", "StrikeCount", "Value"),
            (SourceMarkup.BindingPath(Picker("DisplayModeCombo"), "ItemsSource"), SourceMarkup.BindingPath(Picker("DisplayModeCombo"), "SelectedValue"), Picker("DisplayModeCombo").Attribute("SelectedValuePath")?.Value,
             SourceMarkup.BindingPath(Picker("StrikeCountCombo"), "ItemsSource"), SourceMarkup.BindingPath(Picker("StrikeCountCombo"), "SelectedValue"), Picker("StrikeCountCombo").Attribute("SelectedValuePath")?.Value));
        // The Strike column's cells take each strike row's shading and its at-the-money border.
        var strikeCell = grid.Descendants().Single(e => e.Name.LocalName == "GridColumn" && e.Attribute("FieldName")?.Value == "Strike")
            .Descendants().Single(e => e.Name.LocalName == "Border");
        Assert.Equal(["RowData.Row.StrikeBackground", "RowData.Row.StrikeBorderBrush", "RowData.Row.StrikeBorderThickness"],
            new[] { "Background", "BorderBrush", "BorderThickness" }.Select(a => SourceMarkup.BindingPath(strikeCell, a)));
        var montageVm = LinkGroupTests.Uninitialized<OptionChainMontageViewModel>();
        Assert.Equal(Enum.GetValues<OptionChainDisplayMode>(), montageVm.DisplayModeOptions.Select(o => o.Value));
        Assert.Equal([2, 4, 6, 8, 10, 12, 14, 0], montageVm.AllowableStrikeCounts.Select(o => o.Value));
        // The column chooser shows the montage's toggle groups, a checkbox for each column's IsVisible.
        var chooser = Picker("ColumnChooser");
        var toggle = chooser.Descendants().Single(e => e.Name.LocalName == "CheckBox");
        Assert.Equal(("ColumnToggleGroups", "Title", "Columns", "Header", "IsVisible"),
            (SourceMarkup.BindingPath(chooser, "ItemsSource"), SourceMarkup.BindingPath(chooser.Descendants().First(e => e.Name.LocalName == "TextBlock"), "Text"),
             SourceMarkup.BindingPath(chooser.Descendants().Last(e => e.Name.LocalName == "ItemsControl"), "ItemsSource"),
             SourceMarkup.BindingPath(toggle, "Content"), SourceMarkup.BindingPath(toggle, "IsChecked")));
    }

    [Fact]
    public async Task A_symbol_typed_in_the_header_becomes_the_chains_symbol_and_starts_its_load_and_the_header_shows_its_quote_from_the_data_server()
    {
        var chainMarkup = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/OptionChain/OptionChainView.xaml").Root!;
        var headerMarkup = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/L1Header/L1HeaderView.xaml").Root!;
        var quote = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/SymbolHeaderDisplay/SymbolHeaderView.xaml").Root!;
        Assert.Equal("HeaderVm", SourceMarkup.BindingPath(chainMarkup.Descendants().Single(e => e.Name.LocalName == "L1HeaderView"), "DataContext"));
        Assert.Equal("Symbol", SourceMarkup.BindingPath(headerMarkup.Descendants().Single(e => e.Name.LocalName == "SymbolSearch"), "Symbol"));
        // The header shows the symbol's quote and its short sale, margin and day-trade-only state.
        foreach (var (view, property) in new[] { ("SymbolHeaderView", "SymbolHeaderVm"), ("ShortSaleRestrictionView", "ShortSaleRestrictionVm"),
                     ("MarginRequirementView", "MarginRequirementVm"), ("DayTradeOnlyView", "DayTradeOnlyVm") })
        {
            Assert.Equal(property, SourceMarkup.BindingPath(headerMarkup.Descendants().Single(e => e.Name.LocalName == view), "DataContext"));
            Assert.NotNull(typeof(L1HeaderViewModel).GetProperty(property));
        }
        Assert.All(quote.Descendants().SelectMany(e => new[] { SourceMarkup.BindingPath(e, "Text"), SourceMarkup.BindingPath(e, "Content"), SourceMarkup.BindingPath(e, "Command") }).OfType<string>(),
            path => Assert.NotNull(typeof(SymbolHeaderDisplayViewModel).GetProperty(path.Split('.')[0])));

        var services = ConnectTestSettings.DataClientServices(s => s.AddSingleton<IUIThreadScheduler>(new ImmediateUi()));
        var manager = services.GetRequiredService<SubscriptionManager>();
        var listener = new TcpListener(IPAddress.Loopback, 0);
        try
        {
            using var dataServer = await LogOn(manager, listener);
            var stream = dataServer.GetStream();
            var chain = Chain(services, manager);
            using var header = chain.HeaderVm;

            typeof(OptionChainViewModel).GetMethod("OnHeaderSymbolChanged", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(chain, ["QCH"]);

            Assert.Equal("QCH", chain.Symbol);
            Assert.Equal((true, "Loading option chain…"), (chain.Montage.IsLoading, chain.Montage.StatusText));
            Assert.Equal("QCH", (await ReadMessage<ReqOrDelLevel1or2>(stream)).Symbol);
            await Write(stream, new Symbol { SymbolCode = 7, SymbolTicker = "QCH", Exchange = "NASDAQ" });
            await Write(stream, new Trade { symc = 7, price = 1_005_000, size = 100 });
            await Locates.LocatorFlowTests.WaitUntil(() => header.SymbolHeaderVm.Price?.Value == 100.5m);
        }
        finally
        {
            manager.StandardQuotes?.Disconnect();
            listener.Stop();
        }
    }

    // The chain as its constructor makes it, less the Dispatcher: its header fed by its symbol
    // subject, its montage and the data client's market data service.
    private static OptionChainViewModel Chain(IServiceProvider services, SubscriptionManager manager)
    {
        var montage = LinkGroupTests.Uninitialized<OptionChainMontageViewModel>();
        typeof(OptionChainMontageViewModel).GetField("_underlyingSubscription", BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(montage, new SerialDisposable());
        var chain = LinkGroupTests.Uninitialized<OptionChainViewModel>();
        var symbols = new Subject<string>();
        var header = new L1HeaderViewModel(services.GetService<IDayTradingExclusionListProvider>(), manager.MarketDataProvider, symbols);
        foreach (var (field, value) in new (string, object)[] { ("_symbolSubject", symbols), ("<HeaderVm>k__BackingField", header), ("<Montage>k__BackingField", montage),
                     ("_marketDataService", services.GetRequiredService<IMarketDataService>()), ("_chainLoadTask", Task.CompletedTask) })
            typeof(OptionChainViewModel).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(chain, value);
        return chain;
    }
}
