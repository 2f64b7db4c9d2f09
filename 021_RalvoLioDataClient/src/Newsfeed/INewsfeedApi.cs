using System;
using System.Threading.Tasks;
using DynamicData;
using RalvoLio.Models.News.NewsFeed;

namespace RalvoLio.DataClient.Newsfeed;

/// <summary>
/// The news feed service as the news scanner windows use it. Each window works under an index of
/// its own: the stories of its current query are kept in that index's cache, with the number of
/// stories the query matches in all.
/// </summary>
public interface INewsfeedApi
{
    /// <summary>
    /// True while the news feed service answers, false after it could not be reached; a window
    /// subscribes its query again when it comes back.
    /// </summary>
    IObservable<bool> NewsfeedConnectionState { get; }

    /// <summary>
    /// The stories of the index's query, keyed by story id; the same cache for the index's
    /// lifetime.
    /// </summary>
    IObservableCache<NewsFeedStory, long> Stories(int index);

    /// <summary>
    /// How many stories the index's query matches in all (0 before any answer), the current
    /// value first.
    /// </summary>
    IObservable<long> ObserveTotalCount(int index);

    /// <summary>
    /// Makes <paramref name="query"/> the index's query: its first page replaces the stories held.
    /// A call that fails (no answer or a refusal) is tried up to <paramref name="attempts"/> times.
    /// </summary>
    Task Subscribe(NewsFeedPagedQuery query, int index, int attempts);

    /// <summary>
    /// Drops the index's query and its stories.
    /// </summary>
    Task UnSubscribe(int index);

    /// <summary>
    /// Adds an older page of the index's query (the page the query's pagination names) to its
    /// stories.
    /// </summary>
    Task LoadHistoricalStories(NewsFeedPagedQuery query, int index);
}
