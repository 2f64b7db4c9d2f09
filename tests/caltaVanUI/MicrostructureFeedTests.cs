using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using BaseUtils;
using BaseUtils.Interfaces;
using BaseUtils.Markets;
using caltaVan.Context;
using caltaVan.Forms;
using caltaVan.Services;
using caltaVan.UI.MicrostructureFeed;
using caltaVan.UI.MicrostructureFeed.Absorption;
using caltaVan.UI.MicrostructureFeed.Detectors;
using caltaVan.UI.MicrostructureFeed.Extensions;
using caltaVan.UI.MicrostructureFeed.Flow;
using caltaVan.UI.MicrostructureFeed.Intention;
using caltaVan.UI.MicrostructureFeed.Volume;
using DalmeTix.Tests.caltaVan;
using DalmeTix.Tests.caltaVanConnect;
using Microsoft.Extensions.DependencyInjection;
using MktDataProtocol;
using MktDataProtocol.LegacyQuotesProtocol;
using RalvoLio.Models.DataClient.Interfaces;
using static DalmeTix.Tests.caltaVan.LinkGroupTests;
using static DalmeTix.Tests.Protocol.QuotesProtocolTests;

namespace DalmeTix.Tests.caltaVanUI;

// The microstructure feed: each level 2 update becomes a book snapshot (quotes merged per price),
// and the detectors compare it with the previous one to raise feed events.
public class MicrostructureFeedTests
{
    private sealed class Quote : ILevel2QuoteData
    {
        public double Bid { get; init; }
        public uint BidSize { get; init; }
        public byte BidMk => 0;
        public double Ask { get; init; }
        public uint AskSize { get; init; }
        public byte AskMk => 0;
        public uint MMIDAsInt => 0;
        public string MMID { get; init; } = "";
        public byte Condition => 0;
        public SourceFeed SourceFeed { get; init; }
    }

    // The depth log a level 2 subscription keeps: readers walk it from 0 to LastInsertedDepth.
    private sealed class Book(params ILevel2QuoteData[] log) : ILevel2Data
    {
        public string Symbol => "ABC";
        public ILevel2QuoteData[] QuoteData => log;
        public long LastInsertedDepth => log.Length;
        public ILevel2QuoteData DepthByIndex(long index) => log[index];
        public IObservable<System.Reactive.Unit> ClearedObservable() => System.Reactive.Linq.Observable.Never<System.Reactive.Unit>();
        public void SetAccessed() { }
        public int Count => 0;
    }

    private static L2BookSnapshot Snapshot(params ILevel2QuoteData[] log) =>
        L2BookSnapshot.Build(new Book(log), new RollingMedian(), log.Length);

    [Fact]
    public void SnapshotMergesQuotesPerPriceAndKeepsEachMakersLatestQuote()
    {
        var snap = Snapshot(
            new Quote { MMID = "ARCA", Bid = 10.00, BidSize = 100, Ask = 10.05, AskSize = 300 },
            new Quote { MMID = "NSDQ", Bid = 10.00, BidSize = 200, Ask = 10.04, AskSize = 50 },
            new Quote { MMID = "EDGX", Bid = 9.99, BidSize = 400 },
            new Quote { MMID = "ARCA", Bid = 10.01, BidSize = 700, Ask = 10.05, AskSize = 300 }); // ARCA moves up

        Assert.Equal([10.01, 10.00, 9.99], snap.Bids.Select(l => l.Price));
        Assert.Equal([700u, 200u, 400u], snap.Bids.Select(l => l.Size));
        Assert.Equal([10.04, 10.05], snap.Asks.Select(l => l.Price));
        Assert.Equal(10.01, snap.BestBid);
        Assert.Equal(0.03, snap.Spread, 6);
        Assert.Equal(1300u, snap.TotalBidSize);
        Assert.Equal(700u, snap.BidMmidBreakdown["ARCA"].TotalSize);
    }

    [Fact]
    public void SpreadDetectorFlagsWideningAndNarrowingBeyondTheMultiplier()
    {
        var settings = new MicrostructureFeedSettings();
        var multiplier = settings.SpreadWideningMultiplier;
        var narrow = Snapshot(new Quote { MMID = "A", Bid = 10.00, BidSize = 100, Ask = 10.02, AskSize = 100 });
        var wide = Snapshot(new Quote { MMID = "A", Bid = 10.00, BidSize = 100, Ask = 10.00 + 0.02 * (multiplier + 1), AskSize = 100 });
        var same = Snapshot(new Quote { MMID = "A", Bid = 10.00, BidSize = 100, Ask = 10.02, AskSize = 100 });
        var detector = new SpreadDetector();

        var widened = Assert.Single(detector.Detect(wide, narrow, settings));
        Assert.Equal(FeedEventType.SpreadChange, widened.Type);
        Assert.True(widened.Ratio >= multiplier);
        Assert.Equal("Spread widening\n0.02 → 0.06", FeedMessageGenerator.Generate("ABC", widened)); // 10.02 − 10.00 is 0.0199…
        Assert.Single(detector.Detect(narrow, wide, settings));        // and back
        Assert.Empty(detector.Detect(same, narrow, settings));
        Assert.Empty(detector.Detect(narrow, null, settings));          // first book: nothing to compare
        // A spread that grows by just the multiplier (Mid's 2) is flagged: 1.13 − 1.11 over 1.12 − 1.11.
        var penny = Snapshot(new Quote { MMID = "A", Bid = 1.11, BidSize = 100, Ask = 1.12, AskSize = 100 });
        var twoPennies = Snapshot(new Quote { MMID = "A", Bid = 1.11, BidSize = 100, Ask = 1.13, AskSize = 100 });
        Assert.Equal((2d, 1), (multiplier, detector.Detect(twoPennies, penny, settings).Count));
    }

    // A ladder shift's row reads by the way the quote moved on either side, as the legend says:
    // bullish on an up-shift, bearish on a down-shift.
    [Fact]
    public void A_ladder_shift_reads_bullish_up_and_bearish_down_on_either_side()
    {
        var low = Snapshot(new Quote { MMID = "A", Bid = 10.00, BidSize = 100, Ask = 10.02, AskSize = 100 });
        var high = Snapshot(new Quote { MMID = "A", Bid = 10.05, BidSize = 100, Ask = 10.07, AskSize = 100 });
        var detector = new LadderShiftDetector();
        IntentionDirection[] Read(L2BookSnapshot cur, L2BookSnapshot prev) =>
            detector.Detect(cur, prev, new MicrostructureFeedSettings()).Select(IntentionDirectionClassifier.Classify).ToArray();

        Assert.Equal([IntentionDirection.Bullish, IntentionDirection.Bullish], Read(high, low));
        Assert.Equal([IntentionDirection.Bearish, IntentionDirection.Bearish], Read(low, high));
    }

    // An absorption episode from the calculator, fed as the feed feeds it (the book's mid with each
    // level 2 push, the prints with each time-and-sales batch, an evaluation each time): buying at
    // the ask while the mid holds begins a buy episode, and the evaluation that ends it (the prints
    // aged out of the window) carries the episode's side, which the feed needs to word and place
    // the "absorption ended" row (it drops a side-less event).
    [Fact]
    public void An_absorption_episodes_end_carries_its_side()
    {
        var settings = new MicrostructureFeedSettings();
        var absorption = new AbsorptionCalculator();
        var start = DateTime.Now;
        var events = new List<(AbsorptionEventKind Kind, AbsorptionSide Side)>();
        for (var i = 0; i < 90; i++)
        {
            var now = start.AddSeconds(i * 0.5);
            absorption.PushMarketContext(10.00, 0, 0.01, now);
            if (i < 24)
                absorption.Append([new global::RalvoLio.DataClient.Subscriptions.TimeSaleData { Price = 10.01, Size = 5000, TickType = TradeTickType.AtAsk }], now);
            var (live, kind) = absorption.Evaluate(now, settings);
            if (kind != AbsorptionEventKind.None) events.Add((kind, live.ActiveSide));
        }

        Assert.Equal((AbsorptionEventKind.Begin, AbsorptionSide.Buy), events[0]);
        Assert.Equal((AbsorptionEventKind.End, AbsorptionSide.Buy), events[^1]);

        // A mid that rose by just the small-move limit (Mid's 2 ticks, 1.00 to 1.02) has not risen
        // more than it: strong buying there arms a buy episode.
        var rising = new AbsorptionCalculator();
        rising.PushMarketContext(1.00, 0, 0.01, start);
        rising.PushMarketContext(1.02, 0, 0.01, start.AddSeconds(1));
        rising.Append([new global::RalvoLio.DataClient.Subscriptions.TimeSaleData { Price = 1.03, Size = 50000, TickType = TradeTickType.AtAsk }], start.AddSeconds(1));
        Assert.Equal(AbsorptionSide.Buy, rising.Evaluate(start.AddSeconds(1), settings).Live.ActiveSide);
    }

    // The detectors as ConfigureMicrostructureFeed registers them: the coordinator takes each
    // one's switch by its place in that order. (ConfigureMicrostructureFeed also registers the WPF
    // view, which cannot load here, so its detector part is called on its own.)
    internal static DetectorCoordinator Coordinator()
    {
        var services = new ServiceCollection();
        typeof(IServiceCollectionExtensions).GetMethod("AddDetectors", BindingFlags.NonPublic | BindingFlags.Static)!.Invoke(null, [services]);
        return new DetectorCoordinator(services.BuildServiceProvider().GetServices<IMicrostructureDetector>());
    }

    // A book at just a detector's threshold raises its row: 57 % on the bid under the High tier's 57,
    // a bid side grown by the High tier's 18 %, 7 of 50 levels gone under the Low tier's 14 %, and
    // a wall that lost 20 % under a removal percent of 20.
    [Fact]
    public void A_book_at_just_a_detectors_threshold_raises_its_row()
    {
        static L2BookSnapshot Bids(params uint[] sizes) => Snapshot(sizes.Select((size, i) => (ILevel2QuoteData)new Quote { MMID = "M" + i, Bid = 10.00 - i * 0.01, BidSize = size, Ask = 10.05, AskSize = 100 }).ToArray());
        var settings = new MicrostructureFeedSettings { ActiveSensitivityColumn = FeedSensitivityColumn.High, EnableDetectorDepthBook = true };
        bool Row(FeedEventType type, L2BookSnapshot current, L2BookSnapshot previous) => Coordinator().RunAll(current, previous, settings).Any(e => e.Type == type);

        Assert.True(Row(FeedEventType.BookImbalance, Snapshot(new Quote { MMID = "A", Bid = 10.00, BidSize = 570, Ask = 10.02, AskSize = 430 }), null));
        Assert.True(Row(FeedEventType.BookExpansion, Bids(11800), Bids(10000)));
        settings.ActiveSensitivityColumn = FeedSensitivityColumn.Low;
        Assert.True(Row(FeedEventType.BookContraction, Bids(Enumerable.Repeat(100u, 43).ToArray()), Bids(Enumerable.Repeat(100u, 50).ToArray())));
        settings.ActiveSensitivityColumn = FeedSensitivityColumn.Mid;
        settings.TierMid.WallRemovalPercent = 20;
        Assert.True(Row(FeedEventType.WallRemoved, Bids(4000, 100, 100, 100, 100), Bids(5000, 100, 100, 100, 100)));
        // A wall's row tells its size against the book's typical (median) level size: 5,000 over 100.
        var wall = Coordinator().RunAll(Bids(5000, 100, 100, 100, 100), null, settings).Single(e => e.Type == FeedEventType.WallAppearing);
        Assert.Equal("Large bid wall appeared\n10.00 — 5,000 shares (50.0× typical depth)", FeedMessageGenerator.Generate("ABC", wall));
    }

    // The settings dialog's OK hands its edited copy to the feed's settings: the detectors follow
    // a changed threshold, the active tier and a detector's switch.
    [Fact]
    public void TheFeedFollowsTheThresholdsTierAndSwitchesTheSettingsDialogHandsIt()
    {
        // 70 % of the book's size on the bid: over the Mid tier's 65 % imbalance threshold.
        var book = Snapshot(new Quote { MMID = "ARCA", Bid = 10.00, BidSize = 700, Ask = 10.02, AskSize = 300 });
        var settings = new MicrostructureFeedSettings();
        var coordinator = Coordinator();
        bool ImbalanceRow() => coordinator.RunAll(book, null, settings).Any(e => e.Type == FeedEventType.BookImbalance);
        void Ok(Action<MicrostructureFeedSettings> edit)
        {
            var edited = settings.Clone();
            edit(edited);
            settings.CopyFrom(edited);
        }

        Ok(s => s.TierMid.ImbalanceThresholdPercent = 80);
        Assert.False(ImbalanceRow());
        Ok(s => (s.ActiveSensitivityColumn, s.EnableDetectorImbalance) = (FeedSensitivityColumn.High, false));
        Assert.False(ImbalanceRow());
        Ok(s => s.EnableDetectorImbalance = true);
        Assert.True(ImbalanceRow());
    }
}

// The feed window's view model, as ConfigureTraderCommon serves it. Its constructor starts WPF
// timers, which cannot load here: the tests run the path it takes from the data client's books to
// rows, and hand view models that were never constructed (holding their settings) to the code
// that saves the settings and hands on a ladder row's price.
[Collection(nameof(ConnectTestSettings))]
public class MicrostructureFeedWindowTests
{
    private static MicrostructureFeedViewModel Window()
    {
        var window = Uninitialized<MicrostructureFeedViewModel>();
        typeof(MicrostructureFeedViewModel).GetProperty(nameof(MicrostructureFeedViewModel.Settings))!.SetValue(window, new MicrostructureFeedSettings());
        return window;
    }

    // A window that records the context its link group hands it.
    private sealed class GroupWindow : BaseForm
    {
        public IContext Received { get; private set; }

        public override Task OnContext(IContext context, bool causedByGroupChange = true)
        {
            Received = context;
            return Task.CompletedTask;
        }
    }

    [Fact]
    public Task The_symbols_books_from_the_data_server_become_feed_events() => Level2BookTests.OnDataServer(async (manager, stream) =>
    {
        // The view model's level 2 step, BuildL2PatchSafe, given the data client's first book for
        // the window's symbol: it diffs the book against the previous one with the view model's
        // detectors and settings, and the event's row reads FeedMessageGenerator's message.
        // (SubscribeLevel2, which joins the two, takes WPF's timer, and a row (FeedItem) holds WPF
        // brushes: neither loads here.)
        var window = ChartWindow();
        window.Symbol = "MSFT";
        var book = new Level2BookService(manager.MarketDataProvider).ObserveBook(window.Symbol).FirstAsync(b => b.Bids.Any()).ToTask();

        await Task.Delay(200);
        await Write(stream, new Symbol { SymbolCode = 7, SymbolTicker = "MSFT", Exchange = "NASDAQ" });
        await Write(stream, Level2BookTests.Maker("ARCA", 1_000_000, 700, 1_000_500, 300));

        var patch = typeof(MicrostructureFeedViewModel).GetMethod("BuildL2PatchSafe", BindingFlags.Instance | BindingFlags.NonPublic)!
            .Invoke(window, [await book.WaitAsync(TimeSpan.FromSeconds(10))])!;
        var events = (IReadOnlyList<MicrostructureFeedEvent>)patch.GetType().GetProperty("Events")!.GetValue(patch)!;
        Assert.Equal("Order book imbalance\nBids 70% vs Asks 30%", FeedMessageGenerator.Generate(window.Symbol, events[0]));
    });

    // The window as its constructor leaves it for the level 2 path: its series and rows, and the
    // detectors and calculators ConfigureMicrostructureFeed registers.
    private static MicrostructureFeedViewModel ChartWindow()
    {
        var window = Window();
        void Set(string field, object value = null)
        {
            var f = typeof(MicrostructureFeedViewModel).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic)!;
            f.SetValue(window, value ?? (f.FieldType.Name.StartsWith("RingTimeSeries") ? Activator.CreateInstance(f.FieldType, 16_384, 16) : Activator.CreateInstance(f.FieldType)));
        }
        foreach (var series in new[] { "ChartPoints", "ChartEvents", "ChartHeatmap", "ChartTrades", "ChartTradeBuckets", "FlowHistory", "AbsorptionHistory",
                     "AbsorptionStrengthHistory", "IntentionHistory", "IntentionRows", "FlowRows", "AbsorptionRows", "Items" })
            Set($"<{series}>k__BackingField");
        Set("_openHistoricalCells");
        Set("_openHistoricalBinTicks", -1L);
        Set("_coordinator", MicrostructureFeedTests.Coordinator());
        Set("_intention", new IntentionCalculator());
        Set("_absorption", new AbsorptionCalculator());
        Set("_flow", new FlowCalculator());
        return window;
    }

    // The symbol's time and sales from the data client, up to its first print, handed to the feed's
    // OnTimeSalesBatchSafe (SubscribeTimeSales, which hands them on, takes WPF's timer); once its
    // prints are older than the chart's raw window, TrimChartTrades moves them into the chart's
    // history buckets (PromoteAgedTradesToHistorical, given the cutoff of a later prune), split by
    // where they printed: a trade above the ask stays above-the-ask volume.
    // The quote's bid and ask rows of the same stream are no prints: neither drawn nor counted as
    // aggressor volume by the absorption calculator, whose buy volume is the print above the ask.
    [Fact]
    public Task A_print_above_the_ask_keeps_its_side_in_the_charts_history_and_quotes_are_no_prints() => Level2BookTests.OnDataServer(async (manager, stream) =>
    {
        var window = ChartWindow();
        window.Symbol = "MSFT";
        MethodInfo Method(string name) => typeof(MicrostructureFeedViewModel).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic)!;
        var batches = manager.MarketDataProvider.GetTimeSalesObservable("MSFT")
            .TakeUntil(batch => batch.Any(sale => sale.DataType == global::RalvoLio.DataClient.Subscriptions.TimeAndSaleDataType.Trade)).ToList().ToTask();

        await Task.Delay(200);
        await Write(stream, new Symbol { SymbolCode = 7, SymbolTicker = "MSFT", Exchange = "NASDAQ" });
        await Write(stream, new Quote { symc = 7, bid = 1_000_000, bidSize = 3, ask = 1_000_500, askSize = 5 });
        await Write(stream, new Trade { symc = 7, price = 1_001_000, size = 300, market = 3 });
        foreach (var batch in await batches.WaitAsync(TimeSpan.FromSeconds(10)))
            Method("OnTimeSalesBatchSafe").Invoke(window, [batch]);

        Method("PromoteAgedTradesToHistorical").Invoke(window, [DateTime.Now.AddSeconds(30)]);
        var bucket = Assert.Single(window.ChartTradeBuckets);
        Assert.Equal((100.1, 300, 0), (Math.Round(bucket.Price, 6), bucket.SizeAboveAsk, bucket.SizeInside));
        Assert.Equal(100, window.AbsorptionFlowScore);
    });

    [Fact]
    public Task The_symbols_book_from_the_data_server_fills_the_series_the_charts_bind() => Level2BookTests.OnDataServer(async (manager, stream) =>
    {
        // The data client's first book for the symbol, made a patch by BuildL2PatchSafe and applied
        // by ApplyL2PatchSafe (SubscribeLevel2, which joins them, takes WPF's timer and cannot load here).
        var window = ChartWindow();
        window.Symbol = "MSFT";
        MethodInfo Method(string name) => typeof(MicrostructureFeedViewModel).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic)!;
        var book = new Level2BookService(manager.MarketDataProvider).ObserveBook("MSFT").FirstAsync(b => b.Bids.Any()).ToTask();

        await Task.Delay(200);
        await Write(stream, new Symbol { SymbolCode = 7, SymbolTicker = "MSFT", Exchange = "NASDAQ" });
        await Write(stream, Level2BookTests.Maker("ARCA", 1_000_000, 500, 1_000_500, 500));

        Method("ApplyL2PatchSafe").Invoke(window, [Method("BuildL2PatchSafe").Invoke(window, [await book.WaitAsync(TimeSpan.FromSeconds(10))])]);
        Assert.Equal((100.0, 100.05), (window.ChartPoints[0].Bid, window.ChartPoints[0].Ask));
        var heat = window.ChartHeatmap[0];
        Assert.Equal((100.0, 500u, 100.05), (heat.Bids.Single().Price, heat.Bids.Single().Size, heat.Asks.Single().Price));
        Assert.NotEmpty(window.IntentionHistory);
        Assert.NotEmpty(window.AbsorptionStrengthHistory);
        Assert.NotEmpty(window.IntentionRows);
        Assert.Equal(9, window.AbsorptionRows.Count);
    });

    // The view places each chart on the series and values the view model computes, the chart
    // commands on buttons, the welcome panel, and the rows the code-behind sizes hold the charts.
    [Fact]
    public void The_feed_view_places_its_charts_on_the_view_models_series()
    {
        XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
        var view = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/MicrostructureFeed/MicrostructureFeedView.xaml").Root!;
        string Bound(string control, string property) =>
            view.Descendants().Where(e => e.Name.LocalName == control).Select(e => SourceMarkup.BindingPath(e, property)).Distinct().Single();
        int RowOf(string control) =>
            view.Descendants().First(e => e.Name.LocalName == control).AncestorsAndSelf().Select(e => (int?)e.Attribute("Grid.Row")).First(r => r != null)!.Value;
        var rows = view.Descendants().Where(e => e.Name.LocalName == "RowDefinition").Select(e => (string)e.Attribute(x + "Name")).ToList();

        foreach (var chart in new[] { nameof(BidAskChartControl), nameof(BidAskChartControlSkia) })
            Assert.Equal(["ChartPoints", "ChartEvents", "ChartHeatmap", "ChartTrades", "ChartTradeBuckets", "IntentionHistory", "HomeSignal", "ChartYZoomMode"],
                new[] { "Points", "Events", "Heatmap", "Trades", "TradeBuckets", "IntentionPoints", "HomeSignal", "YZoomMode" }.Select(p => Bound(chart, p)));
        foreach (var chart in new[] { nameof(ScoreTimelineChartControl), nameof(ScoreTimelineChartControlSkia) })
            Assert.Equal(["IntentionHistory", "FlowHistory", "AbsorptionHistory", "AbsorptionStrengthHistory"],
                new[] { "Points", "FlowPoints", "AbsorptionPoints", "AbsorptionStrengthPoints" }.Select(p => view.Descendants().Where(e => e.Name.LocalName == chart)
                    .Select(e => SourceMarkup.BindingPath(e, p)).Single(b => b != null)));
        Assert.Equal(("ChartTrades", "ChartTradeBuckets"), (Bound(nameof(VolumeChartControlSkia), "Trades"), Bound(nameof(VolumeChartControlSkia), "TradeBuckets")));
        Assert.Equal(("FlowValue", "FlowContributors"), (Bound(nameof(FlowBarControl), "Value"), Bound(nameof(FlowBarControl), "Contributors")));
        Assert.Equal(("IntentionValue", "IntentionContributors"), (Bound(nameof(IntentionBarControl), "Value"), Bound(nameof(IntentionBarControl), "Contributors")));

        var bound = view.Descendants().SelectMany(e => e.Attributes().Select(a => SourceMarkup.BindingPath(e, a.Name.LocalName))).ToHashSet();
        Assert.Subset(bound, new HashSet<string> {
            "IntentionRows", "FlowRows", "AbsorptionRows", "AbsorptionStrength", "AbsorptionActiveSide", "AbsorptionFlowScore", "AbsorptionDurationSec", "AbsorptionContributors",
            "HomeCommand", "StopChartCommand", "PlayChartCommand", "DismissWelcomeCommand", "IsWelcomeVisible" });

        Assert.Equal(rows.IndexOf("IntentionChartRow"), RowOf(nameof(ScoreTimelineChartControlSkia)));
        Assert.Equal(rows.IndexOf("VolumeChartRow"), RowOf(nameof(VolumeChartControlSkia)));
        var calcPanel = view.Descendants().Single(e => (string)e.Attribute(x + "Name") == "CalcPanelBorder");
        Assert.Equal(rows.IndexOf("CalcPanelRow"), (int)calcPanel.Attribute("Grid.Row"));
        Assert.Equal(["IntentionRows", "FlowRows", "AbsorptionRows"], calcPanel.Descendants().Select(e => SourceMarkup.BindingPath(e, "ItemsSource")).OfType<string>());
        Assert.Subset(view.Descendants().Select(e => (string)e.Attribute(x + "Name")).ToHashSet(),
            new HashSet<string> { "IntentionSplitterRow", "VolumeSplitterRow", "CalcSplitterRow", "CalcSplitter", "FeedListBox", "PriceLadder" });
    }

    [Fact]
    public void The_settings_are_saved_and_the_next_window_reads_them_back()
    {
        var file = Path.Combine(Global.ApplicationUserFiles, "MicrostructureFeedSettings.xml");
        File.Delete(file);
        var closed = Window();
        var s = closed.Settings;
        s.ActiveSensitivityColumn = FeedSensitivityColumn.Low;
        s.TierLow.ClusterSize = 15000;
        s.TierHigh.SpreadWideningMultiplier = 1.25;
        (s.EnableDetectorSpread, s.EnableDetectorWalls) = (true, false);
        s.MaxEventAgeSec = 45;
        s.FlowSmoothingAlpha = 0.1;
        s.AbsorptionPriceMetric = AbsorptionPriceMetric.LastTrade;
        MicrostructureFeedPersistence.SaveFrom(closed);

        var opened = Window();
        MicrostructureFeedPersistence.LoadInto(opened);
        File.Delete(file);

        var r = opened.Settings;
        Assert.Equal((FeedSensitivityColumn.Low, 15000u, 1.25, true, false), (r.ActiveSensitivityColumn, r.TierLow.ClusterSize, r.TierHigh.SpreadWideningMultiplier, r.EnableDetectorSpread, r.EnableDetectorWalls));
        Assert.Equal((45, 0.1, AbsorptionPriceMetric.LastTrade), (r.MaxEventAgeSec, r.FlowSmoothingAlpha, r.AbsorptionPriceMetric));
        Assert.Equal(new MicrostructureFeedSettings().TierMid.ClusterSize, r.TierMid.ClusterSize);
    }

    [Fact]
    public void A_ladder_row_hands_its_symbol_and_price_to_the_windows_of_the_link_group()
    {
        var main = MainForm();
        var (feedWindow, ticket, otherGroup) = (Uninitialized<BaseForm>(), Uninitialized<GroupWindow>(), Uninitialized<GroupWindow>());
        (feedWindow.GroupName, ticket.GroupName, otherGroup.GroupName) = ("A", "A", "B");
        var window = Window();
        window.Symbol = "MSFT";
        window.LinkedGroupName = feedWindow.GroupName;
        // As MicrostructureFeedWpfComponent hands it on.
        window.SymbolPriceDispatch = context => main.DispatchSymbolPriceForSimpleOrder(context, feedWindow);

        WithOpenForms([feedWindow, ticket, otherGroup], () => window.OnLadderRowDoubleClicked(100.05, new PriceBand(100.05, 100.05, BookSide.Ask)));

        var received = Assert.IsAssignableFrom<ISymbolPriceContext>(ticket.Received);
        Assert.Equal(("MSFT", 100.05), (received.Symbol, received.Price));
        Assert.Null(otherGroup.Received);
    }

    // Each {Binding path} of the feed's markup names what its data holds: the view's view model
    // and its rows (FeedItem), the legend's rows, the settings dialog's settings (and their tiers).
    [Fact]
    public void The_feed_windows_markup_binds_what_their_data_holds()
    {
        static bool Holds(Type type, string path)
        {
            var names = path.Split('.');
            foreach (var name in names[..^1]) type = type?.GetProperty(name)?.PropertyType;
            return type?.GetProperty(names[^1]) != null;
        }
        // A row template names its rows' type by DataType ({x:Type prefix:Name}), or holds the given rows.
        static Type Data(XElement e, Type window, Type rows) =>
            e.Ancestors().FirstOrDefault(p => p.Name.LocalName == "DataTemplate") is not { } template ? window
            : Regex.Match((string)template.Attribute("DataType") ?? "", @"\{x:Type (\w+):(\w+)\}") is not { Success: true } type ? rows
            : typeof(FeedItem).Assembly.GetType(template.GetNamespaceOfPrefix(type.Groups[1].Value)!.NamespaceName["clr-namespace:".Length..] + "." + type.Groups[2].Value, throwOnError: true);
        static IEnumerable<string> Unbound(string xaml, Type window, Type rows) =>
            SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/MicrostructureFeed/" + xaml).Root!.DescendantsAndSelf()
                .SelectMany(e => e.Attributes().Select(a => (
                    Path: SourceMarkup.BindingPath(e, a.Name.ToString()),
                    Data: Data(e, window, rows))))
                .Where(b => b.Path != null && b.Data != null && !Holds(b.Data, b.Path))
                .Select(b => b.Path);

        Assert.Empty(Unbound("MicrostructureFeedView.xaml", typeof(MicrostructureFeedViewModel), typeof(FeedItem)));
        Assert.Empty(Unbound("MicrostructureFeedLegendWindow.xaml", null, typeof(LegendEventRow)));
        Assert.Empty(Unbound("MicrostructureFeedSettingsWindow.xaml", typeof(MicrostructureFeedSettings), null));
    }

    // Each tab of the settings dialog has its Restore Defaults, whose handler (the dialog is a WPF
    // window, which cannot load here) restores that tab's values of the edited copy.
    [Fact]
    public void Each_settings_tab_restores_its_own_defaults()
    {
        var tabs = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/MicrostructureFeed/MicrostructureFeedSettingsWindow.xaml").Root!
            .Descendants().Where(e => e.Name.LocalName == "TabItem");
        Assert.Equal(["OnRestoreThresholds", "OnRestoreDetectors", "OnRestoreSettings"],
            tabs.Select(t => (string)t.Descendants().Single(e => e.Name.LocalName == "Button").Attribute("Click")));
    }
}
