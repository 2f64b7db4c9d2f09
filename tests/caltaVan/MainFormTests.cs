using System.Net;
using System.Net.Sockets;
using System.Reflection;
using BaseUtils.Markets;
using caltaVan.Components;
using caltaVan.Components.Extensions;
using caltaVan.Core.Component;
using caltaVan.Core.Settings;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;
using caltaVan.SettingsUtilityTools.Implementation;
using caltaVan.Services.HotKeys;
using caltaVan.UI.HotKeysForm.Entities;
using caltaVan.UI.Main;
using caltaVan.UI.OptionChain;
using caltaVan.UI.OptionsMontage;
using caltaVan.UI.Ticket;
using DalmeTix.Tests.caltaVanConnect;
using DalmeTix.Tests.NewsFeed;
using DalmeTix.Tests.RalvoLio;
using Infragistics.Win.UltraWinToolbars;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using MktDataProtocol;
using MktDataProtocol.LegacyQuotesProtocol;
using RalvoLio.DataClient;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.OrderService;
using RalvoLio.DataClient.Orders;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.PositionService;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Accounts;
using Position = RalvoLio.Models.Accounts.Position;
using Order = RalvoLio.Models.Accounts.Order;
using static DalmeTix.Tests.Protocol.QuotesProtocolTests;

namespace DalmeTix.Tests.caltaVan;

// The main form: its toolbar filled from the toolbar entries, the windows its tools, hot keys and
// the saved layout open through the component registries. The services are process-wide: runs
// alone.
[Collection(nameof(ConnectTestSettings))]
public class MainFormTests
{
    // The main form less its native window (WinForms cannot make one here): bringing a window to
    // the front is recorded instead, and so is opening a window beside an option chain (the window
    // handed back is unconstructed).
    private sealed class Main : BaseMain
    {
        public List<BaseForm> Shown;
        public List<(OrderParametersViewModel Order, int Width, int Height, bool SizeLocked)> FromMontage;

        public static Main Create()
        {
            var main = LinkGroupTests.Uninitialized<Main>();
            main.Shown = new();
            main.FromMontage = new();
            return main;
        }

        protected override void ShowWindow(BaseForm window) => Shown.Add(window);

        public override ProfitAnalysisForm OpenProfitAnalysisFormFromMontage(OrderParametersViewModel parameters, System.Drawing.Point location, int width, int height, bool sizeLocked)
        {
            FromMontage.Add((parameters, width, height, sizeLocked));
            return LinkGroupTests.Uninitialized<ProfitAnalysisForm>();
        }

        public override StrikeSlidersForm OpenStrikeSlidersFormFromMontage(OrderParametersViewModel parameters, System.Drawing.Point location, int width, int height, bool sizeLocked)
        {
            FromMontage.Add((parameters, width, height, sizeLocked));
            return LinkGroupTests.Uninitialized<StrikeSlidersForm>();
        }

        public void AddTools(UltraToolbarsManager manager, IComponentsForToolbarService entries) => AddToolbarTools(manager, entries);

        public void Click(ToolBase tool) => OnToolbarToolClick(this, new ToolClickEventArgs(tool, null));

        public void Closing() => OnFormClosing(new System.Windows.Forms.FormClosingEventArgs(System.Windows.Forms.CloseReason.UserClosing, false));
    }

    // The program's user files folder (BaseUtils.Global.ApplicationUserFiles, under the local
    // application data folder, which .NET takes from XDG_DATA_HOME on Linux) in a temporary folder.
    private sealed class TempApplicationUserFiles : IDisposable
    {
        private readonly string? _dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

        public TempApplicationUserFiles() => Environment.SetEnvironmentVariable("XDG_DATA_HOME", new TempUserFiles().AppUserFilesLocation.FullName);

        public void Dispose() => Environment.SetEnvironmentVariable("XDG_DATA_HOME", _dataHome);
    }

    // The instance provider, less the attaching of a window to its main form (it needs a native window).
    private sealed class Unattached(ComponentInstanceProvider windows) : IComponentInstanceProvider
    {
        public IComponentInstance Create(string key, ComponentActivationRequest request) => throw new NotSupportedException();
        public IComponentInstance Create(IComponentDefinition definition, ComponentActivationRequest request) =>
            windows.Create(definition, new ComponentActivationRequest { Symbol = request.Symbol, FromLayout = request.FromLayout, LayoutSettings = request.LayoutSettings });
        public void RegisterExisting(IComponentDefinition definition, BaseForm host) => windows.RegisterExisting(definition, host);
        public void Remove(BaseForm host) => windows.Remove(host);
        public IReadOnlyList<IComponentInstance> GetInstances(ComponentId componentId) => windows.GetInstances(componentId);
        public IReadOnlyList<T> GetHosts<T>() where T : BaseForm => windows.GetHosts<T>();
    }

    // Windows registered under the keys the toolbar entries resolve to; each records the requests it is opened with.
    private static Dictionary<string, List<ComponentActivationRequest>> RegisterWindows(IServiceCollection services, params (string Id, FormTypeEnum FormType)[] windows)
    {
        var opened = windows.ToDictionary(w => w.Id, _ => new List<ComponentActivationRequest>());
        var definitions = windows.Select(w => new ComponentDefinition(new ComponentId(w.Id),
            new DelegateComponentFactory(LinkGroupTests.Uninitialized<BaseForm>, (_, request) => opened[w.Id].Add(request)),
            new ComponentOptions { FormType = w.FormType, ToolbarKey = w.Id, Title = w.Id, MaxInstances = 0 })).ToArray();
        services.AddSingleton<IComponentDefinitionProvider>(new ComponentDefinitionProvider([new SimpleComponentRegistry(definitions)]))
            .AddSingleton<IComponentInstanceProvider>(provider => new Unattached(new ComponentInstanceProvider(provider.GetRequiredService<IComponentDefinitionProvider>())));
        return opened;
    }

    private static (Main, UltraToolbarsManager, Dictionary<string, List<ComponentActivationRequest>>) StartedMainForm()
    {
        var opened = new Dictionary<string, List<ComponentActivationRequest>>();
        ConnectTestSettings.DataClientServices(services =>
        {
            services.AddSingleton<global::caltaVan.DataManager.DataManager>();
            opened = RegisterWindows(services, ("MarketWatch", FormTypeEnum.MarketWatch));
        });
        // As ConfigureShell fills the toolbar entries the main form and the WPF shell share.
        var entries = new ComponentsForToolbarService();
        entries.RegisterAll();
        var main = Main.Create();
        var manager = new UltraToolbarsManager();
        main.AddTools(manager, entries);
        return (main, manager, opened);
    }

    [Fact]
    public void TheToolbarHoldsTheApplicationMenuThenATool_PerEntryAndADropDownForAnEntryWithItems()
    {
        var (_, manager, _) = StartedMainForm();

        var expected = ComponentRegistrations.GetRegistrations().Where(e => e.Key != null && e.AddToToolBar).Select(e => e.Key);
        var menu = Assert.IsType<PopupMenuTool>(manager.Toolbars["Main"].Tools[0]);
        Assert.Equal(expected, manager.Toolbars["Main"].Tools.Skip(1).Select(t => t.Key));
        Assert.Equal(["Connection", "System Information", "Upload Log Files"], menu.Tools.Select(t => t.Key));
        var portfolio = Assert.IsType<PopupMenuTool>(manager.Tools["Portfolio"]);
        Assert.Equal(["OpenOrders", "OpenPositions", "OpenPairedPositions", "ClosedPositions", "OrderHistory", "TradeAggregator"], portfolio.Tools.Select(t => t.Key));
        Assert.Equal("Watch\u00A0List", manager.Tools["Watch List"].SharedProps.Caption);
        Assert.True(manager.Tools["Squawk"].InstanceProps.IsFirstInGroup);
        Assert.False(manager.Tools["Level II"].InstanceProps.IsFirstInGroup);
    }

    [Fact]
    public void ALegacyToolOpensTheWindowRegisteredUnderItsResolvedKey()
    {
        var (main, manager, opened) = StartedMainForm();

        main.Click(manager.Tools["Watch List"]);

        Assert.Single(opened["MarketWatch"]);
        Assert.Single(ServicesProvider.Services.GetRequiredService<IComponentInstanceProvider>().GetInstances(new ComponentId("MarketWatch")));
    }

    [Fact]
    public async Task ToggleChartsBringsTheLastUsedChartForwardOrMovesOnToTheNextOne()
    {
        ConnectTestSettings.DataClientServices(services => RegisterWindows(services, ("Charts WPF", FormTypeEnum.ChartsWpfForm), ("TimeAndSales", FormTypeEnum.TimeSalesForm)));
        var main = Main.Create();
        var first = main.OpenNewWindow("Charts WPF");
        var second = main.OpenNewWindow("Charts WPF");
        var other = main.OpenNewWindow("TimeAndSales");
        var toggleCharts = new Hotkey { HotKeyAction = HotKeyAction.ToggleCharts };

        main.OnWindowActivated(second);
        main.OnWindowActivated(other);
        Assert.True(await main.OnGlobalHotkey(toggleCharts));
        main.OnWindowActivated(second);
        Assert.True(await main.OnGlobalHotkey(toggleCharts));

        Assert.Equal([second, first], main.Shown);
    }

    // Account ACC1 logged on to a local data server with a long 300 IBM (at 100) and a short 200 MSFT
    // (at 400); the accounts server answers as given.
    private static async Task OnAccountHoldingIbmAndShortMsft(LocalHttpServer accountsServer, Func<IServiceProvider, Task> test)
    {
        ConnectTestSettings.Set("AccountsUrl", accountsServer.Url);
        var services = ConnectTestSettings.DataClientServices(s => s.AddSingleton(new PortfolioManager()));
        var subscriptions = services.GetRequiredService<SubscriptionManager>();
        var dataServer = new TcpListener(IPAddress.Loopback, 0);
        try
        {
            using var connection = await LogOn(subscriptions, dataServer);
            var portfolio = services.GetRequiredService<PortfolioManager>();
            portfolio.ProcessBuyingPower(new Account { AccountNumber = "ACC1", Equity = 50_000m, Bp = 200_000m, Leverage = 4 });
            portfolio.ChangeCurrentAccount("ACC1");
            services.GetRequiredService<IPositionDataService>().InitializePositions([
                new Position { DBPositionId = 1, Account = "ACC1", Symbol = "IBM", TradedSymbol = "IBM", Shares = 300m, Side = FixPositionSide.Long, PriceAvg = 100m, DayOvr = "", SecurityType = SecurityType.STK },
                new Position { DBPositionId = 2, Account = "ACC1", Symbol = "MSFT", TradedSymbol = "MSFT", Shares = -200m, Side = FixPositionSide.Short, PriceAvg = 400m, DayOvr = "", SecurityType = SecurityType.STK }], []);
            await DataClient.PortfolioAccountTotalsTests.Until(() => portfolio.CurrentAccount!.FlatPositions.Count >= 2);
            await test(services);
        }
        finally
        {
            subscriptions.StandardQuotes?.Disconnect();
            dataServer.Stop();
        }
    }

    [Fact]
    public async Task LiquidateAllSendsClosingOrdersForTheOpenPositions()
    {
        using var accountsServer = new LocalHttpServer((_, _) => (503, "\"\""));
        await OnAccountHoldingIbmAndShortMsft(accountsServer, async _ =>
        {
            var liquidateAll = new Hotkey { HotKeyAction = HotKeyAction.LiquidateAll };
            liquidateAll.SetString(HotkeyValueName.Route, "SMART");
            liquidateAll.SetDouble(HotkeyValueName.LiquidateQtyPct, 50);
            liquidateAll.SetInt(HotkeyValueName.LiquidateSecurityType, (int)LiquidateSecurityType.All);
            Assert.True(await Main.Create().OnGlobalHotkey(liquidateAll));

            // Each order was sent (and recorded) before the hot key's task ended.
            var orders = accountsServer.Requests.ToArray().Where(r => r.PathAndQuery == "/api/accounts/orders/placeorder")
                .Select(r => Newtonsoft.Json.JsonConvert.DeserializeObject<PlaceOrderModel>(r.Body)!).OrderBy(o => o.Symbol).ToList();
            Assert.Equal([("IBM", FixSide.Sell, 150m), ("MSFT", FixSide.Buy, 100m)], orders.Select(o => (o.Symbol, o.Side, o.OrderQuantity)));
            Assert.All(orders, o => Assert.Equal((FixOrderType.Market, FixOpenClose.CLOSE, "SMART", "ACC1"), (o.OrderType, o.OpenClose, o.Route, o.Account)));
        });
    }

    // A ticket hands its Symbol Orders Action and Symbol Liquidate hot keys on to the main form with
    // the ticket's symbol (the deck's own dispatch; its constructor takes WPF's Dispatcher, so it is
    // made without it and given what the ticket gives it): only that symbol's orders are cancelled
    // and only its positions (its options too) are closed, while the other symbol's open orders
    // hold nothing back.
    [Fact]
    public async Task ATicketsSymbolHotKeysCancelAndLiquidateOnlyTheTicketsSymbol()
    {
        using var accountsServer = new LocalHttpServer((request, _) => (request.Url!.AbsolutePath == "/api/accounts/orders/cancelorder" ? 200 : 503, "\"Success\""));
        await OnAccountHoldingIbmAndShortMsft(accountsServer, async services =>
        {
            services.GetRequiredService<IOrderDataService>().InitializeOrders([
                new Order { Account = "ACC1", UserOrdId = "U1", Symbol = "AA", TradedSymbol = "AA", Side = FixSide.Buy, Quantity = 100m, LvsQty = 100m, PriceLMT = 40m, Status = FixOrderStatus.New, SecurityType = SecurityType.STK },
                new Order { Account = "ACC1", UserOrdId = "U2", Symbol = "MSFT", TradedSymbol = "MSFT", Side = FixSide.Buy, Quantity = 50m, LvsQty = 50m, PriceLMT = 390m, Status = FixOrderStatus.New, SecurityType = SecurityType.STK }]);
            var deck = LinkGroupTests.Uninitialized<HotKeyDeckViewModel>();
            var symbol = "AA";
            foreach (var (name, value) in new (string, object)[] { ("_hotKeyService", new HotKeyService(OrderRecapTests.Fake<IHotKeyConfiguration>.Of((_, _) => false), services.GetRequiredService<IApplicationInfoProvider>())), ("_symbolResolver", (Func<string>)(() => symbol)), ("_globalHotKeyExecutor", (Func<Hotkey, Task<bool>>)Main.Create().OnGlobalHotkey) })
                typeof(HotKeyDeckViewModel).GetField(name, Private)!.SetValue(deck, value);
            bool Press(Hotkey hotKey) => (bool)typeof(HotKeyDeckViewModel).GetMethod("TryDispatchGlobal", Private)!.Invoke(deck, [hotKey])!;

            var cancelSymbolOrders = new Hotkey { HotKeyAction = HotKeyAction.SymbolOrdersAction };
            cancelSymbolOrders.SetString(HotkeyValueName.OrderSelection, OrderSelectionType.AllOrders.ToString());
            Assert.True(Press(cancelSymbolOrders));
            await DataClient.PortfolioAccountTotalsTests.Until(() => accountsServer.Requests.Any(r => r.PathAndQuery == "/api/accounts/orders/cancelorder"));

            // The account also holds 2 IBM calls (the accounts hub's update): IBM's liquidation closes them too.
            services.GetRequiredService<global::RalvoLio.DataClient.DataServices.Accounts.IAccountApiDataService>().Dispatch(new Position { DBPositionId = 3, Account = "ACC1", Symbol = "IBM", TradedSymbol = "IBM261218C00150000", RootSymbol = "IBM", Shares = 2m, Side = FixPositionSide.Long, PriceAvg = 5m, DayOvr = "", SecurityType = SecurityType.OPT, PutCall = FixPutCall.Call, PriceStrike = 150m });
            await DataClient.PortfolioAccountTotalsTests.Until(() => services.GetRequiredService<PortfolioManager>().CurrentAccount!.FlatPositions.Count >= 3);
            symbol = "IBM";
            var liquidateSymbol = new Hotkey { HotKeyAction = HotKeyAction.SymbolLiquidate };
            liquidateSymbol.SetString(HotkeyValueName.Route, "SMART");
            Assert.True(Press(liquidateSymbol));
            await DataClient.PortfolioAccountTotalsTests.Until(() => accountsServer.Requests.Count(r => r.PathAndQuery == "/api/accounts/orders/placeorder") >= 2);

            var sent = accountsServer.Requests.ToArray();
            Assert.Equal(["AA"], sent.Where(r => r.PathAndQuery == "/api/accounts/orders/cancelorder").Select(r => (string)JObject.Parse(r.Body)["Symbol"]!));
            var orders = sent.Where(r => r.PathAndQuery == "/api/accounts/orders/placeorder").Select(r => Newtonsoft.Json.JsonConvert.DeserializeObject<PlaceOrderModel>(r.Body)!);
            Assert.Equal([("IBM", FixSide.Sell, 300m, "SMART"), ("IBM261218C00150000", FixSide.Sell, 2m, "SMART")], orders.OrderBy(o => o.Symbol).Select(o => (o.Symbol, o.Side, o.OrderQuantity, o.Route)));
        });
    }

    [Fact]
    public void ALayoutSavedWithTwoWindowsReopensBothWithTheirSettings()
    {
        var opened = new Dictionary<string, List<ComponentActivationRequest>>();
        ConnectTestSettings.DataClientServices(services => opened = RegisterWindows(services, ("MarketWatch", FormTypeEnum.MarketWatch), ("TimeAndSales", FormTypeEnum.TimeSalesForm)));
        var watch = new Settings(FormTypeEnum.MarketWatch, false);
        watch.ApplyPreference(BaseForm.SymbolKey, "IBM");
        var timeAndSales = new Settings(FormTypeEnum.TimeSalesForm, false);
        timeAndSales.ApplyPreference(BaseForm.SymbolKey, "MSFT");
        var path = Path.Combine(new TempUserFiles().AppUserFilesLocation.FullName, "layout.tlay");
        SettingsManager.Instance.SaveToFile(path, [new Settings(FormTypeEnum.MainForm, false), watch, timeAndSales]);
        var main = Main.Create();

        main.LoadLayout(path);

        Assert.Equal(2, main.Shown.Count);
        var watchRequest = Assert.Single(opened["MarketWatch"]);
        var timeAndSalesRequest = Assert.Single(opened["TimeAndSales"]);
        Assert.True(watchRequest.FromLayout && timeAndSalesRequest.FromLayout);
        Assert.Equal(("IBM", "MSFT"), (watchRequest.LayoutSettings.GetPreference(BaseForm.SymbolKey, ""), timeAndSalesRequest.LayoutSettings.GetPreference(BaseForm.SymbolKey, "")));
    }

    private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

    // An option chain window of the symbol with its order ticket's order, as its constructor and
    // handle would make it (neither can run here).
    private static OptionChainWpfComponent Chain(string symbol)
    {
        var ticket = LinkGroupTests.Uninitialized<OptionChainOrderTicketViewModel>();
        typeof(OptionChainOrderTicketViewModel).GetField("<Order>k__BackingField", Private)!.SetValue(ticket, new OrderParametersViewModel(NullService.Of<IOrderPlacementService>(), NullService.Of<IPortfolioAccountProvider>()));
        var viewModel = LinkGroupTests.Uninitialized<OptionChainViewModel>();
        typeof(OptionChainViewModel).GetField("<OrderTicket>k__BackingField", Private)!.SetValue(viewModel, ticket);
        var chain = LinkGroupTests.Uninitialized<OptionChainWpfComponent>();
        typeof(global::caltaVan.Core.WpfComponent).GetProperty(nameof(global::caltaVan.Core.WpfComponent.ViewModel))!.SetValue(chain, viewModel);
        chain.CurrentSymbol = symbol;
        return chain;
    }

    // A layout saved with two option chains and the Profit Analysis and Strike Sliders windows
    // they opened (listed before them): once the chains are open, each window opens on the chain
    // of its saved symbol, for that chain's order and as the chain opens it, takes its saved
    // settings, and the chain holds it as its own.
    [Fact]
    public void ALayoutWithOptionChainsReopensTheirProfitAnalysisAndStrikeSlidersOnThem()
    {
        var (aapl, msft) = (Chain("AAPL"), Chain("MSFT"));
        var chains = new Queue<OptionChainWpfComponent>([aapl, msft]);
        ConnectTestSettings.DataClientServices(services => services
            .AddSingleton<IComponentDefinitionProvider>(new ComponentDefinitionProvider([new SimpleComponentRegistry([new ComponentDefinition(ComponentId.FromFormType(FormTypeEnum.OptionChain),
                new DelegateComponentFactory(chains.Dequeue), new ComponentOptions { FormType = FormTypeEnum.OptionChain, MaxInstances = 0 })])]))
            .AddSingleton<IComponentInstanceProvider>(provider => new Unattached(new ComponentInstanceProvider(provider.GetRequiredService<IComponentDefinitionProvider>()))));
        Settings OnChain(FormTypeEnum formType, string symbol)
        {
            var settings = new Settings(formType, false);
            settings.LayoutSettings.AddOrUpdate("OptionSymbol", symbol);
            settings.LayoutSettings.AddOrUpdate(OptionChainWpfComponent.HostLayoutKey, OptionChainWpfComponent.ComponentName);
            return settings;
        }
        var analysis = OnChain(FormTypeEnum.ProfitAnalysis, "MSFT");
        analysis.LayoutSettings.AddOrUpdate("ProfitAnalysis.Filter.ShowTodayCurve", false);
        var path = Path.Combine(new TempUserFiles().AppUserFilesLocation.FullName, "layout.tlay");
        SettingsManager.Instance.SaveToFile(path, [new Settings(FormTypeEnum.MainForm, false), analysis, OnChain(FormTypeEnum.StrikeSliders, "AAPL"),
            new Settings(FormTypeEnum.OptionChain, false), new Settings(FormTypeEnum.OptionChain, false)]);
        var main = Main.Create();

        main.LoadLayout(path);

        Assert.Equal([(msft.GetOrderParametersViewModel(), 600, msft.Height, true), (aapl.GetOrderParametersViewModel(), aapl.Width, 240, true)], main.FromMontage);
        var analysisForm = Assert.IsType<ProfitAnalysisForm>(typeof(OptionChainWpfComponent).GetField("_profitAnalysisForm", Private)!.GetValue(msft));
        Assert.IsType<StrikeSlidersForm>(typeof(OptionChainWpfComponent).GetField("_strikeSlidersForm", Private)!.GetValue(aapl));
        Assert.Equal(false, analysisForm.CurrentSettings.LayoutSettings.Get("ProfitAnalysis.Filter.ShowTodayCurve"));
    }

    // The layout the main form saves as the program closes (its OnFormClosing, which needs a
    // native window, saves it to LayoutFilePath) carries the alarm volume the user gave the sound
    // player, and the player of the next start reads it back. The players are taken unconstructed:
    // the volume setter keeps the level, then sets the wave device through winmm, which Linux
    // lacks (what that throws is left aside; the reader logs it).
    [Fact]
    public async Task TheLayoutSavedAtCloseGivesTheSoundPlayerItsAlarmVolumeAtTheNextStart()
    {
        var sounds = LinkGroupTests.Uninitialized<global::caltaVan.UI.Sounds.SoundPlayerProvider>();
        ConnectTestSettings.DataClientServices(services => services.AddSingleton<global::caltaVan.UI.Sounds.ISoundPlayerProvider>(sounds));
        Record.Exception(() => sounds.AlarmVolume = 70);
        var nextStart = LinkGroupTests.Uninitialized<global::caltaVan.UI.Sounds.SoundPlayerProvider>();
        using var userFiles = new TempApplicationUserFiles();
        // As the main form's initializer (not run for the unconstructed form) sets it.
        var main = Main.Create();
        main.MainSettings = new Settings(FormTypeEnum.MainForm, false);
        main.SaveSettingsForAllWindowsToFile(BaseMain.LayoutFilePath, LayoutVersion.Current);
        await global::caltaVan.UI.Sounds.SoundPlayerProviderExtensions.ApplySavedAlarmVolumeAsync(nextStart);

        Assert.Equal(70, nextStart.AlarmVolume);
    }

    // The saved layout is read at the first logon; a close before it (a refused or skipped login)
    // leaves it as it was, even where the user's strategy saves at every close.
    [Fact]
    public void ACloseBeforeTheFirstLogonLeavesTheSavedLayoutAsItWas()
    {
        var sounds = LinkGroupTests.Uninitialized<global::caltaVan.UI.Sounds.SoundPlayerProvider>();
        ConnectTestSettings.DataClientServices(services => services.AddSingleton<global::caltaVan.UI.Sounds.ISoundPlayerProvider>(sounds));
        using var userFiles = new TempApplicationUserFiles();
        SettingsManager.Instance.SaveToFile(BaseMain.LayoutFilePath, [new Settings(FormTypeEnum.MainForm, false), new Settings(FormTypeEnum.MarketWatch, false), new Settings(FormTypeEnum.TimeSalesForm, false)]);
        var saved = File.ReadAllBytes(BaseMain.LayoutFilePath);
        var configuration = global::caltaVan.ApplicationUtils.GlobalConfiguration;
        global::caltaVan.ApplicationUtils.GlobalConfiguration = new() { SaveLayoutStrategy = global::caltaVan.UI.Enums.SaveLayoutStrategy.AutoSave };
        try
        {
            var main = Main.Create();
            main.MainSettings = new Settings(FormTypeEnum.MainForm, false);

            main.Closing();

            Assert.Equal(saved, File.ReadAllBytes(BaseMain.LayoutFilePath));
        }
        finally
        {
            global::caltaVan.ApplicationUtils.GlobalConfiguration = configuration;
            global::caltaVan.DataManager.DataManager.IsClosing = false;
        }
    }

    // With the WPF shell open, closing asks once: the main form decides (as the user's strategy
    // says, or asks) and the shell, closed after it, acts on that answer. A second copy's request
    // to exit asks nothing (a question cannot show here) and the shell then saves nothing.
    [Fact]
    public void TheMainFormsCloseAnswerIsTheShells_ASecondCopysExitRequestAsksNothing()
    {
        var sounds = LinkGroupTests.Uninitialized<global::caltaVan.UI.Sounds.SoundPlayerProvider>();
        ConnectTestSettings.DataClientServices(services => services.AddSingleton<global::caltaVan.UI.Sounds.ISoundPlayerProvider>(sounds));
        using var userFiles = new TempApplicationUserFiles();
        var configuration = global::caltaVan.ApplicationUtils.GlobalConfiguration;
        Main LoggedOn(global::caltaVan.UI.Enums.SaveLayoutStrategy strategy)
        {
            global::caltaVan.ApplicationUtils.GlobalConfiguration = new() { SaveLayoutStrategy = strategy };
            var main = Main.Create();
            main.MainSettings = new Settings(FormTypeEnum.MainForm, false);
            typeof(BaseMain).GetField("_loggedOn", Private)!.SetValue(main, true);
            return main;
        }
        try
        {
            global::caltaVan.DataManager.DataManager.ShowApplicationClosingConfirmation = false;
            var exitRequested = LoggedOn(global::caltaVan.UI.Enums.SaveLayoutStrategy.AskAlways);
            exitRequested.Closing();
            global::caltaVan.DataManager.DataManager.ShowApplicationClosingConfirmation = true;
            var autoSave = LoggedOn(global::caltaVan.UI.Enums.SaveLayoutStrategy.AutoSave);
            autoSave.Closing();

            Assert.Equal((false, true), (exitRequested.SavesLayoutAtClose, autoSave.SavesLayoutAtClose));
            Assert.True(File.Exists(BaseMain.LayoutFilePath));
        }
        finally
        {
            global::caltaVan.ApplicationUtils.GlobalConfiguration = configuration;
            global::caltaVan.DataManager.DataManager.ShowApplicationClosingConfirmation = true;
            global::caltaVan.DataManager.DataManager.IsClosing = false;
        }
    }

    // The question both hosts ask at close (CloseDialog, a WPF window: read as markup) says what it
    // asks, as CloseForm words it, above the buttons its answer is read from.
    [Fact]
    public void TheCloseQuestionAsksSaveCurrentLayout()
    {
        var dialog = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/Main/CloseDialog.xaml").Root!;

        Assert.Equal("Save Layout", dialog.Attribute("Title")?.Value);
        Assert.Equal(["Save Current Layout?", "Yes", "No", "Cancel"], dialog.Descendants().Select(e => (e.Attribute("Text") ?? e.Attribute("Content"))?.Value).OfType<string>());
    }
}
