using System.Drawing;
using System.Globalization;
using System.Reflection;
using BaseClasses;
using caltaVan;
using caltaVan.Core.Settings;
using caltaVan.UI.CybeVio;
using caltaVan.UI.CybeVio.Component;
using caltaVan.UI.Enums;
using CybeVio.Attribute;
using CybeVio.ChartControl;
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.Data;
using CybeVio.Interfaces;
using CybeVio.Skia;
using DalmeTix.Tests.caltaVan;
using DalmeTix.Tests.caltaVanConnect;
using DalmeTix.Tests.DataClient;
using DalmeTix.Tests.Protocol;
using DalmeTix.Tests.NewsFeed;
using DalmeTix.Tests.RalvoLio;
using Microsoft.Extensions.DependencyInjection;
using MktDataProtocol;
using RalvoLio.DataClient;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.FixAPI.Enums;
using Sessions;
using SkiaSharp;

namespace DalmeTix.Tests.Chart;

// The chart window ("Charts" on the toolbar). Its view and toolbars are WPF, so the tests take the
// paths they rest on: the data client's chart data and the data server's trades reaching the chart
// model in the window's load order, the window's default studies and saved bar size, and the
// properties dialog's edits of the model.
[Collection(nameof(ConnectTestSettings))]
public class ChartWindowTests
{
    // AAA's bars as the chart server sends them: half on 2 March from 15:00 (or from the given
    // time), half on 3 March from 9:30, a minute apart; bar i opens at 100 + i, closes at 101 + i
    // and trades 1000 + i.
    private static string Bars(int count, int fromMinute = 15 * 60) => "[" + string.Join(",", Enumerable.Range(0, count).Select(i =>
    {
        var time = i < count / 2 ? new DateTime(2026, 3, 2).AddMinutes(fromMinute + i) : new DateTime(2026, 3, 3, 9, 30, 0).AddMinutes(i - count / 2);
        return $$"""{"DateTime":"{{time:s}}","Open":{{100 + i}},"High":{{102 + i}},"Low":{{99 + i}},"Close":{{101 + i}},"Volume":{{1000 + i}}}""";
    })) + "]";

    private static ChartModel NewChart(BaseUtils.Interfaces.IChartScrollBar scrollBar = null)
    {
        var model = new ChartModel();
        model.Control = new ChartModelTests.Surface { Model = model, ScrollBar = scrollBar };
        // Laid out as the window's surface does once it has its size (WpfChart.NotifySurfaceSize).
        model.AdjustChartBounds();
        model.RecalculateBandHeights();
        return model;
    }

    // The window's load as both hosts run it (CybeVioLiveRange.Load); answers the subscription id.
    private static async Task<Guid> Load(ChartModel model, IChartDataProvider charts, Period period, int interval, int savedRange = 0, bool vwapAll = true, string symbol = "AAA", bool allSessions = true)
    {
        var id = Guid.Empty;
        await new CybeVioLiveRange(model).Load(charts, symbol, period, interval, vwapAll, allSessions, savedRange, () => { }, subscribed => { id = subscribed; return true; });
        return id;
    }

    // The last bar's point lies inside the 800 x 600 surface.
    private static void LastBarInside(ChartModel model)
    {
        var bars = model.MainSecurity.ValuesSet;
        var last = model.GetPointFromPrice(bars.Last, bars.LastDateTime);
        Assert.True(last.X is >= 0 and < 800 && last.Y is >= 0 and < 600, $"last bar at {last.X}, {last.Y}");
    }

    // Answers the price labels the chart drew on its axis and its band titles' texts; the texts in
    // the axis font go to axisTexts (with their colours to axisColours).
    internal static List<string> Draw(ChartModel model, List<string> axisTexts = null, List<(string Text, ChartColor Color)> axisColours = null)
    {
        using var bitmap = new SKBitmap(new SKImageInfo(800, 600, SKColorType.Bgra8888, SKAlphaType.Premul));
        using var surface = SKSurface.Create(bitmap.Info, bitmap.GetPixels(), bitmap.RowBytes);
        var canvas = new LabelCanvas(surface, model.Profile) { AxisTexts = axisTexts, AxisColours = axisColours };
        model.Draw(canvas);
        return canvas.Labels;
    }

    private sealed class LabelCanvas(SKSurface surface, ChartProfile profile) : SkiaChartCanvas(surface, profile), global::CybeVio.ChartControl.Renderer.IChartCanvas
    {
        public List<string> Labels { get; } = new();
        public List<string> AxisTexts { get; init; }
        public List<(string Text, ChartColor Color)> AxisColours { get; init; }
        public new void DrawSideIndicator(string text, ChartRectangle rect, int radius, ChartColor color) => Labels.Add(text);
        // The band titles' texts (the axes' labels are in the axis font).
        public new void DrawString(string s, FontItemType font, ChartColor color, ChartRectangleF rect, ChartStringFormat format)
        {
            if (font == FontItemType.Chart)
                Labels.Add(s);
            else if (font == FontItemType.Axis)
            {
                AxisTexts?.Add(s);
                AxisColours?.Add((s, color));
            }
        }
    }

    [Fact]
    public void The_properties_dialogs_attribute_tree_finds_its_designer_resources()
    {
        // Its InitializeComponent applies them; with none shipped, the dialog threw on opening.
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(global::caltaVan.UI.CybeVioUI.CybeVioAttributes));
        Assert.Equal(System.Windows.Forms.DockStyle.Fill, resources.GetObject("ultraTree1.Dock"));
    }

    [Fact]
    public async Task A_symbols_bars_come_from_the_chart_server_into_the_chart_model_and_each_bar_size_asks_for_its_interval()
    {
        using var server = new LocalHttpServer((_, _) => (200, Bars(80)));
        ConnectTestSettings.Set("ChartsUrl", server.Url);
        var charts = ConnectTestSettings.DataClientServices().GetRequiredService<IChartDataProvider>();

        // A 5 minute chart of AAA: its last bar is drawn inside the surface.
        var model = NewChart();
        var id = await Load(model, charts, Period.Minute, 5);
        Assert.NotEqual(Guid.Empty, id);
        Assert.Equal("/api/charts/bars/AAA?interval=300000&bars=960", server.Requests.Take().PathAndQuery);
        var bars = model.MainSecurity.ValuesSet;
        Assert.Equal((80, 180d, 1079d), (bars.Count, bars.Last, bars.VolumeValues[79]));
        var axisTexts = new List<string>();
        Draw(model, axisTexts);
        LastBarInside(model);
        // The date axis labels bars in view with their date and time, and shows no raw axis number.
        var inView = Enumerable.Range(0, 80).Where(i => bars.DateValues[i] >= model.BottomAxis.AxisMinValue).Select(i => DateTime.FromOADate(bars.DateValues[i]).ToString("MM/dd HH:mm"));
        Assert.Contains(axisTexts, inView.Contains);
        Assert.DoesNotContain(axisTexts, t => double.TryParse(t, out var v) && v >= model.BottomAxis.AxisMinValue);
        charts.Unsubscribe(id);

        // The toolbar's bar sizes: minutes, seconds, and the daily chart (which keeps no interval).
        // Each intraday size asks for five sessions' bars, up to 5000.
        foreach (var (period, interval, asked) in new[] { (Period.Minutes, 15, "interval=900000&bars=320"), (Period.Seconds, 15, "interval=15000&bars=5000"), (Period.Days, 0, "interval=0&bars=252") })
        {
            charts.Unsubscribe(await charts.Subscribe("AAA", period, interval, model.MainSecurity.ValuesSet));
            Assert.EndsWith(asked, server.Requests.Take().PathAndQuery);
        }

        // A 5 second chart's date axis times its bars to the second, as its band title does.
        var seconds = NewChart();
        charts.Unsubscribe(await Load(seconds, charts, Period.Seconds, 5));
        server.Requests.Take();
        axisTexts.Clear();
        Draw(seconds, axisTexts);
        Assert.Contains(axisTexts, Enumerable.Range(0, 80).Select(i => DateTime.FromOADate(seconds.MainSecurity.ValuesSet.DateValues[i]).ToString("MM/dd HH:mm:ss")).Contains);
    }

    [Fact]
    public async Task A_study_keeps_a_value_per_bar_across_an_interval_reload_and_the_chart_draws()
    {
        using var server = new LocalHttpServer((_, _) => (200, Bars(80)));
        ConnectTestSettings.Set("ChartsUrl", server.Url);
        var charts = ConnectTestSettings.DataClientServices().GetRequiredService<IChartDataProvider>();

        var model = NewChart();
        charts.Unsubscribe(await Load(model, charts, Period.Minute, 5));
        var average = model.AddIndicator("6E8D66F8-9309-4010-959C-7D06D02589FF");
        var macd = model.AddIndicator("E28F4FDB-FE36-4721-8A5E-836CC280FAFD");

        // The 1 minute button reloads the chart.
        charts.Unsubscribe(await Load(model, charts, Period.Minute, 1));
        Assert.Equal((79, 79), (average.SeriesValues(0).LastBarIndex, macd.SeriesValues(1).LastBarIndex));
        Draw(model);
    }

    // A symbol given while the chart still awaits the last one's bars: that answer, come late, is
    // not handed to the host, and the chart goes on following the new symbol's bars.
    [Fact]
    public async Task A_late_answer_for_the_symbol_before_leaves_the_chart_on_the_new_symbol()
    {
        using var asked = new ManualResetEventSlim();
        using var release = new ManualResetEventSlim();
        using var slow = new LocalHttpServer((_, _) => { asked.Set(); release.Wait(TimeSpan.FromSeconds(10)); return (200, Bars(80)); });
        using var server = new LocalHttpServer((_, _) => (200, Bars(80)));
        var charts = ConnectTestSettings.DataClientServices().GetRequiredService<IChartDataProvider>();
        var model = NewChart();
        var range = new CybeVioLiveRange(model);
        var handed = new List<Guid>();
        ConnectTestSettings.Set("ChartsUrl", slow.Url);
        var first = range.Load(charts, "AAA", Period.Minute, 1, true, true, 0, () => { }, id => { handed.Add(id); return true; });
        Assert.True(asked.Wait(TimeSpan.FromSeconds(10)));
        ConnectTestSettings.Set("ChartsUrl", server.Url);
        Assert.True(await range.Load(charts, "BBB", Period.Minute, 1, true, true, 0, () => { }, id => { handed.Add(id); return true; }));
        release.Set();
        Assert.False(await first);
        Assert.Single(handed);

        var bars = model.MainSecurity.ValuesSet;
        var max = model.BottomAxis.AxisMaxValue;
        bars.AddBar(bars.LastDateTime + 1 / 1440d, 200, 200, 200, 200, 100);
        Assert.NotEqual(max, model.BottomAxis.AxisMaxValue);
        charts.Unsubscribe(handed[0]);
    }

    [Fact]
    public async Task A_new_charts_default_set_has_the_previous_close_on_the_price_and_a_volume_band()
    {
        // 2 March's bars run from 15:30 into the post-market: bars 30 to 39 from 16:00. The 190
        // call has not traded: it has no bars.
        using var server = new LocalHttpServer((request, _) => (200, request.RawUrl!.Contains("C00190000") ? "[]" : Bars(80, 15 * 60 + 30)));
        ConnectTestSettings.Set("ChartsUrl", server.Url);
        var charts = ConnectTestSettings.DataClientServices().GetRequiredService<IChartDataProvider>();
        var defaultSet = (string)typeof(CybeVioViewModel).GetField("DefaultIndicatorSet", BindingFlags.NonPublic | BindingFlags.Static)!.GetValue(null)!;

        var model = NewChart();
        model.LoadIndicatorsFromNode(new XmlPersistFile(string.Empty).LoadFromString(defaultSet, false));
        charts.Unsubscribe(await Load(model, charts, Period.Minute, 1));
        // The 80 bars are fewer than fit: the new chart shows them all, from the first.
        Assert.Equal(model.MainSecurity.ValuesSet.RangeStart, model.BottomAxis.AxisMinValue);

        // The previous close is 3 March's 2 March close, the regular session's (bar 29's at 15:59,
        // 130) as Level 1's previous close, not the post-market's last; 2 March has none.
        var previousClose = model.Indicators.Single(i => i.Name == "Previous Close");
        Assert.Same(model.BandPrice, previousClose.BandOwner);
        Assert.Equal((double.NaN, 130d, 130d), (previousClose.SeriesValues(0)[39], previousClose.SeriesValues(0)[40], previousClose.SeriesValues(0)[79]));
        var volume = model.Indicators.Single(i => i.Name == "Volume");
        Assert.NotSame(model.BandPrice, volume.BandOwner);
        Assert.Equal(2, model.ChartBands.Count);
        // The bands take the set's shares of the height (83.5 % and 16.5 %).
        Assert.Equal(0.165, volume.BandOwner.Percent / (volume.BandOwner.Percent + model.BandPrice.Percent), 3);
        Assert.Equal(1079d, volume.SeriesValues(0)[79]);
        // The toolbar host hands the chart the account's open position: held overnight, its day
        // P&L by the last price (180) counts from that previous close, as its Portfolio row does.
        model.Positions = [new ChartPosition { AveragePrice = 120, Quantity = 10, Overnight = true }];
        model.Profile.AllAttributes.ShowPnlOnPriceAxis.Value = ShowPnlMode.AmountDay;
        var axisTexts = new List<string>();
        Assert.Contains("180.00    500.00", Draw(model, axisTexts));
        // The P&L column is the price axis's alone: the volume axis's last label, 1000.00, has no
        // 8700.00 beside it (a P&L as if 1000 were a price).
        Assert.Equal(["1000.00"], axisTexts.SkipWhile(t => t != "1000.00"));
        // Swedish writes a loss with U+2212, not '-': the axis still draws those day P&L figures
        // (below the previous close) in the down colour.
        var culture = CultureInfo.CurrentCulture;
        var drawn = new List<(string Text, ChartColor Color)>();
        CultureInfo.CurrentCulture = new CultureInfo("sv-SE");
        try { model.ClearPnlCache(); Draw(model, axisColours: drawn); } finally { CultureInfo.CurrentCulture = culture; model.ClearPnlCache(); }
        Assert.Equal([ChartColor.CandleDown], drawn.Where(d => d.Text.StartsWith('\u2212')).Select(d => d.Color).Distinct());
        // The volume band's axis scales by the study: more volume is drawn higher.
        Assert.True(volume.ChartAxis.CalcChartYPosValue(1079) < volume.ChartAxis.CalcChartYPosValue(1000));
        // Band titles set to show the studies' values show those of the bar under the mouse, the
        // first bar too, as precise as the axis.
        model.BandTitleVisibility = ChartBandTitleVisibility.OnlyIndicatorData;
        ((ChartModelTests.Surface)model.Control).MouseWithinBounds = true;
        model.Range = 99;
        model.UpdateCursorData(model.BottomAxis.CalcXPosIndex(0), 300);
        var titles = Draw(model);
        Assert.Contains("1000.00", titles);
        // 2 March has no previous close (NaN): its title shows it missing, not "NaN".
        Assert.Equal("N/A", titles[titles.IndexOf("Previous Close") + 1]);
        // On this view, reaching back before the first bar, the mouse on bar 1 shows bar 1 (not bar 0).
        model.UpdateCursorData(model.BottomAxis.CalcXPosIndex(1), 300);
        Assert.Contains("1001.00", Draw(model));
        // An option's chart values a contract at 100 times its price, as the option's Portfolio
        // row does: 2 calls bought at 170, last 180, gain 2000.
        charts.Unsubscribe(await Load(model, charts, Period.Minute, 1, symbol: "AAPL  261218C00180000"));
        model.Positions = [new ChartPosition { AveragePrice = 170, Quantity = 2 }];
        model.Profile.AllAttributes.ShowPnlOnPriceAxis.Value = ShowPnlMode.Amount;
        Assert.Contains("180.00    2000.00", Draw(model));
        // A contract with no bars: its chart draws, its studies' values missing.
        charts.Unsubscribe(await Load(model, charts, Period.Minute, 1, symbol: "AAPL  261218C00190000"));
        Assert.Equal(["Previous Close", "N/A", "Volume", "N/A"], Draw(model));
    }

    // The toolbar's VWAP choice adds the study by its id (AddRemoveVWAPIndicator) and reloads the
    // chart with the host's VWAP All flag.
    [Fact]
    public async Task The_toolbars_VWAP_starts_again_each_session_and_VWAP_All_runs_over_all_bars()
    {
        using var server = new LocalHttpServer((_, _) => (200, Bars(80)));
        ConnectTestSettings.Set("ChartsUrl", server.Url);
        var charts = ConnectTestSettings.DataClientServices().GetRequiredService<IChartDataProvider>();
        var id = (string)typeof(CybeVioViewModel).Assembly.GetType("caltaVan.UI.CybeVio.Component.CybeVioBars", true)!.GetField("VWAP_INDICATOR_ID", BindingFlags.NonPublic | BindingFlags.Static)!.GetValue(null)!;
        // Bar i closes at 101 + i and trades 1000 + i; 2 March holds bars 0 to 39, 3 March the rest.
        static double Vwap(int from, int to) => Math.Round(Enumerable.Range(from, to - from + 1).Sum(i => (101d + i) * (1000 + i)) / Enumerable.Range(from, to - from + 1).Sum(i => 1000d + i), 9);

        var model = NewChart();
        charts.Unsubscribe(await Load(model, charts, Period.Minute, 1, vwapAll: false));
        var vwap = model.AddIndicator(id);
        double[] At(params int[] bars) => bars.Select(i => Math.Round(vwap.SeriesValues(0)[i], 9)).ToArray();
        Assert.Same(model.BandPrice, vwap.BandOwner);
        Assert.Equal([101d, Vwap(0, 39), 141d, Vwap(40, 79)], At(0, 39, 40, 79));

        charts.Unsubscribe(await Load(model, charts, Period.Minute, 1, vwapAll: true));
        Assert.Equal([Vwap(0, 40), Vwap(0, 79)], At(40, 79));
        Draw(model);
    }


    // With Auto Scroll off the view stays put: it ends three bars (the margin) past the last bar,
    // 10:06, at 10:09 worked out by adding bar lengths; the bar that comes in at 10:09 is the
    // view's last, drawn inside the plot.
    [Fact]
    public async Task Without_auto_scroll_the_bar_reaching_the_views_end_is_shown()
    {
        using var server = new LocalHttpServer((_, _) => (200, Bars(74)));
        ConnectTestSettings.Set("ChartsUrl", server.Url);
        await Level2BookTests.OnDataServer(async (manager, stream) =>
        {
            var model = NewChart();
            model.Profile.AutoScrollInRealTime = false;
            await Load(model, ServicesProvider.Services.GetRequiredService<IChartDataProvider>(), Period.Minute, 1);
            var bars = model.MainSecurity.ValuesSet;
            await Task.Delay(200);
            await QuotesProtocolTests.Write(stream, new Symbol { SymbolCode = 7, SymbolTicker = "AAA", Exchange = "NASDAQ", Timebase = (uint)new DateTimeOffset(2026, 3, 3, 12, 0, 0, TimeSpan.Zero).ToUnixTimeSeconds() });
            for (int i = 0; i < 3; i++)
                await QuotesProtocolTests.Write(stream, new Trade { symc = 7, time = 36_420_000 + (uint)i * 60_000, price = 4_215_000, size = 100, market = 3 });
            await PortfolioAccountTotalsTests.Until(() => bars.Count == 77);
            Assert.Equal(new DateTime(2026, 3, 3, 10, 9, 0), DateTime.FromOADate(model.BottomAxis.AxisMaxValue));
            Draw(model);
            Assert.Equal(bars.LastBarIndex, model.LastVisibleIndex);
            Assert.InRange(model.GetPointFromPrice(bars.Last, bars.LastDateTime).X, 0, model.BandPrice.ChartBounds.Right);
        });
    }

    [Fact]
    public async Task The_chart_follows_the_symbols_trades_from_the_data_server_and_keeps_its_width()
    {
        using var server = new LocalHttpServer((_, _) => (200, Bars(80)));
        ConnectTestSettings.Set("ChartsUrl", server.Url);
        await Level2BookTests.OnDataServer(async (manager, stream) =>
        {
            var model = NewChart();
            await Load(model, ServicesProvider.Services.GetRequiredService<IChartDataProvider>(), Period.Minute, 1);
            var bars = model.MainSecurity.ValuesSet;
            var width = model.BottomAxis.GetPeriodsInRange(model.BottomAxis.AxisMinValue, model.BottomAxis.AxisMaxValue);
            Draw(model);
            LastBarInside(model);
            await Task.Delay(200);
            // The symbol's trading day is 3 March, the day of the last bars.
            await QuotesProtocolTests.Write(stream, new Symbol { SymbolCode = 7, SymbolTicker = "AAA", Exchange = "NASDAQ", Timebase = (uint)new DateTimeOffset(2026, 3, 3, 12, 0, 0, TimeSpan.Zero).ToUnixTimeSeconds() });

            // With the bid and ask shown, the symbol's quote draws their labels (and lines) at its
            // prices before any trade, and the next quote moves them (the ask past the bars' highs).
            var attributes = model.Profile.AllAttributes;
            attributes.BidPriceShowIndicator.Value = attributes.BidPriceShowLine.Value = attributes.AskPriceShowIndicator.Value = attributes.AskPriceShowLine.Value = true;
            await QuotesProtocolTests.Write(stream, new Quote { symc = 7, bid = 1_795_000, bidSize = 3, ask = 1_805_000, askSize = 5 });
            await PortfolioAccountTotalsTests.Until(() => Draw(model).Contains("180.50"));
            Assert.Contains("179.50", Draw(model));
            await QuotesProtocolTests.Write(stream, new Quote { symc = 7, bid = 1_782_500, bidSize = 3, ask = 1_827_500, askSize = 5 });
            await PortfolioAccountTotalsTests.Until(() => Draw(model).Contains("182.75"));
            Assert.Equal((true, false, false), (Draw(model).Contains("178.25"), Draw(model).Contains("179.50"), Draw(model).Contains("180.50")));
            // A quote beyond the bars' range (highs reach 181) widens the price scale to draw both.
            await QuotesProtocolTests.Write(stream, new Quote { symc = 7, bid = 1_950_000, bidSize = 3, ask = 2_000_000, askSize = 5 });
            await PortfolioAccountTotalsTests.Until(() => bars.Bid == 195);
            Assert.Equal((true, true), (Draw(model).Contains("195.00"), Draw(model).Contains("200.00")));

            // Six trades a minute apart from 10:10, after the last bar (10:09), each starting a
            // one-minute bar.
            for (int i = 0; i < 6; i++)
                await QuotesProtocolTests.Write(stream, new Trade { symc = 7, time = 36_600_000 + (uint)i * 60_000, price = 4_215_000 + (uint)i * 1_000, size = 100, market = 3 });
            await PortfolioAccountTotalsTests.Until(() => bars.Last == 421.5 + 0.5);
            int last = bars.LastBarIndex;
            Assert.Equal((86, 421.5, 100d), (bars.Count, bars.OpenValues[last - 5], bars.VolumeValues[last]));
            Assert.Equal(new DateTime(2026, 3, 3, 10, 15, 0), DateTime.FromOADate(bars.LastDateTime));

            // The view ends at the last bar (and the margin after it) and shows as many bars as before.
            await PortfolioAccountTotalsTests.Until(() => model.BottomAxis.AxisMaxValue == model.GetRangeEnd());
            Assert.Equal(width, model.BottomAxis.GetPeriodsInRange(model.BottomAxis.AxisMinValue, model.BottomAxis.AxisMaxValue));
            Draw(model);
            LastBarInside(model);

            // The next session (4 March) trades from 9:30, after the night's gap: each new bar
            // moves the view on to end three minutes (the bar margin) after it, as wide as before.
            await QuotesProtocolTests.Write(stream, new Symbol { SymbolCode = 7, SymbolTicker = "AAA", Exchange = "NASDAQ", Timebase = (uint)new DateTimeOffset(2026, 3, 4, 12, 0, 0, TimeSpan.Zero).ToUnixTimeSeconds() });
            for (int i = 0; i < 3; i++)
            {
                var max = model.BottomAxis.AxisMaxValue;
                await QuotesProtocolTests.Write(stream, new Trade { symc = 7, time = 34_200_000 + (uint)i * 60_000, price = 4_300_000 + (uint)i * 1_000, size = 100, market = 3 });
                await PortfolioAccountTotalsTests.Until(() => bars.Count == 87 + i && model.BottomAxis.AxisMaxValue != max);
                Assert.Equal(new DateTime(2026, 3, 4, 9, 33 + i, 0), DateTime.FromOADate(model.BottomAxis.AxisMaxValue));
                Assert.Equal(width, model.BottomAxis.GetPeriodsInRange(model.BottomAxis.AxisMinValue, model.BottomAxis.AxisMaxValue));
            }
            Draw(model);
            LastBarInside(model);
        });
    }

    // The hosts hand the account's orders of the symbol to the model once the load's bars are in
    // (ApplyOrdersToChart, after the range step): an open order is drawn as a line at its price in
    // the buy colour, a trailing stop at the stop its watcher trails behind the bars. The load held
    // orders and trades back from drawing until the range step let them through.
    [Fact]
    public async Task An_open_order_of_the_symbol_is_drawn_at_its_price_once_the_bars_are_in()
    {
        using var server = new LocalHttpServer((_, _) => (200, Bars(80)));
        ConnectTestSettings.Set("ChartsUrl", server.Url);
        var charts = ConnectTestSettings.DataClientServices().GetRequiredService<IChartDataProvider>();

        var model = NewChart();
        charts.Unsubscribe(await Load(model, charts, Period.Minute, 1));
        model.SetOrders([new ChartTrade { Symbol = "AAA", TradedSymbol = "AAA", UserOrderId = "1", Side = FixSide.Buy, OrderType = FixOrderType.Limit,
            Shares = 100, LvsQty = 100, LimitPrice = 150m, Status = FixOrderStatus.New, Date = DateTime.Now },
            // Placed in the first bar: the highest high of the closed bars after it is 180.
            new ChartTrade { Symbol = "AAA", TradedSymbol = "AAA", UserOrderId = "2", Side = FixSide.Sell, OrderType = FixOrderType.TrailingStop,
            LvsQty = 100, StopPrice = 170m, PegDifference = 2m, PegOffsetType = FixPegOffsetType.Amount, Status = FixOrderStatus.New, Date = new DateTime(2026, 3, 2, 15, 0, 30) }]);

        using var bitmap = new SKBitmap(new SKImageInfo(800, 600, SKColorType.Bgra8888, SKAlphaType.Premul));
        using var surface = SKSurface.Create(bitmap.Info, bitmap.GetPixels(), bitmap.RowBytes);
        model.Draw(new SkiaChartCanvas(surface, model.Profile));
        var onLine = model.GetPointFromPrice(150, model.MainSecurity.ValuesSet.LastDateTime);
        Assert.Equal(new SKColor(unchecked((uint)(int)ChartModel.BuyOrderColor)), bitmap.GetPixel(100, onLine.Y));
        Assert.Equal([("2", 178d), ("1", 150d)], model.DrawnOrders.Select(o => (o.Trade.UserOrderId, o.Price)));

        // A press on the trailing stop's line selects it, and the chart's Delete (WpfChart) hands
        // its cancel (ChartOrderReplacement) that order.
        ChartTradeDeletingEventArgs deleting = null;
        model.TradeDeleting += (_, e) => deleting = e;
        model.StartManipulation(model.GetPointFromPrice(178, model.MainSecurity.ValuesSet.LastDateTime), ManipulationMode.Left);
        model.EndManipulation();
        Assert.True(model.TryDeleteSelectedObject());
        Assert.Equal("2", deleting?.Trade.UserOrderId);

        // The limit's line dragged as the window hands the mouse on (WpfChart: press, move,
        // release) hands the replacement (ChartOrderReplacement) the price it is dropped at.
        ChartTradeMovedEventArgs moved = null;
        model.TradePriceMoved += (_, e) => moved = e;
        var axis = model.MainIndicator.ChartAxis;
        var drop = model.GetPointFromPrice(145, model.MainSecurity.ValuesSet.LastDateTime);
        model.StartManipulation(new ChartPoint(100, onLine.Y), ManipulationMode.Left);
        model.HandleManipulation(new ChartPoint(100, drop.Y), ManipulationMode.Left);
        model.EndManipulation();
        Assert.Equal("1", moved?.Trade.UserOrderId);
        // Within two pixels' price (the band's title row is 14 pixels).
        var pixels = 2 * (axis.CalcYPosPoint(0) - axis.CalcYPosPoint(1));
        Assert.InRange(moved.Price, 145 - pixels, 145 + pixels);

        // A sell limit above the bars (the highest high is 181) is scaled into the price axis at
        // the chart's next layout (AdjustChart, as a new bar or a scroll runs it) and drawn.
        model.SetOrders([.. model.Trades, new ChartTrade { Symbol = "AAA", TradedSymbol = "AAA", UserOrderId = "3", Side = FixSide.Sell, OrderType = FixOrderType.Limit,
            Shares = 100, LvsQty = 100, LimitPrice = 230m, Status = FixOrderStatus.New, Date = DateTime.Now }]);
        model.AdjustChart(false);
        model.Draw(new SkiaChartCanvas(surface, model.Profile));
        Assert.Contains(("3", 230d), model.DrawnOrders.Select(o => (o.Trade.UserOrderId, o.Price)));
    }

    [Fact]
    public async Task A_chart_paints_while_its_bars_load_and_then_draws_them_in_the_range_restored_from_saved_settings()
    {
        using var answer = new SemaphoreSlim(0);
        using var server = new LocalHttpServer((_, _) => { answer.Wait(TimeSpan.FromSeconds(20)); return (200, Bars(80)); });
        ConnectTestSettings.Set("ChartsUrl", server.Url);
        var charts = ConnectTestSettings.DataClientServices().GetRequiredService<IChartDataProvider>();

        // A shell workspace saved its chart with a range of 99 bars. The window's redraw timer
        // paints while the chart server has not answered yet.
        var model = NewChart();
        var load = Load(model, charts, Period.Minute, 1, savedRange: 99);
        await Task.Run(() => Draw(model)).WaitAsync(TimeSpan.FromSeconds(10));
        answer.Release();
        charts.Unsubscribe(await load);
        Assert.Equal((99, 99), (model.Range, model.InitialRange));
        Assert.Equal(model.GetRangeEnd(), model.BottomAxis.AxisMaxValue);
        await Task.Run(() => Draw(model)).WaitAsync(TimeSpan.FromSeconds(10));
        LastBarInside(model);

        // A bar-size change: the axis keeps its dated range while the 5 minute bars load; the
        // paint's session shading starts its scan two bars before that range (not in 1899).
        load = Load(model, charts, Period.Minute, 5);
        var axis = model.BottomAxis;
        Assert.Equal(0, model.MainSecurity.ValuesSet.Count);
        Assert.InRange(axis.CalcDateFromPeriods(axis.AxisMinValue, -2), axis.AxisMinValue - 1, axis.AxisMinValue);
        await Task.Run(() => Draw(model)).WaitAsync(TimeSpan.FromSeconds(10));
        answer.Release();
        charts.Unsubscribe(await load);
    }

    private sealed class ScrollBarValues : BaseUtils.Interfaces.IChartScrollBar
    {
        public bool Visible { get; set; }
        public int Minimum { get; set; }
        public int Maximum { get; set; }
        public int Value { get; set; }
        public int SmallChange { get; set; }
        public int LargeChange { get; set; }
        public void SetOnValueChanged(EventHandler handler) { }
        public void Invalidate() { }
    }

    // With a scroll bar (as the window's surface has), the range the hosts save (model.Range) comes
    // back the same after each reopen, and a scroll step left or right moves the view one bar.
    // Saved with All Sessions off, each reopened chart's first load keeps 2 March's regular bars
    // only (60 of its 100, to 15:59); ticked again, the chart shows them all.
    [Fact]
    public async Task A_saved_range_survives_reopening_and_a_scroll_step_moves_the_view_one_bar()
    {
        using var server = new LocalHttpServer((_, _) => (200, Bars(200)));
        ConnectTestSettings.Set("ChartsUrl", server.Url);
        var charts = ConnectTestSettings.DataClientServices().GetRequiredService<IChartDataProvider>();

        ChartModel model = null;
        int range = 99;
        for (int reopen = 0; reopen < 3; reopen++)
        {
            model = NewChart(new ScrollBarValues());
            charts.Unsubscribe(await Load(model, charts, Period.Minute, 1, savedRange: range, allSessions: false));
            range = model.Range;
            Assert.Equal((99, 160), (range, model.MainSecurity.ValuesSet.Count));
        }

        // Steps as the window's scroll bar hands them on (WpfChart: UpdateFromScroll on a value
        // change), away from the right end, where UpdateFromScroll pins the view m_Range + 1 wide.
        var axis = model.BottomAxis;
        foreach (var step in new[] { -1, -1, 1 })
        {
            var (min, max) = (axis.AxisMinValue, axis.AxisMaxValue);
            model.ScrollBar.Value += step;
            model.UpdateFromScroll(model.ScrollBar, EventArgs.Empty);
            Assert.Equal((axis.CalcDateFromPeriods(min, step), axis.CalcDateFromPeriods(max, step)), (axis.AxisMinValue, axis.AxisMaxValue));
        }
        charts.Unsubscribe(await Load(model, charts, Period.Minute, 1));
        Assert.Equal(200, model.MainSecurity.ValuesSet.Count);
    }

    [Fact]
    public void A_chart_restored_from_its_saved_settings_takes_their_bar_size()
    {
        var file = Path.Combine(Path.GetTempPath(), "sets-" + Guid.NewGuid().ToString("N") + ".xml");
        CybeVioViewModel Restored(Periodicity periodicity, int barSize)
        {
            var settings = new ComponentSettingsProvider().General;
            settings.Set("Periodicity", (int)periodicity);
            settings.Set("BarSize", barSize);
            return new CybeVioViewModel(NullService.Of<IChartDataProvider>(), NullService.Of<IPortfolioAccountProvider>(), NullService.Of<ISecurityTokenProvider>(),
                new ImmediateUi(), new global::caltaVan.IndicatorManager.IndicatorManager(file), new global::caltaVan.AlarmManager.AlarmManager(), settings, NullService.Of<global::RalvoLio.DataClient.SessionManager.ISessionManagerService>());
        }

        ICybeVioBarsHost daily = Restored(Periodicity.Daily, 0), minutes = Restored(Periodicity.ByMinute, 0);
        Assert.Equal((Period.Daily, 0), (daily.ChartPeriod, daily.Interval));
        Assert.Equal((Period.Minute, 5), (minutes.ChartPeriod, minutes.Interval));

        // A chart saved with no VWAP takes General Preferences' default VWAP, as the toolbar's host does.
        ApplicationUtils.GlobalConfiguration = new GlobalConfiguration { DefaultVWAPType = VWAPType.VWAPAll };
        ICybeVioBarsHost fresh = Restored(Periodicity.ByMinute, 1);
        Assert.Equal((VWAPType.VWAPAll, true), (fresh.VwapType, fresh.VWAPAll));
    }

    // Building the window's toolbars (CybeVioBars.BuildToolbars, in both hosts) makes the drawing
    // toolbar's line style and weight pickers, whose item template EnumComboItemTemplate loads from
    // /Trader.Common;component/Themes/SystemControls/ComboBox.xaml by its key: the library carries
    // that page, and the page holds the key.
    [Fact]
    public void The_drawing_toolbars_pen_pickers_find_the_item_template_they_load()
    {
        var library = typeof(CybeVioViewModel).Assembly;
        using var pages = new System.Resources.ResourceReader(library.GetManifestResourceStream(library.GetName().Name + ".g.resources")!);
        Assert.Contains("themes/systemcontrols/combobox.baml", pages.Cast<System.Collections.DictionaryEntry>().Select(page => (string)page.Key));

        System.Xml.Linq.XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
        var markup = SourceMarkup.Read("012_caltaVan/src/caltaVan/Themes/SystemControls/ComboBox.xaml").Root!;
        Assert.Contains("ComboBox.ItemTemplate.Enum", markup.Elements().Where(e => e.Name.LocalName == "DataTemplate").Select(e => (string)e.Attribute(x + "Key")));
    }

    [Fact]
    public void The_properties_dialogs_edits_reach_the_chart_and_the_attributes_it_saves()
    {
        var model = ChartModelTests.ModelWithBars();

        // The chart's attribute tree writes an attribute's text for security 0, the main one.
        var blue = (uint)Color.Blue.ToArgb();
        var currentPrice = model.Profile.Attributes.Single(a => a.ID == "CurrentPriceColor");
        Assert.True(currentPrice.ValueAsString(0, blue.ToString(CultureInfo.InvariantCulture)));
        Assert.Equal(blue, model.Profile.AllAttributes.CurrentPriceColor.Value);

        var saved = new XmlPersistFile("ChartAttributes");
        model.Profile.Attributes.SaveAttributes(saved);
        var restored = ChartModelTests.ModelWithBars();
        restored.Profile.Attributes.ReadAttributes(new XmlPersistFile(string.Empty).LoadFromString(saved.SaveToString(false), false));
        Assert.Equal(blue, restored.Profile.AllAttributes.CurrentPriceColor.Value);
        // The current price line takes the style picked for it (dashed: gaps on its row).
        Assert.True(model.Profile.Attributes.Single(a => a.ID == "CurrentPriceLineStyle").ValueAsString(0, "Dash"));

        // A drawing is listed as its one line; the colour picked there is the colour it is drawn in.
        var first = new DateTime(2026, 12, 8, 10, 0, 0);
        model.RecalculateBandHeights();
        model.AdjustChart(false);
        model.DrawObject("Horizontal Line");
        Assert.True(model.HandleDrawingClick(model.GetPointFromPrice(150, first.AddMinutes(50).ToOADate())));
        var line = model.Objects.OfType<ChartHorizontalLine>().Single();
        ((IChartLine)line).Color = blue;

        using var bitmap = new SKBitmap(new SKImageInfo(800, 600, SKColorType.Bgra8888, SKAlphaType.Premul));
        using var surface = SKSurface.Create(bitmap.Info, bitmap.GetPixels(), bitmap.RowBytes);
        model.Draw(new SkiaChartCanvas(surface, model.Profile));
        var onLine = model.GetPointFromPrice(line.Price, first.AddMinutes(10).ToOADate());
        Assert.Equal(new SKColor(0, 0, 255), bitmap.GetPixel(onLine.X, onLine.Y));
        var priceRow = model.GetPointFromPrice(model.MainSecurity.ValuesSet.Last, first.AddMinutes(10).ToOADate()).Y;
        var dashed = Enumerable.Range(priceRow - 2, 5).Select(y => Enumerable.Range(0, 300).Count(x => bitmap.GetPixel(x, y) == new SKColor(0, 0, 255))).Max();
        Assert.InRange(dashed, 100, 250);
    }
}
