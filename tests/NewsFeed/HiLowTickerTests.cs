using System.Reactive.Subjects;
using caltaVan.Core.Settings;
using caltaVan.SettingsUtilityTools;
using caltaVan.UI.HiLowTicker;
using caltaVan.UIFramework;
using DalmeTix.Tests.caltaVan;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient;
using RalvoLio.DataClient.DataServices.MarketData;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.Research;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.DataClient.Interfaces;

namespace DalmeTix.Tests.NewsFeed;

// The hi/low ticker: its filter (taken over from the older saved shape) picks the exchanges it asks
// the feed for and the hits it shows; its markup colours the rows.
[Collection(nameof(NewsFeedStoriesTests))]
public class HiLowTickerTests
{
    private sealed class Provider : IHiLoProvider
    {
        public readonly Subject<ResearchOrAlarm> Hits = new();
        public readonly List<(string Exchange, bool Add)> Requests = new();
        public IObservable<ResearchOrAlarm> HiLoTickerObservable => Hits;
        public void StartStop(bool start) { }
        public void SendResearchRequest(string[] exchanges, bool add) => Requests.AddRange(exchanges.Select(e => (e, add)));
        public void Dispose() { }
    }

    private sealed class Dispatcher : IHiLoDispatcher
    {
        public readonly List<(string Exchange, bool Add)> Requests = new();
        public IObservable<ResearchOrAlarm> ResearchDataStream { get; } = new Subject<ResearchOrAlarm>();
        public ISubscriptionClient StandardQuotes { get; set; } = null!;
        public void SendResearchRequest(string exchange, bool add) => Requests.Add((exchange, add));
        public void PushResearchOrAlarm(ResearchOrAlarm value) { }
    }

    private sealed record Hit(string Symbol, int Type, double Price, long Volume) : IRspResearchOrAlarm
    {
        public double NetChg => 0.5;
        public double PercNetCh => 1;
    }

    [Fact]
    public void LegacyFilterIsTakenOverAndPicksTheExchangesAndTheHitsShown()
    {
        // The window's rows take the General Preferences' positive / negative colours.
        var colours = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/HiLowTicker/HiLowTickerView.xaml").Descendants().Single(e => e.Name.LocalName == "HiLowTickerCustomFormatBehavior");
        Assert.Equal(("TableView", "{DynamicResource Brushes.Data.Positive}", "{DynamicResource Brushes.Data.Negative}"),
            (colours.Parent!.Parent!.Name.LocalName, (string)colours.Attribute("PositiveBrush"), (string)colours.Attribute("NegativeBrush")));
        // No cell opens an editor, which would take a row's second click from the grid's double-click binding.
        Assert.Equal("False", (string)colours.Parent!.Parent!.Attribute("AllowEditing"));
        var settings = new ComponentSettingsProvider().General;
        settings.Set("HiLowTickerShowConditions", new HiLowTickerShowConditions
        {
            NYSE = true, Nasdaq = true, OTC = false, Amex = false, BATS = false, ISE = false,
            MaxPrice = 50, VolumeLimit = 1000, VolumeType = 2, HiLowTypeFilter = HiLowFilter.DayHigh
        });
        var provider = new Provider();
        // The ticker times its row updates through the program's health metrics, found through the
        // global services (so this class runs apart from the others that set them).
        var oldServices = ServicesProvider.Services;
        ServicesProvider.Services = new ServiceCollection().AddSingleton<IAppHealthMetrics, AppHealthMetrics>().BuildServiceProvider();
        using var ticker = new HiLowTickerViewModel(provider, NullService.Of<IMarketDataService>(), new ImmediateUi(), settings);

        Assert.Equal((true, false, null, 50d, HiLowTickerVolumeComparison.LessThan), (ticker.IncludeNyse, ticker.IncludeOtc, ticker.MinPrice, ticker.MaxPrice, ticker.VolumeComparison));
        Assert.True(settings.HasValue("Filter"));                      // taken over once, then kept as the new filter
        Assert.Equal(HiLowTickerExchangeGroups.Nyse.Concat(HiLowTickerExchangeGroups.Nasdaq).Order(), provider.Requests.Where(r => r.Add).Select(r => r.Exchange).Order());

        provider.Hits.OnNext(new ResearchOrAlarm(new Hit("KEEP", (int)AlarmType.DayHigh, 20, 500)));
        provider.Hits.OnNext(new ResearchOrAlarm(new Hit("PRE", (int)AlarmType.PreMarketHigh, 20, 500)));  // day highs include extended hours
        provider.Hits.OnNext(new ResearchOrAlarm(new Hit("ODD", 42, 20, 500)));                         // an unknown kind always shows
        provider.Hits.OnNext(new ResearchOrAlarm(new Hit("YEAR", (int)AlarmType.YearHigh, 20, 500)));
        provider.Hits.OnNext(new ResearchOrAlarm(new Hit("DEAR", (int)AlarmType.DayHigh, 60, 500)));
        provider.Hits.OnNext(new ResearchOrAlarm(new Hit("BUSY", (int)AlarmType.DayHigh, 20, 5000)));
        SpinWait.SpinUntil(() => ticker.Items.Count >= 3, 3000);
        Thread.Sleep(200);
        Assert.Equal(new[] { "KEEP", "ODD", "PRE" }, ticker.Items.Select(r => r.Symbol).Order());
        Assert.Equal(("Pre-Market High", "Pre-Market"), ticker.Items.Where(r => r.Symbol == "PRE").Select(r => (r.Text, r.Note)).Single());

        provider.Requests.Clear();
        ticker.IncludeNyse = false;                                   // a changed filter drops the rows and the exchange
        Assert.Empty(ticker.Items);
        Assert.Equal(HiLowTickerExchangeGroups.Nyse.Select(e => (e, false)), provider.Requests);
        ServicesProvider.Services = oldServices;
    }

    [Fact]
    public void ClosingOneTickerLeavesTheExchangesAnotherShows()
    {
        var feed = new Dispatcher();
        var provider = new HiLoProvider(feed);
        var oldServices = ServicesProvider.Services;
        ServicesProvider.Services = new ServiceCollection().AddSingleton<IAppHealthMetrics, AppHealthMetrics>().BuildServiceProvider();
        using var open = new HiLowTickerViewModel(provider, NullService.Of<IMarketDataService>(), new ImmediateUi(), new ComponentSettingsProvider().General);
        var closed = new HiLowTickerViewModel(provider, NullService.Of<IMarketDataService>(), new ImmediateUi(), new ComponentSettingsProvider().General);

        closed.IncludeNasdaq = false;
        closed.Dispose();                                             // the open ticker still shows every exchange
        Assert.DoesNotContain(feed.Requests, r => !r.Add);
        open.IncludeNasdaq = false;                                   // the last one showing them lets them go
        Assert.Equal(HiLowTickerExchangeGroups.Nasdaq.Select(e => (e, false)), feed.Requests.Where(r => !r.Add));
        ServicesProvider.Services = oldServices;
    }
}
