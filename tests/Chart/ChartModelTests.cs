using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtils.Interfaces;
using CybeVio.ChartControl;
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.ChartControl.Renderer;
using CybeVio.Data;
using CybeVio.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient;
using RalvoLio.FixAPI.Enums;
using Sessions;
using CybeVio.Skia;
using SkiaSharp;
using Xunit;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Apizr;
using CybeVio.Services;
using RalvoLio.DataClient.RESTApis.Logos;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.Accounts;

namespace DalmeTix.Tests.Chart;

public class ChartModelTests
{
    // The control the model draws into: a fixed 800 x 600 surface, no scroll bar unless given one.
    internal sealed class Surface : IChartControl
    {
        public ChartModel Model { get; set; }
        public int Width => 800;
        public int Height => 600;
        public bool Visible => true;
        public IChartScrollBar ScrollBar { get; init; }
        public ISessionTimeData SessionTimeData { get; set; }
        public bool BottomPanelVisible { get; set; }
        public int BottomPanelHeight { get; set; }
        public bool MouseWithinBounds { get; set; }
        public bool MouseWithinBoundsCrossHair => false;
        public bool IsLeftMouseDown => false;
        public bool IsControlPressed => false;
        public ChartCursor CurrentCursor { get; set; }
        public ChartPoint Position => ChartPoint.Empty;
        public IImage CreateImage(byte[] data)
        {
            var image = new SkiaImageHandler();
            image.InflateImage(data);
            return image;
        }
        public void Invalidate() { }
        public void InvokeOnDispatcher(Action action) => action();
    }

    private static ValuesSet MinuteBars(int count, out DateTime first, string symbol = "AAA")
    {
        var values = new ValuesSet();
        values.Initialize(symbol, "NYSE", Period.Minute, 1, 0, ChartBufferType.AllPresent, 0d, false, 0);
        first = new DateTime(2026, 12, 8, 10, 0, 0);
        for (int i = 0; i < count; i++)
        {
            double open = 100 + i;
            values.AddBar(first.AddMinutes(i).ToOADate(), open, open + 2, open - 1, open + 1, 1000);
        }
        return values;
    }

    internal static ChartModel ModelWithBars() => ModelWithBars(60, out _);

    private static ChartModel ModelWithBars(int count, out DateTime first)
    {
        ServicesProvider.Services ??= new ServiceCollection().BuildServiceProvider();
        var model = new ChartModel();
        model.Control = new Surface { Model = model };
        model.AdjustChartBounds();
        model.AddSecurity("AAA", Period.Minute, 1, model.BandPrice);
        model.LoadFromValuesSet(MinuteBars(count, out first), Period.Minute, 1, ChartType.Candlestick, 0);
        return model;
    }

    [Fact]
    public void Indicator_set_saved_through_the_manager_adds_its_studies_under_their_names_to_another_chart()
    {
        const string macd = "E28F4FDB-FE36-4721-8A5E-836CC280FAFD", ma = "6E8D66F8-9309-4010-959C-7D06D02589FF";
        var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "sets-" + Guid.NewGuid().ToString("N") + ".xml");
        try
        {
            var source = ModelWithBars();
            var mine = source.AddIndicator(macd);
            mine.Name = "My MACD";
            // The properties dialog sets a line's looks through the line.
            IChartLine line = mine.Series(0);
            (line.Color, line.PenStyle, line.PenWeight, line.Visible, line.ShowLastIndicator) = (0xFF0000FFu, global::CybeVio.PenStyle.Dash, global::CybeVio.IndicatorPenWeight.Single, false, false);
            source.AddIndicator(ma);
            var saved = new BaseClasses.XmlPersistFile(string.Empty);
            source.SaveIndicatorsToNode(saved);
            new global::caltaVan.IndicatorManager.IndicatorManager(file).AddOrUpdate("Mine", saved.SaveToString(false));

            // The flat form a chart saves, and the form grouped in BAND nodes, both add the studies.
            var grouped = $"<INDICATOR_SET><BAND NAME=\"PRICE\"><INDICATOR OBJECTID=\"{ma}\" /><INDICATOR OBJECTID=\"00000009-0000-0000-0000-000000000000\" /></BAND><BAND NAME=\"Osc\"><INDICATOR OBJECTID=\"{macd}\" /></BAND></INDICATOR_SET>";
            foreach (var set in new[] { new global::caltaVan.IndicatorManager.IndicatorManager(file)["Mine"], grouped })
            {
                var target = ModelWithBars();
                var node = new BaseClasses.XmlPersistFile(string.Empty);
                node.LoadFromString(set);
                Assert.True(target.LoadIndicatorsFromNode(node));

                var studies = target.Indicators.Where(i => i.Indicator != null).ToList();
                Assert.Equal(new[] { ma, macd }, studies.Select(i => i.ObjectID).OrderBy(id => id == macd));
                Assert.Same(target.BandPrice, studies.Single(i => i.ObjectID == ma).BandOwner);
                Assert.NotSame(target.BandPrice, studies.Single(i => i.ObjectID == macd).BandOwner);
                Assert.Equal(set == grouped ? "MACD" : "My MACD", studies.Single(i => i.ObjectID == macd).Name);
                Assert.Equal(2, target.ChartBands.Count);
                if (set == grouped)
                    continue;

                // The lines keep their looks, whether the study is added or already on the chart.
                IChartLine Looks() => studies.Single(i => i.ObjectID == macd).Series(0);
                var kept = (line.Color, line.PenStyle, line.PenWeight, line.Visible, line.ShowLastIndicator);
                Assert.Equal(kept, (Looks().Color, Looks().PenStyle, Looks().PenWeight, Looks().Visible, Looks().ShowLastIndicator));
                (Looks().Color, Looks().Visible) = (0xFF00FF00u, true);
                Assert.True(target.LoadIndicatorsFromNode(node));
                Assert.Equal(kept, (Looks().Color, Looks().PenStyle, Looks().PenWeight, Looks().Visible, Looks().ShowLastIndicator));
            }
        }
        finally
        {
            System.IO.File.Delete(file);
        }
    }

    [Fact]
    public void A_study_setting_edited_in_the_properties_dialog_is_the_studys_own_and_recalculates_it()
    {
        var model = ModelWithBars();
        ChartObject triangular = model.AddIndicator("A35A4C09-E395-4636-90D4-78A182242B1C");
        // The dialog lists the object's Attributes and writes the typed text with ValueAsString;
        // once closed, the hosts compute each study again from the first bar.
        Assert.True(triangular.Attributes.Single(a => a.Name == "Period").ValueAsString(0, "30"));
        var study = (ChartIndicator)triangular;
        study.Indicator.Calculate(0, model.MainSecurity.ValuesSet.FirstBarIndex);

        // Closes rise by one a bar (160 at bar 59); two 16-bar averages lag them by 15, valid from
        // bar 2 * (30 - 2) = 56, not the default period's 24.
        var values = study.SeriesValues(0);
        Assert.Equal((56, 142d, 145d), (values.FirstBarIndex + values.BeginValidOffset, values[56], values[59]));
        // A moving average of prices is drawn with them, on an axis still spanning the bars (99 to 161).
        Assert.Same(model.BandPrice, study.BandOwner);
        model.AdjustChart(false);
        Assert.True(study.ChartAxis.AxisMinValue <= 99 && study.ChartAxis.AxisMaxValue >= 161, $"{study.ChartAxis.AxisMinValue} - {study.ChartAxis.AxisMaxValue}");
    }

    [Fact]
    public void Studies_are_scaled_from_their_first_valid_bar()
    {
        var model = ModelWithBars();
        // Bollinger bands of 20 bars have none before bar 19: the price band keeps to the prices,
        // whatever average they are set to.
        model.AddIndicator("28E8282A-92AE-4AFB-B054-9D62CA960AF0");
        var triangular = model.AddIndicator("28E8282A-92AE-4AFB-B054-9D62CA960AF0");
        Assert.True(triangular.Attributes.Single(a => a.Name == "MA Style").ValueAsString(0, "Triangular"));
        triangular.Indicator.Calculate(0, model.MainSecurity.ValuesSet.FirstBarIndex);
        // The 10 / 20 bar price oscillator of closes rising one a bar is 5 once both are valid;
        // added to a MACD's band (lines up to 6.87), the band's axis spans both studies.
        var macd = model.AddIndicator("E28F4FDB-FE36-4721-8A5E-836CC280FAFD");
        var apo = model.AddIndicator("06C48274-7C66-481E-A08D-3170634F1207", macd.BandOwner);
        model.AdjustChart(false);

        Assert.InRange(model.MainIndicator.ChartAxis.AxisMinValue, 80, 101);
        Assert.InRange(apo.ChartAxis.AxisMaxValue, 6.87, 8);
        // In its band the oscillator is drawn higher for a higher value, over its zero line
        // (the study's static line, in magenta).
        Assert.True(apo.ChartAxis.CalcChartYPosValue(5) < apo.ChartAxis.CalcChartYPosValue(0));
        using var bitmap = new SKBitmap(new SKImageInfo(800, 600, SKColorType.Bgra8888, SKAlphaType.Premul));
        using var surface = SKSurface.Create(bitmap.Info, bitmap.GetPixels(), bitmap.RowBytes);
        model.Draw(new SkiaChartCanvas(surface, model.Profile));
        Assert.Equal(SKColors.Magenta, bitmap.GetPixel(10, apo.ChartAxis.CalcChartYPosValue(0)));
        // A left press on the oscillator's line (as the chart control hands it on) selects it,
        // for the chart's Delete and the properties a double-click opens.
        model.StartManipulation(new ChartPoint(model.BottomAxis.CalcXPosIndex(40), apo.ChartAxis.CalcChartYPosValue(5)), ManipulationMode.Left);
        model.EndManipulation();
        Assert.Same(apo, model.SelectedObj);
        // Studies hidden from the toolbar (Hide All) leave the price band to the bars: lows from
        // 99, highs to 161, a tenth of that added each side.
        model.ChangeIndicatorsVisibility(false);
        model.AdjustChart(false);
        Assert.Equal((92.8, 167.2), (Math.Round(model.MainIndicator.ChartAxis.AxisMinValue, 6), Math.Round(model.MainIndicator.ChartAxis.AxisMaxValue, 6)));

        // Studies selected and deleted by key (the chart's Delete) take their band with them, and
        // the price band's bottom, now the chart's, is no split to drag.
        foreach (var study in new[] { apo, macd })
        {
            model.SelectedObj = study;
            Assert.True(model.TryDeleteSelectedObject());
        }
        Assert.Single(model.ChartBands);
        Assert.NotEqual(global::CybeVio.ChartPart.BandSplit, model.GetChartPart(new ChartPoint(300, model.BandPrice.AllBounds.Bottom - 1)).Part);
    }

    // A symbol with no bars yet (or a period its bars cannot be cut into) loads as an empty chart.
    [Fact]
    public void A_symbol_with_no_bars_loads_as_an_empty_chart()
    {
        var model = ModelWithBars();
        var none = new ValuesSet();
        none.Initialize("BBB", "NYSE", Period.Minute, 1, 0, ChartBufferType.AllPresent, 0d, false, 0);
        model.LoadFromValuesSet(none, Period.Minute, 1, ChartType.Candlestick, 0);
        Assert.Equal(0, model.MainSecurity.ValuesSet.Count);
    }

    // Intraday bars over the 16:00 close with the profile's date separation defaults (For Day on,
    // For Open and For Close off): the close gets its dashed line only once For Close is on.
    [Fact]
    public void The_closes_date_separator_follows_Show_Date_Separation_For_Close()
    {
        foreach (var forClose in new[] { false, true })
        {
            var model = ModelWithBars(400, out var first);
            model.Profile.AllAttributes.ShowDateSeparationForClose.Value = forClose;
            model.AdjustChart(false);
            using var bitmap = new SKBitmap(new SKImageInfo(800, 600, SKColorType.Bgra8888, SKAlphaType.Premul));
            using var surface = SKSurface.Create(bitmap.Info, bitmap.GetPixels(), bitmap.RowBytes);
            model.Draw(new SkiaChartCanvas(surface, model.Profile));
            // The line is 2 px wide left of the close's x; the after-hours shading covers its right half.
            int x = model.BottomAxis.CalcXPosValue(first.AddHours(6).ToOADate()) - model.ChartBounds.Left - 1;
            var band = model.BandPrice.ChartBounds;
            Assert.Equal(forClose, Enumerable.Range(band.Top, band.Height).Any(y => bitmap.GetPixel(x, y) == SKColors.Gray));
        }
    }

    [Fact]
    public void Model_loads_bars_keeps_bands_indicators_trades_and_drawings_and_maps_prices_to_points()
    {
        ServicesProvider.Services ??= new ServiceCollection().BuildServiceProvider();
        var model = new ChartModel();
        model.Control = new Surface { Model = model };
        model.AdjustChartBounds();

        model.AddSecurity("AAA", Period.Minute, 1, model.BandPrice);
        var bars = MinuteBars(60, out var first);
        model.LoadFromValuesSet(bars, Period.Minute, 1, ChartType.Candlestick, 0);
        model.RecalculateBandHeights();
        model.AdjustChart(false);

        // Bars and the band that holds the security.
        Assert.Equal(60, model.MainSecurity.ValuesSet.Count);
        Assert.Contains(model.BandPrice, model.ChartBands);
        Assert.Contains(model.MainSecurity, model.BandPrice.Indicators);
        Assert.Same(model.MainSecurity, model.BandPrice.SecurityIndicator);

        // Prices map to points: later bars further right, higher prices higher up, and the point
        // of a bar's date and price maps back to that bar.
        var axis = model.MainIndicator.ChartAxis;
        Assert.True(axis.AxisMinValue <= 140 && axis.AxisMaxValue >= 160);
        var date50 = first.AddMinutes(50).ToOADate();
        var low = model.GetPointFromPrice(145, date50);
        var high = model.GetPointFromPrice(155, date50);
        Assert.True(high.Y < low.Y);
        Assert.True(model.GetPointFromPrice(150, first.AddMinutes(55).ToOADate()).X > low.X);
        Assert.Equal(50, model.BottomAxis.CalcIndexByPos(low.X));
        Assert.InRange(low.Y, model.BandPrice.ChartBounds.Top, model.BandPrice.ChartBounds.Bottom);

        // Trades are kept by date, and the price band reports each filled trade as a position; an
        // order of the account that expired unfilled (as the hosts take it from its execution
        // report) traded nothing and is none.
        var expired = new ExecutionReportDto { Symbol = "AAA", Side = FixSide.Sell, ExecType = FixExecutionReport.Expired, OrderQty = 10, OrderPrice = 170m, LastUpdated = first.AddMinutes(45) };
        model.SetOrders(new List<ChartTrade>
        {
            new ChartTrade { Symbol = "AAA", Side = FixSide.Sell, Shares = 10, AvgPrice = 158m, Date = first.AddMinutes(40) },
            new ChartTrade { Symbol = "AAA", Side = FixSide.Buy, Shares = 10, AvgPrice = 131m, Date = first.AddMinutes(30) },
            new ChartTrade(new PortfolioOrder(new Order(expired))),
        });
        Assert.Equal(new[] { FixSide.Buy, FixSide.Sell, FixSide.Sell }, model.Trades.Select(t => t.Side));
        Assert.Equal(new[] { FixSide.Buy, FixSide.Sell }, model.BandPrice.OrderHistory.Select(o => o.Order.Side));
        var positions = model.BandPrice.OrderHistory.SelectMany(o => o.Positions).ToList();
        Assert.Equal(131d, positions.Single(p => p.BuyTimestamp != 0).AvgBuyPrice);
        // With "Show In Position Shaded" on, the chart is shaded from the buy to the sell, a bar
        // either side: the background three bars before the buy is as after the sell, not shaded.
        model.Profile.AllAttributes.ShowInPositionShaded.Value = true;
        using (var shaded = new SKBitmap(new SKImageInfo(800, 600, SKColorType.Bgra8888, SKAlphaType.Premul)))
        using (var shadedSurface = SKSurface.Create(shaded.Info, shaded.GetPixels(), shaded.RowBytes))
        {
            model.Draw(new SkiaChartCanvas(shadedSurface, model.Profile));
            SKColor At(int minute) { var p = model.GetPointFromPrice(110, first.AddMinutes(minute).ToOADate()); return shaded.GetPixel(p.X, p.Y); }
            Assert.Equal(At(44), At(27));
            Assert.NotEqual(At(44), At(35));
        }

        // A study goes in a band of its own below the price band, computed over the bars, and
        // the band leaves with it.
        var macd = model.AddIndicator("E28F4FDB-FE36-4721-8A5E-836CC280FAFD");
        Assert.Same(macd, model.Indicators.Single());
        Assert.Equal(2, model.ChartBands.Count);
        Assert.Equal(59, macd.SeriesValues(1).LastBarIndex);
        Assert.True(model.ChartBands[1].AllBounds.Top >= model.BandPrice.AllBounds.Bottom);

        // A horizontal line drawn with one click keeps the price under the click.
        model.DrawObject("Horizontal Line");
        Assert.True(model.HandleDrawingClick(model.GetPointFromPrice(150, date50)));
        var line = model.Objects.OfType<ChartHorizontalLine>().Single();
        Assert.InRange(line.Price, 149, 151);
        Assert.Same(model.BandPrice, line.BandOwner);

        // Parallel lines take their second price from a second click, or from where the mouse is
        // let go after a drag, as the chart control hands the mouse on.
        foreach (var drag in new[] { false, true })
        {
            model.DrawObject("Horizontal Parallel Lines");
            int price = drag ? 125 : 145;
            var (from, to) = (model.GetPointFromPrice(price, first.AddMinutes(10).ToOADate()), model.GetPointFromPrice(price - 10, first.AddMinutes(12).ToOADate()));
            foreach (var (down, up) in drag ? new[] { (from, to) } : new[] { (from, from), (to, to) })
            {
                model.StartManipulation(down, ManipulationMode.Left);
                model.HandleDrawingClick(down);
                model.EndManipulation();
                model.CompleteDrawingPivotOnMouseUp(up);
            }
            var lines = model.Objects.OfType<ChartHorizontalParallelLine>().Last();
            Assert.InRange(lines.Pivots[1].Y, price - 10.5, price - 9.5);
        }
        // A second click in the study's band below is taken where it is, under the price band's
        // prices, not at the same height within the price band.
        model.DrawObject("Horizontal Parallel Lines");
        var upper = model.GetPointFromPrice(128, first.AddMinutes(10).ToOADate());
        foreach (var click in new[] { upper, new ChartPoint(upper.X, model.ChartBands[1].ChartBounds.Top + 10) })
        {
            model.StartManipulation(click, ManipulationMode.Left);
            model.HandleDrawingClick(click);
            model.EndManipulation();
        }
        Assert.True(model.Objects.OfType<ChartHorizontalParallelLine>().Last().Pivots[1].Y < axis.AxisMinValue);
        model.RemoveIndicator(macd);
        Assert.Single(model.ChartBands);

        // The whole chart draws through a Skia canvas: the last candle's body is painted in the
        // up colour where the model maps it, and the horizontal line crosses the band at its price in the
        // chart's drawing pen (red until another colour is picked).
        using var bitmap = new SKBitmap(new SKImageInfo(800, 600, SKColorType.Bgra8888, SKAlphaType.Premul));
        using var surface = SKSurface.Create(bitmap.Info, bitmap.GetPixels(), bitmap.RowBytes);
        model.Draw(new SkiaChartCanvas(surface, model.Profile));
        var body = model.GetPointFromPrice(159, first.AddMinutes(59).ToOADate());
        Assert.Equal(new SKColor(0, 128, 0), bitmap.GetPixel(body.X, body.Y));
        // The highest visible price (the last bar's high, 161) is marked with a dot in that colour.
        var top = model.GetPointFromPrice(161, first.AddMinutes(59).ToOADate());
        Assert.Equal(new SKColor(0, 128, 0), bitmap.GetPixel(top.X + 3, top.Y));
        var onLine = model.GetPointFromPrice(line.Price, first.AddMinutes(10).ToOADate());
        Assert.Equal(new SKColor(255, 0, 0), bitmap.GetPixel(onLine.X, onLine.Y));
        // The price labels (100.00, 102.50, ...) are drawn in the axis column right of the plot.
        var column = model.BandPrice.AxisBounds;
        Assert.Contains(Enumerable.Range(column.Left, column.Width), x => Enumerable.Range(axis.CalcChartYPosValue(105), 20).Any(y => bitmap.GetPixel(x, y) != SKColors.White));

        // The mouse as the chart control hands it on (a press starts with All, a wheel step with
        // ZoomIn | ZoomOut): a wheel step over the date axis narrows it, a left-drag in the plot
        // pans it, and a dragged line takes the price it is let go at.
        var dates = model.BottomAxis;
        int Periods() => dates.GetPeriodsInRange(dates.AxisMinValue, dates.AxisMaxValue);
        void Mouse(ChartPoint at, int dx, int dy, int wheel = 0)
        {
            var mode = wheel == 0 ? ManipulationMode.Left : ManipulationMode.Wheel;
            model.StartManipulation(at, mode, wheel == 0 ? ManipulationAllowedActions.All : ManipulationAllowedActions.ZoomIn | ManipulationAllowedActions.ZoomOut);
            model.HandleManipulation(new ChartPoint(at.X + dx, at.Y + dy), mode, wheel);
            model.EndManipulation();
        }
        int periods = Periods();
        Mouse(new ChartPoint(400, dates.Bounds.Top + dates.Bounds.Height / 2), 0, 0, 120);
        Assert.True(Periods() < periods);
        double start = dates.AxisMinValue, was = line.Price;
        Mouse(model.GetPointFromPrice(140, first.AddMinutes(50).ToOADate()), 100, 0);
        Assert.True(dates.AxisMinValue < start);
        Mouse(model.GetPointFromPrice(was, first.AddMinutes(55).ToOADate()), 0, -40);
        Assert.True(line.Price > was + 1);

        // While the regular session trades (the session manager's SessionStart), the countdown to
        // the next one-minute bar is drawn: 30 s into the last bar, 30 s remain.
        model.Control = new Surface { Model = model, SessionTimeData = new SessionTimeData { CurrentSession = SessionType.SessionStart, CurrentTime = first.AddMinutes(59.5) } };
        Assert.Equal("00:30", model.GetRemainingTimeInCandlePresentation());
    }

    [Fact]
    public void A_drawing_comes_back_for_its_symbol_in_the_pen_and_text_it_was_given()
    {
        ServicesProvider.Services ??= new ServiceCollection().BuildServiceProvider();
        ChartModel Chart()
        {
            var chart = new ChartModel();
            chart.Control = new Surface { Model = chart };
            chart.AdjustChartBounds();
            chart.AddSecurity("DRW", Period.Minute, 1, chart.BandPrice);
            chart.LoadFromValuesSet(MinuteBars(60, out _, "DRW"), Period.Minute, 1, ChartType.Candlestick, 0);
            chart.RecalculateBandHeights();
            chart.AdjustChart(false);
            return chart;
        }

        var model = Chart();
        var line = new ChartHorizontalLine(model, model.BandPrice, model.GetPointFromPrice(150, model.MainSecurity.ValuesSet.DateValues[50]), ChartPoint.Empty);
        line.SetColor(0xFF0000FFu);
        line.SetStyle(global::CybeVio.PenStyle.Dash);
        line.SetStyle(global::CybeVio.IndicatorPenWeight.Single);
        // A text note's text is typed in the properties dialog's attribute tree.
        var note = new ChartTextNote(model, model.BandPrice, model.GetPointFromPrice(140, model.MainSecurity.ValuesSet.DateValues[20]), ChartPoint.Empty);
        Assert.True(note.Attributes.Single(a => a.Name == "Text").ValueAsString(0, "Sell here"));
        // The drawing toolbar's pen for new drawings is saved with them, and read back from the
        // file (as after a restart) by the next chart of the symbol, also when saved under a culture
        // that writes its minus as U+2212 (an opaque colour's ARGB is negative) and read under another.
        model.DrawingPersistenceProperties.PenStyle = global::CybeVio.PenStyle.Dot;
        model.DrawingPersistenceProperties.PenColor = 0xFF0000FFu;
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("sv-SE");
        try { model.SaveDrawingObjects(); } finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
        ChartModel.DrawingObjectsXmlFile = null;

        var restored = Chart();
        restored.LoadDrawingObjects();
        var back = restored.Objects.OfType<ChartHorizontalLine>().Single();
        Assert.Equal((line.Price, line.Color, global::CybeVio.PenStyle.Dash, global::CybeVio.IndicatorPenWeight.Single), (back.Price, back.Color, back.StylePen, back.StyleWeight));
        var backNote = restored.Objects.OfType<ChartTextNote>().Single();
        Assert.Equal(("Sell here", "Sell here"), (backNote.Text, backNote.Attributes.Single(a => a.Name == "Text").ValueAsString(0)));
        var drawn = new ChartHorizontalLine(restored, restored.BandPrice, ChartPoint.Empty, ChartPoint.Empty);
        Assert.Equal((global::CybeVio.PenStyle.Dot, (ChartColor)0xFF0000FFu), (drawn.StylePen, drawn.Color));
    }

    // The logo server: a 4 x 4 PNG for AAA, 404 for any other symbol; it counts the requests.
    private sealed class LogoServer : IRalvoLioApiLogosExternal
    {
        public int Requests;

        public Task<HttpResponseMessage> GetLogoByType(string symbol, LogoType logoType, IApizrRequestOptions options)
        {
            Interlocked.Increment(ref Requests);
            if (symbol != "AAA")
                return Task.FromResult(new HttpResponseMessage(HttpStatusCode.NotFound));
            using var bitmap = new SKBitmap(4, 4);
            bitmap.Erase(SKColors.Red);
            byte[] png = bitmap.Encode(SKEncodedImageFormat.Png, 100).ToArray();
            return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { Content = new ByteArrayContent(png) });
        }
    }

    [Fact]
    public async Task Logo_is_fetched_once_in_the_background_then_drawn_from_the_cache_and_a_missing_one_is_not_asked_again()
    {
        ServicesProvider.Services ??= new ServiceCollection().BuildServiceProvider();
        var model = new ChartModel();
        var control = new Surface { Model = model };
        model.Control = control;
        var server = new LogoServer();
        var logos = new LogoService(new ApizrManager<IRalvoLioApiLogosExternal>(server));

        IImage image = logos.GetOrStartFetch("AAA", control);
        for (int i = 0; i < 100 && image == null; i++)
        {
            await Task.Delay(50);
            image = logos.GetOrStartFetch("AAA", control);
        }
        Assert.False(image!.IsEmpty);

        Assert.Null(logos.GetOrStartFetch("ZZZ", control));
        for (int i = 0; i < 100 && server.Requests < 2; i++)
            await Task.Delay(50);
        await Task.Delay(100);
        Assert.Null(logos.GetOrStartFetch("ZZZ", control));
        await Task.Delay(100);
        Assert.Equal(2, server.Requests);
    }
}
