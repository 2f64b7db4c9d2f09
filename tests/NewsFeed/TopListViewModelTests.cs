/*
 * Checks that TopListViewModel restores its exchange and list from settings, asks the dispatcher
 * for that list when it is built, and takes its title and sort column from the list. Choosing a
 * new exchange saves it and sends a new request. The fake Dispatcher records each request instead
 * of sending it.
 */
using caltaVan.Components.TopList;
using caltaVan.Core.Columns;
using caltaVan.Core.Settings;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.DataClient.TopLists;
using RalvoLio.Models.DataClient.Enums;
using RalvoLio.Models.DataClient.Interfaces;

namespace DalmeTix.Tests.NewsFeed;

// The top list window: its saved exchange and list choose the list it asks the feed for, its title
// and the column it sorts by; a new choice is saved and asked for in turn.
public class TopListViewModelTests
{
    private sealed class Dispatcher : ITopListDispatcher
    {
        /// <summary>
        /// Only exchange and list are recorded; the count argument is ignored.
        /// </summary>
        public readonly List<(ExchangeEnum, TopListEnum)> Requests = new();
        public event EventHandler<ITopList> OnTopListMessage;
        public bool Connected => true;
        public void DispatchTopListMessage(ITopList message) => OnTopListMessage?.Invoke(this, message);
        public void SendTopListRequest(ExchangeEnum exchange, TopListEnum topList, int count = 10) => Requests.Add((exchange, topList));
    }

    [Fact]
    public void SavedChoiceSelectsTheListTitleAndSortAndANewChoiceIsSavedAndAskedFor()
    {
        // Keeps any existing context and installs a plain one when the test thread has none, so
        // code reading SynchronizationContext.Current during construction finds one.
        SynchronizationContext.SetSynchronizationContext(SynchronizationContext.Current ?? new SynchronizationContext());
        var settings = new ComponentSettingsProvider().General;
        // The settings keys are the view model's property names, which is how it finds its saved
        // choice.
        settings.Set(nameof(TopListViewModel.SelectedExchange), ExchangeEnum.PinkSheets);
        settings.Set(nameof(TopListViewModel.SelectedSortOption), TopListEnum.PercentChangeDown);
        var dispatcher = new Dispatcher();
        using var lists = new TopListSymbolProvider(dispatcher);

        using var topList = new TopListViewModel(NullService.Of<IMarketDataProvider>(), lists, settings);

        Assert.Equal((ExchangeEnum.PinkSheets, TopListEnum.PercentChangeDown), dispatcher.Requests.Single());
        Assert.Equal("Top List - OTC - % Change Down", topList.ListTitle);
        // Percent change down sorts the day's percent change ascending, so the biggest drop comes
        // first.
        var sorted = topList.Columns.Single(c => c.SortIndex == 0);
        Assert.Equal(("LivePricing.DayPctChanged", SortOrder.Asc), (sorted.Binding, sorted.SortOrder));

        topList.SelectedExchange = topList.AvailableExchanges.First();   // "All" is left out of the title
        Assert.Equal("Top List - % Change Down", topList.ListTitle);
        // The new exchange is written back to the same settings object straight away.
        Assert.Equal(ExchangeEnum.ALL, settings.ValueOf<ExchangeEnum>(nameof(TopListViewModel.SelectedExchange)));
        Assert.Equal((ExchangeEnum.ALL, TopListEnum.PercentChangeDown), dispatcher.Requests.Last());
    }
}
