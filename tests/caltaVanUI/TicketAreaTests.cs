using System.Reactive.Concurrency;
using System.Reactive.Subjects;
using System.Xml.Linq;
using BaseUtils.Markets;
using caltaVan.UI.DayTradeOnly;
using caltaVan.UI.Level2View;
using caltaVan.UI.MarginRequirements;
using caltaVan.UI.NewOrderTicket;
using caltaVan.UI.PositionDisplay;
using caltaVan.UI.ShortSaleRestriction;
using caltaVan.UI.SymbolHeaderDisplay;
using caltaVan.UI.Ticket;
using DalmeTix.Tests.caltaVan;
using DynamicData.Kernel;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient;
using RalvoLio.DataClient.DataServices.Accounts;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Accounts;
using RalvoLio.Models.DataClient.Interfaces;
using static DalmeTix.Tests.caltaVan.OrderRecapTests;

namespace DalmeTix.Tests.caltaVanUI;

// The margin and short-sale panels find their services through the process-wide ServicesProvider,
// so these tests run alone.
[CollectionDefinition(nameof(TicketAreaTests), DisableParallelization = true)]
public class TicketAreaCollection { }

[Collection(nameof(TicketAreaTests))]
public class TicketAreaTests
{
    private sealed record Quote(TimeSpan Time, double Bid, int BidSize, byte BidExch, double Ask, int AskSize, byte AskExch, byte Condition = 0, byte Flags = 0) : IQuote;
    private sealed record Trade(TimeSpan Time, double Price, int Size, byte Market = 0, byte Flags = 0, byte Condition = 0, double VWAP = 0, long Volume = 0) : ITrade;

    // Runs the view models' UI-thread work at once on the calling thread.
    private sealed class UiScheduler : LocalScheduler, IUIThreadScheduler
    {
        public override IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
            => Scheduler.Immediate.Schedule(state, dueTime, (_, s) => action(this, s));
    }

    private static Level1Data Level1(string symbol, bool shortRestricted = false)
    {
        var l1 = new Level1Data(symbol, (_, _) => { }, new ExchangeProvider(), new DateTimeProvider());
        l1.InitializeSymbol(1, new DateTime(2026, 3, 2, 4, 0, 0), "NSDQ", symbol, "USD", "US", shortRestricted);
        return l1;
    }

    // The ticket's time-and-sales panel (its view model builds the ticket settings, which load the
    // WinForms hot key decks) reads the list the symbol's level 1 data keeps.
    [Fact]
    public void Level1DataKeepsTheTimeAndSalesEntriesThePanelShows()
    {
        var l1 = Level1("MSFT");

        l1.ProcessQuote(new Quote(new TimeSpan(10, 0, 1), 400.10, 3, 0, 400.20, 5, 0), out _, out _);
        l1.ProcessQuote(new Quote(new TimeSpan(10, 0, 2), 400.10, 3, 0, 400.30, 5, 0), out _, out _);
        l1.ProcessTrade(new Trade(new TimeSpan(10, 0, 3), 400.25, 300));

        // The second quote changed only the ask, so it gives one entry; oldest first.
        Assert.Equal(new[] { TimeAndSaleDataType.Bid, TimeAndSaleDataType.Ask, TimeAndSaleDataType.Ask, TimeAndSaleDataType.Trade },
                     l1.TimeAndSales.Items.Select(t => t.DataType));
        var trade = l1.TimeAndSales.Items.Last();
        Assert.Equal((400.25, 300, TradeTickType.Inside), (trade.Price, trade.Size, trade.TickType));
        Assert.Equal(4, l1.TimeAndSales.Items.Select(t => t.Id).Distinct().Count());
    }

    [Fact]
    public void ShortSaleRestrictionFollowsTheSymbolsLevel1Data()
    {
        var restricted = Level1("AAA", shortRestricted: true);
        var free = Level1("BBB");
        var feeds = new Dictionary<string, Subject<ILevel1DataEx>> { ["AAA"] = new(), ["BBB"] = new() };
        var market = Fake<IMarketDataProvider>.Of((m, a) => m.Name == "GetLevel1Observable" ? feeds[(string)a![0]!] : null);
        ServicesProvider.Services = new ServiceCollection().AddSingleton(market).BuildServiceProvider();
        var symbols = new Subject<string>();
        using var vm = new ShortSaleRestrictionViewModel(new UiScheduler(), symbols);

        symbols.OnNext("AAA");
        feeds["AAA"].OnNext(restricted);
        Assert.True(vm.IsShortSaleRestricted);

        // A new symbol drops the old feed: its later quotes no longer count.
        symbols.OnNext("BBB");
        Assert.False(vm.IsShortSaleRestricted);
        feeds["AAA"].OnNext(restricted);
        feeds["BBB"].OnNext(free);
        Assert.False(vm.IsShortSaleRestricted);
    }

    [Fact]
    public async Task MarginRequirementsLoadOncePerCooldownAndEmptyWhenTheServiceHasNone()
    {
        var asked = new List<(string Account, string Symbol)>();
        Optional<MarginRequirements> answer = new MarginRequirements(10m, 20m, 30m, 25m, 500m, 1000m, 4200);
        Task<Optional<MarginRequirements>> pending = null;
        var account = Fake<IPortfolioAccount>.Of((m, _) => m.Name == "get_Account" ? "ACC1" : null);
        var accounts = Fake<IPortfolioAccountProvider>.Of((m, _) => m.Name == "get_CurrentAccount" ? account : null);
        var data = Fake<IAccountDataService>.Of((m, a) =>
        {
            asked.Add(((string)a![0]!, (string)a[1]!));
            return pending ?? Task.FromResult(answer);
        });
        ServicesProvider.Services = new ServiceCollection().AddSingleton(accounts).AddSingleton(data).BuildServiceProvider();
        var symbols = new Subject<string>();
        using var vm = new MarginRequirementViewModel(symbols);

        await vm.LoadCommand.ExecuteAsync(null);
        Assert.Empty(asked);

        symbols.OnNext("MSFT");
        await vm.LoadCommand.ExecuteAsync(null);
        await vm.LoadCommand.ExecuteAsync(null);
        Assert.Equal(new[] { ("ACC1", "MSFT") }, asked);
        Assert.Equal(20m, vm.Margins.LongPrice);
        Assert.Equal(4200, vm.Margins.Volume);

        // Another symbol clears the figures and lifts the cooldown; no answer leaves them empty.
        answer = Optional<MarginRequirements>.None;
        symbols.OnNext("IBM");
        Assert.Null(vm.Margins.LongPrice);
        await vm.LoadCommand.ExecuteAsync(null);
        Assert.Equal(("ACC1", "IBM"), asked[^1]);
        Assert.Null(vm.Margins.ShortPrice);

        // An answer that comes after another symbol was given is not shown for it, and that
        // symbol's own load is not held back.
        symbols.OnNext("AAPL");
        var late = new TaskCompletionSource<Optional<MarginRequirements>>();
        pending = late.Task;
        var loading = vm.LoadCommand.ExecuteAsync(null);
        pending = null;
        symbols.OnNext("TSLA");
        late.SetResult(new MarginRequirements(10m, 20m, 30m, 25m, 500m, 1000m, 4200));
        await loading;
        Assert.Null(vm.Margins.LongPrice);
        await vm.LoadCommand.ExecuteAsync(null);
        Assert.Equal(("ACC1", "TSLA"), asked[^1]);

        // Nor is a failure that comes after another symbol was given.
        symbols.OnNext("AAPL");
        var failing = new TaskCompletionSource<Optional<MarginRequirements>>();
        pending = failing.Task;
        loading = vm.LoadCommand.ExecuteAsync(null);
        pending = null;
        symbols.OnNext("MSFT");
        failing.SetException(new TimeoutException());
        await loading;
        await vm.LoadCommand.ExecuteAsync(null);
        Assert.Equal(("ACC1", "MSFT"), asked[^1]);
    }

    // WPF does not load here, so the tickets' markup is read as XML.
    private static XElement View(string path) => SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/" + path).Root!;

    // The paths bound under one data context: an element that sets its own DataContext, and a
    // content template, start another; a binding to a named element leaves it.
    private static IEnumerable<string> Paths(XElement element) =>
        element.Attributes().Where(a => a.Name.LocalName == "DataContext" || element.Attribute("DataContext") == null)
            .Where(a => !a.Value.Contains("ElementName="))
            .Select(a => SourceMarkup.BindingPath(element, a.Name.LocalName)).OfType<string>()
            .Concat(element.Attribute("DataContext") == null
                ? element.Elements().Where(e => e.Name.LocalName != "DataTemplate").SelectMany(Paths) : []);

    private static bool Names(Type type, string path) =>
        path.Split('.').All(part => (type = type?.GetProperty(part)?.PropertyType!) != null);

    private static XElement Named(XElement root, string name) =>
        root.Descendants().Single(e => e.Attributes().Any(a => a.Name.LocalName == "Name" && a.Value == name));

    [Fact]
    public void TheTicketsMarkupBindsWhatTheTicketViewModelOffers()
    {
        var ticket = View("Ticket/TicketView.xaml");
        var position = View("PositionDisplay/PositionDisplayView.xaml");
        Assert.All(Paths(ticket), p => Assert.True(Names(typeof(TicketViewModel), p), p));
        Assert.All(Paths(position), p => Assert.True(Names(typeof(PositionDisplayViewModel), p), p));

        // Buy, Sell and Short hand OrderButton the sides it reads; the confirmation sends through
        // ConfirmationCommand while an order waits; MsgPayload shows the result.
        var sides = ticket.Descendants().Where(e => e.Attribute("Command")?.Value == "{Binding OrderButtonCommand}")
            .Select(e => SideHelpers.GetStringToFixSide(e.Attribute("CommandParameter")!.Value));
        Assert.Equal(new[] { FixSide.Buy, FixSide.Sell, FixSide.ShortHilite }, sides);
        var confirmation = ticket.Descendants().Single(e => e.Name.LocalName == "OrderConfirmation");
        Assert.Equal(("ConfirmationCommand", "ConfirmingOrder", "OrderPlacementRequest"),
            (SourceMarkup.BindingPath(confirmation, "ConfirmationCommand"), SourceMarkup.BindingPath(confirmation, "Visibility"),
             SourceMarkup.BindingPath(confirmation, "OrderPlacementRequest")));
        Assert.Equal("MsgPayload", SourceMarkup.BindingPath(ticket.Descendants().Single(e => e.Name.LocalName == "SnackBar"), "Payload"));

        // The arrow keys' behaviour is attached over the ticket's nine number boxes, on while the
        // settings' UseLeftRightArrowKeyForQtyChange says so, stepping the price of the order type.
        var keys = ticket.Descendants().Single(e => e.Name.LocalName == "QuantityKeyboardBehavior");
        Assert.Equal(("TicketSettingsVM.UseLeftRightArrowKeyForQtyChange", "OrderType"), (SourceMarkup.BindingPath(keys, "EnableBehavior"), SourceMarkup.BindingPath(keys, "OrderType")));
        var boxes = keys.Attributes().Where(a => a.Name.LocalName.EndsWith("Control"))
            .Select(a => Named(ticket, System.Text.RegularExpressions.Regex.Match(a.Value, @"\{Binding ElementName=(\w+)\}").Groups[1].Value).Name.LocalName);
        Assert.Equal(9, boxes.Count(box => box is "IntNumberBox" or "DecimalNumberBox"));

        // The confirmation's template hands the command "send" (anything else drops the order).
        var theme = SourceMarkup.Read("012_caltaVan/src/caltaVan/Themes/Generic.xaml").Root!.Elements()
            .Single(e => e.Attribute("TargetType")?.Value == "{x:Type confirmation:OrderConfirmation}");
        Assert.Contains(theme.Descendants(), e => e.Attribute("Content")?.Value == "Confirm" && e.Attribute("CommandParameter")?.Value == "send");
        // A trailing stop's confirmation shows the quote and initial stop the control works out for it.
        var trail = theme.Descendants().Single(e => (string?)e.Attribute(XName.Get("Name", "http://schemas.microsoft.com/winfx/2006/xaml")) == "TrailStopDetails");
        Assert.Equal(["LastPrice", "InitialStopPrice"], trail.Elements().Select(e => SourceMarkup.BindingPath(e, "Text")));
        // The confirmation shows the order it is to send: the request's side (a short sale kept as
        // ShortHilite for it), quantity and type, which the ticket's fields do not all show (a hot key sets the side).
        var order = theme.Descendants().Single(e => (string?)e.Attribute(XName.Get("Name", "http://schemas.microsoft.com/winfx/2006/xaml")) == "OrderText")
            .Descendants().Where(e => e.Name.LocalName == "Binding").Select(e => e.Attribute("Path")!.Value).ToList();
        Assert.Equal(["OrderPlacementRequest.Side", "OrderPlacementRequest.Quantity.Quantity", "OrderPlacementRequest.OrderType"], order);
        Assert.All(order, p => Assert.True(Names(typeof(TicketViewModel), p), p));
        var shown = theme.Descendants().Single(e => e.Attribute("TargetName")?.Value == "TrailStopDetails").Parent!;
        Assert.Equal(("OrderPlacementRequest.OrderType", FixOrderType.TrailingStop), (SourceMarkup.BindingPath(shown, "Binding"), Enum.Parse<FixOrderType>(shown.Attribute("Value")!.Value)));
        // A range order's legs, which the control works out for a range order only and keeps for the
        // orders after it, show only while the order is a range order.
        var range = theme.Descendants().Single(e => e.Attribute("Text")?.Value == "{TemplateBinding RangeDetails}");
        Assert.Equal("Collapsed", range.Attribute("Visibility")?.Value);
        var rangeShown = theme.Descendants().Single(e => e.Attribute("TargetName")?.Value == (string?)range.Attribute(XName.Get("Name", "http://schemas.microsoft.com/winfx/2006/xaml"))).Parent!;
        Assert.Equal(("OrderPlacementRequest.OrderType", FixOrderType.Range), (SourceMarkup.BindingPath(rangeShown, "Binding"), Enum.Parse<FixOrderType>(rangeShown.Attribute("Value")!.Value)));
    }

    [Fact]
    public void TheNewOrderTicketHostsItsMarketDataInTheLayoutItsCodeReads()
    {
        var view = View("NewOrderTicket/NewOrderTicketView.xaml");
        var host = Named(view, "CombinedHost");
        Assert.All(Paths(view), p => Assert.True(Names(typeof(NewOrderTicketViewModel), p), p));
        Assert.Equal("TicketVM", SourceMarkup.BindingPath(host, "Content"));

        // ApplyLayoutFromViewModel: the template's grid has the left part, the splitter and Time & Sales
        // in its three columns; the left part has depth chart, splitter and Level 2 in its three rows.
        var main = host.Descendants().First(e => e.Name.LocalName == "Grid");
        Assert.Equal(3, main.Descendants().First(e => e.Name.LocalName == "Grid.ColumnDefinitions").Elements().Count());
        var left = Named(host, "PartLeft");
        Assert.Equal(main, left.Parent);
        Assert.Equal(3, left.Elements().First(e => e.Name.LocalName == "Grid.RowDefinitions").Elements().Count());
        Assert.Equal("1", Named(main, "SplitterVertical").Attribute("Grid.Column")!.Value);
        Assert.Equal(("Level2VM", "TimeAndSalesVM", "Symbol"),
            (SourceMarkup.BindingPath(Named(left, "Level2"), "DataContext"), SourceMarkup.BindingPath(Named(main, "TimeAndSales"), "DataContext"),
             SourceMarkup.BindingPath(Named(left, "DepthChart"), "Symbol")));
        var template = host.Descendants().Single(e => e.Name.LocalName == "DataTemplate");
        Assert.All(template.Elements().SelectMany(Paths), p => Assert.True(Names(typeof(TicketViewModel), p), p));

        // The ticket's settings, over the window's view model: each box follows the settings property
        // of its name, which the ticket's panels follow (the depth chart's cumulative curve, Level 2's
        // headers, LULD quotes, sizes in lots, the Replace/Cancel Last buttons, confirmations and increments among
        // them); the deck selector picks the deck the ticket's
        // hot keys come from, and the theme box sets the Level 2 theme each label names.
        var settings = View("Ticket/TicketSettingsView.xaml").Elements().Single();
        Assert.Equal("TicketVM.TicketSettingsVM", SourceMarkup.BindingPath(settings, "DataContext"));
        Assert.True(Names(typeof(NewOrderTicketViewModel), "TicketVM.TicketSettingsVM"));
        Assert.All(settings.Elements().SelectMany(Paths), p => Assert.True(Names(typeof(TicketSettingsViewModel), p), p));
        Assert.Equal([("DisplayOrderEntry", "DisplayOrderEntry"), ("DisplayPositionBar", "DisplayPositionBar"), ("DisplayHotKeyDeck", "DisplayHotKeyDeck"),
                      ("TimeInSales", "DisplayTimeInSales"), ("DisplayDepthChart", "DisplayDepthChart"), ("CumulativeDepthChart", "IsCumulative"), ("DisplayMMaker", "DisplayLevel2MMaker"),
                      ("ShowLevel2Header", "ShowLevel2Header"), ("ShowLULD", "ShowLULD"), ("MMakerSizesInLots", "DisplayMarketMakerSizesInLots"),
                      ("ShowTimeSalesHeader", "ShowTimeSalesHeader"), ("AbbreviatedPositionLabels", "UseAbbreviatedPositionLabels"), ("DisplayReplaceLast", "DisplayReplaceLastButton"),
                      ("DisplayCancelLast", "DisplayCancelLastButton"), ("ConfirmOrderPlacement", "ConfirmOrderPlacement"), ("ConfirmRplLast", "ConfirmRplLast"),
                      ("ConfirmCxlLast", "ConfirmCxlLast"), ("ArrowKeysForQty", "UseLeftRightArrowKeyForQtyChange")],
            settings.Elements().Where(e => e.Name.LocalName == "CheckBox").Select(box => (box.Attributes().Single(a => a.Name.LocalName == "Name").Value, SourceMarkup.BindingPath(box, "IsChecked"))));
        Assert.Equal(("QuantityIncrement", "PriceIncrement"), (SourceMarkup.BindingPath(Named(settings, "QuantityIncrement"), "Value"), SourceMarkup.BindingPath(Named(settings, "PriceIncrement"), "Value")));
        var deck = Named(settings, "HotKeyDeck");
        Assert.Equal(("HotKeyDecks", "SelectedHotKeyDeck"), (SourceMarkup.BindingPath(deck, "ItemsSource"), SourceMarkup.BindingPath(deck, "SelectedItem")));
        var theme = Named(settings, "Level2Theme");
        Assert.Equal(("Tag", "CurrentTheme"), (theme.Attribute("SelectedValuePath")?.Value, SourceMarkup.BindingPath(theme, "SelectedValue")));
        Assert.Equal([("NewZP", "{x:Static level2:L2ColorTheme.NewDalmeTix}"), ("OldClassic", "{x:Static level2:L2ColorTheme.OldClassic}"), ("SterlingGreen", "{x:Static level2:L2ColorTheme.SterlingGreen}")],
            theme.Elements().Select(item => (SourceMarkup.BindingPath(item, "Content"), item.Attribute("Tag")?.Value)));

        // The Level 2 view's grids take the bid and ask sides.
        var level2 = View("Level2View/DevExLevel2View.xaml");
        Assert.All(Paths(level2), p => Assert.True(Names(typeof(Level2ViewModel), p), p));
        Assert.Equal(("MakerBidSide", "MakerAskSide"), (SourceMarkup.BindingPath(Named(level2, "BidGrid"), "ItemsSource"), SourceMarkup.BindingPath(Named(level2, "AskGrid"), "ItemsSource")));
    }

    [Fact]
    public void TheTicketPlacesItsQuotePanelsAndItsClickedPricesReachTheirCommands()
    {
        // The symbol header and the margin, short-sale-restriction and day-trade-only panels, each
        // over the view model the ticket builds for it.
        var ticket = View("Ticket/TicketView.xaml");
        foreach (var (view, property, model) in new[] { ("SymbolHeaderView", "SymbolHeaderVM", typeof(SymbolHeaderDisplayViewModel)),
                     ("MarginRequirementView", "MarginRequirementVM", typeof(MarginRequirementViewModel)),
                     ("ShortSaleRestrictionView", "ShortSaleRestrictionVM", typeof(ShortSaleRestrictionViewModel)), ("DayTradeOnlyView", "DtoVm", typeof(DayTradeOnlyViewModel)) })
        {
            Assert.Equal(property, SourceMarkup.BindingPath(ticket.Descendants().Single(e => e.Name.LocalName == view), "DataContext"));
            Assert.Equal(model, typeof(TicketViewModel).GetProperty(property)!.PropertyType);
        }

        // The margin button opens its popup and loads (the code-behind's press and click handlers;
        // the template's inner button takes the bubbling mouse events), and the popup shows the six
        // margins through the converter. The short-sale button shows while the symbol is restricted.
        var margin = View("MarginRequirements/MarginRequirementView.xaml");
        var button = Named(margin, "MrButton");
        Assert.Equal(("OnMarginButtonPress", "OnMarginButtonClick"), (button.Attribute("PreviewMouseLeftButtonDown")?.Value, button.Attribute("PreviewMouseLeftButtonUp")?.Value));
        Assert.All(Paths(margin), p => Assert.True(Names(typeof(MarginRequirementViewModel), p), p));
        var shown = Named(margin, "MarginPopup").Descendants().Where(e => SourceMarkup.BindingPath(e, "Text") == "Margins")
            .Select(e => System.Text.RegularExpressions.Regex.Match(e.Attribute("Text")!.Value, @"Converter=\{StaticResource (\w+)\}, ConverterParameter=\{x:Static margins:MarginParameter\.(\w+)\}"))
            .Select(m => (m.Groups[1].Value, m.Groups[2].Value));
        Assert.Equal(Enum.GetNames<MarginParameter>().Select(name => ("MarginsToString", name)).Order(), shown.Order());
        Assert.Equal("IsShortSaleRestricted", SourceMarkup.BindingPath(Named(View("ShortSaleRestriction/ShortSaleRestrictionView.xaml"), "SsrButton"), "Visibility"));

        // The header shows its view model's quote; its price buttons hand their price to PriceButtonCommand.
        var header = View("SymbolHeaderDisplay/SymbolHeaderView.xaml");
        Assert.All(Paths(header), p => Assert.True(Names(typeof(SymbolHeaderDisplayViewModel), p), p));
        var prices = header.Descendants().Where(e => e.Name.LocalName == "Button").ToList();
        Assert.All(prices, b => Assert.Equal("PriceButtonCommand", SourceMarkup.BindingPath(b, "Command")));
        Assert.Subset(prices.Select(b => SourceMarkup.BindingPath(b, "CommandParameter")).ToHashSet(), new HashSet<string?> { "Price.Value", "Bid.Value", "Ask.Value" });

        // A Level 2 row double-clicked in either grid goes to L2SelectionCommand, which the ticket
        // follows. Its rows are read-only, so each grid's view has editing off: an editable cell
        // would start an edit on the second click and take the double-click.
        var level2 = View("Level2View/DevExLevel2View.xaml");
        foreach (var grid in new[] { "BidGrid", "AskGrid" })
        {
            var click = Named(level2, grid).Descendants().Single(e => e.Name.LocalName == "MouseBinding");
            Assert.Equal(("L2SelectionCommand", $"{{Binding SelectedItem, ElementName={grid}}}"), (SourceMarkup.BindingPath(click, "Command"), click.Attribute("CommandParameter")!.Value));
            Assert.Equal("False", Named(level2, grid).Descendants().Single(e => e.Name.LocalName == "TableView").Attribute("AllowEditing")?.Value);
        }
    }
}
