/*
 * Turns a keyed stream of news stories into one flat, sorted list of UI rows, with a day-header
 * row for each calendar date that has stories. Each change set updates private dictionaries: the
 * view model and date for each story, and the header and story count for each date. It then edits
 * a DynamicData SourceCache in one batch, and SortAndBind keeps ObservableCollection in order. A
 * header is created when its date's count goes from zero to one and removed when the count drops
 * back to zero.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Reactive.Concurrency;
using System.Reactive.Linq;

using BaseUtils;

using DynamicData;
using DynamicData.Binding;

using RalvoLio.Models.News.NewsFeed;

using caltaVan.UI.NewsFeed.ViewModels;

namespace caltaVan.UI.NewsFeed.Utils;

public sealed class StoriesObservableCache : IDisposable
{
    readonly IDisposable _sourceSubscription;
    readonly IDisposable _rowsSubscription;
    readonly Func<NewsFeedStory, NewsFeedStoryViewModel> _storyFactory;

    /// <summary>
    /// Headers and stories share this cache and are told apart by the key's IsHeader flag.
    /// </summary>
    readonly SourceCache<INewsFeedStoryRow, NewsFeedStoryRowKey> _rows = new(row => row.Key);
    /// <summary>
    /// _stories and _storyDates are keyed by story id, while _headers and _dateCounts are keyed by
    /// date.
    /// </summary>
    readonly Dictionary<long, NewsFeedStoryViewModel> _stories = new();
    readonly Dictionary<long, DateOnly> _storyDates = new();
    readonly Dictionary<DateOnly, NewsFeedDayHeaderViewModel> _headers = new();
    readonly Dictionary<DateOnly, int> _dateCounts = new();
    public ObservableCollection<INewsFeedStoryRow> ObservableCollection { get; } = new();

    public StoriesObservableCache(IObservable<IChangeSet<NewsFeedStory, long>> source, Func<NewsFeedStory, NewsFeedStoryViewModel> storyFactory, IScheduler scheduler = null)
    {
        ArgumentNullException.ThrowIfNull(source, nameof(source));
        ArgumentNullException.ThrowIfNull(storyFactory, nameof(storyFactory));
        _storyFactory = storyFactory;

        SortAndBindOptions options = new SortAndBindOptions() { Scheduler = scheduler };
        // Rows are sorted newest date first. Within a date, the header's KindSort of 0 puts it
        // ahead of rows with a higher KindSort. After that, rows go newest created first, then by
        // higher story id.
        _rowsSubscription = _rows.Connect()
                                   .SortAndBind(ObservableCollection, SortExpressionComparer<INewsFeedStoryRow>.Descending(row => row.Date)
                                                                                                              .ThenByAscending(row => row.KindSort)
                                                                                                              .ThenByDescending(row => row.SortCreated)
                                                                                                              .ThenByDescending(row => row.Key.StoryId)
                                               ,
                                                options)
                                   .Subscribe();

        if (scheduler is not null)
            source = source.ObserveOn(scheduler);

        // The source is subscribed last, after the factory and the row binding are ready, because
        // a source that emits on subscribe calls ApplyChanges at once.
        _sourceSubscription = source.Subscribe(ApplyChanges);
    }

    void ApplyChanges(IChangeSet<NewsFeedStory, long> changes)
    {
        // All changes in one set go through a single Edit, so the bound collection receives them
        // as one batch.
        _rows.Edit(updater =>
        {
            foreach (Change<NewsFeedStory, long> change in changes)
            {
                switch (change.Reason)
                {
                    case ChangeReason.Add:
                    case ChangeReason.Update:
                    case ChangeReason.Refresh:
                        // Refresh is handled like Update, so the story is re-read from the current
                        // value.
                        AddOrUpdateStory(change.Current, updater);
                        break;

                    case ChangeReason.Remove:
                        RemoveStory(change.Key, updater);
                        break;
                }
            }
        });
    }

    void AddOrUpdateStory(NewsFeedStory story, ISourceUpdater<INewsFeedStoryRow, NewsFeedStoryRowKey> updater)
    {
        DateOnly date = GetStoryDate(story);

        if (!_stories.TryGetValue(story.Id, out NewsFeedStoryViewModel viewModel))
        {
            // For a new story, the date is counted in the same batch, so its header is added
            // alongside the story.
            viewModel = _storyFactory.Invoke(story);
            _stories.Add(story.Id, viewModel);
            _storyDates.Add(story.Id, date);
            IncrementDate(date, updater);
            updater.AddOrUpdate(viewModel);
            return;
        }

        // The existing view model is updated in place, and AddOrUpdate re-emits it so the sorted
        // binding sees the new values.
        viewModel.UpdateFrom(story);
        updater.AddOrUpdate(viewModel);

        // Example: if a story's date moves from the 3rd to the 4th and it was the 3rd's only
        // story, the 3rd's header is removed and the 4th gains a header when its count goes from 0
        // to 1.
        if (_storyDates.TryGetValue(story.Id, out DateOnly existingDate) && existingDate != date)
        {
            DecrementDate(existingDate, updater);
            IncrementDate(date, updater);
            _storyDates[story.Id] = date;
        }
    }

    void RemoveStory(long storyId, ISourceUpdater<INewsFeedStoryRow, NewsFeedStoryRowKey> updater)
    {
        // An unknown id is ignored, so repeated removes do nothing.
        if (!_stories.Remove(storyId))
            return;

        updater.Remove(NewsFeedStoryRowKey.Story(storyId));
        if (_storyDates.Remove(storyId, out DateOnly date))
            DecrementDate(date, updater);
    }

    void IncrementDate(DateOnly date, ISourceUpdater<INewsFeedStoryRow, NewsFeedStoryRowKey> updater)
    {
        // Example: the second story on a date raises its count from 1 to 2 without creating
        // another header.
        if (_dateCounts.TryGetValue(date, out int count))
        {
            _dateCounts[date] = count + 1;
            return;
        }

        _dateCounts.Add(date, 1);
        NewsFeedDayHeaderViewModel headerViewModel = new NewsFeedDayHeaderViewModel(date);
        _headers.Add(date, headerViewModel);
        updater.AddOrUpdate(headerViewModel);
    }

    void DecrementDate(DateOnly date, ISourceUpdater<INewsFeedStoryRow, NewsFeedStoryRowKey> updater)
    {
        // An uncounted date is ignored; at a count of 1, the date's header row is removed from the
        // cache.
        if (!_dateCounts.TryGetValue(date, out int count))
            return;

        if (count > 1)
            _dateCounts[date] = count - 1;
        else
        {
            _dateCounts.Remove(date);
            _headers.Remove(date);
            updater.Remove(NewsFeedStoryRowKey.Header(date));
        }
    }


    /// <summary>
    /// The header day comes from the Created instant after the ToEasternTime conversion, not from
    /// the UTC calendar date.
    /// </summary>
    static DateOnly GetStoryDate(NewsFeedStory story) => DateOnly.FromDateTime(story.Created.UtcDateTime.ToEasternTime().Date);

    public void Dispose()
    {
        // The source is disposed first, so no further ApplyChanges call can edit the cache after
        // it is disposed.
        _sourceSubscription.Dispose();
        _rowsSubscription.Dispose();
        _rows.Dispose();
    }
}

/// <summary>
/// This is the header row for one date: its KindSort is 0, and its Name is the long date in the
/// current culture.
/// </summary>
public sealed class NewsFeedDayHeaderViewModel : INewsFeedStoryRow
{
    public NewsFeedDayHeaderViewModel(DateOnly date)
    {
        Date = date;
        Key = NewsFeedStoryRowKey.Header(date);
        // ToDateTime(TimeOnly.MaxValue) gives the last tick of the day with unspecified kind, so
        // DateTimeOffset applies the local offset.
        SortCreated = new DateTimeOffset(date.ToDateTime(TimeOnly.MaxValue));
    }

    public NewsFeedStoryRowKey Key { get; }
    public DateOnly Date { get; }
    public DateTimeOffset SortCreated { get; }
    public int KindSort => 0;
    public string Name => Date.ToString("D", CultureInfo.CurrentCulture);
}

/// <summary>
/// Header keys carry the date with StoryId 0, and story keys carry the id with a default date, so
/// record equality keeps the two kinds apart even for story id 0.
/// </summary>
public readonly record struct NewsFeedStoryRowKey(bool IsHeader, long StoryId, DateOnly Date)
{
    public static NewsFeedStoryRowKey Header(DateOnly date) => new NewsFeedStoryRowKey(true, 0, date);
    public static NewsFeedStoryRowKey Story(long storyId) => new NewsFeedStoryRowKey(false, storyId, default);
}
