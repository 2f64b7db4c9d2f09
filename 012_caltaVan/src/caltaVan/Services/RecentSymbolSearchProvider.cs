/*
 * Keeps a most-recent-first list of at most five symbols in a BehaviorSubject and publishes each
 * new list. AddRecent puts an item in front and drops any case-insensitive duplicate. If the item
 * has no exchange, a background lookup later swaps in the matching search result and republishes.
 * Load seeds the list from persisted items.
 */
using BaseUtils.Extensions;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace caltaVan.Services;

public class RecentSymbolSearchProvider : IRecentSymbolSearchProvider
{
    const int Limit = 5;

    readonly BehaviorSubject<IReadOnlyList<SymbolSearchItem>> _subject = new(new List<SymbolSearchItem>());

    public RecentSymbolSearchProvider(ISymbolSearchService symbolSearchService)
    {
        SymbolSearchService = symbolSearchService;
    }

    public ISymbolSearchService SymbolSearchService { get; }
    public IReadOnlyList<SymbolSearchItem> RecentSymbols => _subject.Value;

    public IObservable<IReadOnlyList<SymbolSearchItem>> ObserveRecentSymbols()
    {
        // Skip(1) drops the value the subject replays on subscribe, so only later changes arrive;
        // GetAndObserveRecentSymbols includes it.
        return _subject.Skip(1);
    }

    public IObservable<IReadOnlyList<SymbolSearchItem>> GetAndObserveRecentSymbols()
    {
        return _subject;
    }

    public void AddRecent(SymbolSearchItem item)
    {
        if (string.IsNullOrWhiteSpace(item?.Ticker))
        {
            return;
        }

        // Re-adding the current first ticker changes nothing and emits nothing.
        if (string.Equals(item.Ticker, RecentSymbols.FirstOrDefault()?.Ticker, StringComparison.InvariantCultureIgnoreCase))
        {
            return;
        }

        // Example: with [A, B, C, D, E], adding c gives [c, A, B, D, E]; adding F gives [F, A, B,
        // C, D].
        List<SymbolSearchItem> newList =
        [
            item,
            .. _subject.Value
            .Where(x => x is not null
                        && !string.IsNullOrWhiteSpace(x.Ticker)
                        && !string.Equals(x.Ticker, item.Ticker, StringComparison.InvariantCultureIgnoreCase))
            .Take(Limit - 1)
        ];

        _subject.OnNext(newList);

        if (string.IsNullOrWhiteSpace(item.Exchange))
        {
            // The lookup is not awaited, so AddRecent returns at once.
            _ = SearchAndReplace(item);
        }
    }

    public void Load(IReadOnlyList<SymbolSearchItem> items)
    {
        if (items == null || items.Count == 0) return;

        // DistinctBy keeps the first item for each ticker; the five-item limit is not applied
        // here.
        List<SymbolSearchItem> newList = new(items.DistinctBy(x => x.Ticker,
            StringComparer.InvariantCultureIgnoreCase));

        _subject.OnNext(newList);
    }

    async Task SearchAndReplace(SymbolSearchItem item, int triesLeft = Limit, CancellationToken token = default)
    {
        if (!string.IsNullOrWhiteSpace(item.Exchange))
        {
            // already have the exchange information
            return;
        }

        // The match uses exact, case-sensitive ticker equality.
        var offlineItem = (await SymbolSearchService.GetListOfSuggestedSymbols(item.Ticker, token)
            .ConfigureAwait(false))
            .FirstOrDefault(x => x.Ticker == item.Ticker);

        if (offlineItem is not null)
        {
            // The current list is changed in place and the same instance is emitted again.
            var newList = (List<SymbolSearchItem>)_subject.Value;
            newList.Replace(item, offlineItem);

            _subject.OnNext(newList);
            return;
        }

        // Retry if didn't get a match
        if (triesLeft > 0)
        {
            await Task.Delay(TimeSpan.FromSeconds(10), token)
                .ConfigureAwait(false);

            await SearchAndReplace(item, triesLeft - 1, token)
                .ConfigureAwait(false);
        }
    }
}
