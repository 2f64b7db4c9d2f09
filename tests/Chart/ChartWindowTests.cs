using System.Drawing;
using System.Globalization;
using BaseClasses;
using caltaVan.Core.Settings;
using caltaVan.UI.CybeVio;
using caltaVan.UI.CybeVio.Component;
using CybeVio.Attribute;
using CybeVio.ChartControl;
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.Interfaces;
using CybeVio.Skia;
using DalmeTix.Tests.caltaVan;
using DalmeTix.Tests.caltaVanConnect;
using DalmeTix.Tests.NewsFeed;
using DalmeTix.Tests.RalvoLio;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Subscriptions;
using Sessions;
using SkiaSharp;

namespace DalmeTix.Tests.Chart;

// The chart window ("Charts" on the toolbar). Its view and toolbars are WPF, so the tests take the
// paths they rest on: the data client's chart data loading the chart model as the window sets it
// up, the window's saved bar size, and the properties dialog's edits of the model.
[Collection(nameof(ConnectTestSettings))]
public class ChartWindowTests
{
    [Fact]
    public async Task A_symbols_bars_come_from_the_chart_server_into_the_chart_model_and_each_bar_size_asks_for_its_interval()
    {
        using var server = new LocalHttpServer((_, _) => (200,
            """[{"DateTime":"2026-03-02T10:05:00","Open":11,"High":13,"Low":10,"Close":12.5,"Volume":250},{"DateTime":"2026-03-02T10:00:00","Open":10,"High":12,"Low":9,"Close":11,"Volume":100}]"""));
        ConnectTestSettings.Set("ChartsUrl", server.Url);
        var charts = ConnectTestSettings.DataClientServices().GetRequiredService<IChartDataProvider>();

        // The model as the window's load sets it up for a 5 minute chart of AAA.
        var model = new ChartModel();
        model.Control = new ChartModelTests.Surface { Model = model };
        model.BeginDataUpdate();
        model.Period = Period.Minute;
        model.Interval = 5;
        model.ChartType = ChartType.Candlestick;
        model.Symbol = "AAA";
        model.ChartChanged();
        model.EndDataUpdate();

        var id = await charts.Subscribe("AAA", model.Period, model.Interval, model.MainSecurity.ValuesSet);
        Assert.NotEqual(Guid.Empty, id);
        Assert.Equal("/api/charts/bars/AAA?interval=300000&bars=960", server.Requests.Take().PathAndQuery);
        var bars = model.MainSecurity.ValuesSet;
        Assert.Equal((2, 12.5, 250d), (bars.Count, bars.Last, bars.VolumeValues[1]));
        charts.Unsubscribe(id);

        // The toolbar's bar sizes: minutes, seconds, and the daily chart (which keeps no interval).
        foreach (var (period, interval, asked) in new[] { (Period.Minutes, 15, "interval=900000&bars=320"), (Period.Seconds, 5, "interval=5000&bars=5000"), (Period.Days, 0, "interval=0&bars=252") })
        {
            charts.Unsubscribe(await charts.Subscribe("AAA", period, interval, model.MainSecurity.ValuesSet));
            Assert.EndsWith(asked, server.Requests.Take().PathAndQuery);
        }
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
                new ImmediateUi(), new global::caltaVan.IndicatorManager.IndicatorManager(file), new global::caltaVan.AlarmManager.AlarmManager(), settings);
        }

        ICybeVioBarsHost daily = Restored(Periodicity.Daily, 0), minutes = Restored(Periodicity.ByMinute, 0);
        Assert.Equal((Period.Daily, 0), (daily.ChartPeriod, daily.Interval));
        Assert.Equal((Period.Minute, 5), (minutes.ChartPeriod, minutes.Interval));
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
    }
}
