using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using BaseUtils;
using BaseUtils.RestHelpers;
using DynamicData;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.News.NewsFeed;

namespace RalvoLio.DataClient.Newsfeed;

using Logging = BaseUtils.Logging;

/// <summary>
/// One page of stories the news feed service answers a query with, and how many stories the query
/// matches in all.
/// </summary>
public class NewsFeedPage
{
    public List<NewsFeedStory> Stories { get; set; } = new();
    public long TotalCount { get; set; }
}

/// <summary>
/// The news feed service over REST (next to the news service, at <see cref="ApiUrls.NewsUrl"/>):
/// a query is posted to <c>/api/newsfeed/stories</c> with the user's token and answered with a
/// <see cref="NewsFeedPage"/>.
/// </summary>
public class NewsfeedApi : INewsfeedApi
{
    private sealed class IndexState
    {
        public readonly SourceCache<NewsFeedStory, long> Stories = new(story => story.Id);
        public readonly BehaviorSubject<long> TotalCount = new(0);
        /// <summary>
        /// Counts the index's subscribe and unsubscribe calls, so an answer that arrives after a
        /// newer call is dropped.
        /// </summary>
        public int Generation;
    }

    private readonly ISecurityTokenProvider _securityTokenProvider;
    private readonly ConcurrentDictionary<int, IndexState> _indexes = new();
    private readonly BehaviorSubject<bool> _connectionState = new(false);

    public NewsfeedApi(ISecurityTokenProvider securityTokenProvider)
    {
        _securityTokenProvider = securityTokenProvider;
    }

    private static string BaseUrl => ApiUrls.NewsUrl + "/api/newsfeed";

    public IObservable<bool> NewsfeedConnectionState => _connectionState.DistinctUntilChanged();

    public IObservableCache<NewsFeedStory, long> Stories(int index) => State(index).Stories.AsObservableCache();

    public IObservable<long> ObserveTotalCount(int index) => State(index).TotalCount.AsObservable();

    public async Task Subscribe(NewsFeedPagedQuery query, int index, int attempts)
    {
        ArgumentNullException.ThrowIfNull(query);
        IndexState state = State(index);
        int generation;
        lock (state)
        {
            generation = ++state.Generation;
        }

        NewsFeedPage page = null;
        for (int attempt = 0; attempt < Math.Max(1, attempts) && page == null; attempt++)
        {
            page = await Post(query).ConfigureAwait(false);
        }

        if (page == null)
        {
            return;
        }

        lock (state)
        {
            if (state.Generation != generation)
            {
                return;
            }

            // The page replaces the stories; one kept by id is updated in place (a window's open
            // story stays in its list).
            state.Stories.EditDiff(page.Stories ?? new List<NewsFeedStory>(), (_, _) => false);
            state.TotalCount.OnNext(page.TotalCount);
        }
    }

    public Task UnSubscribe(int index)
    {
        if (_indexes.TryGetValue(index, out IndexState state))
        {
            lock (state)
            {
                state.Generation++;
                state.Stories.Clear();
                state.TotalCount.OnNext(0);
            }
        }

        return Task.CompletedTask;
    }

    public async Task LoadHistoricalStories(NewsFeedPagedQuery query, int index)
    {
        ArgumentNullException.ThrowIfNull(query);
        IndexState state = State(index);
        int generation;
        lock (state)
        {
            generation = state.Generation;
        }

        NewsFeedPage page = await Post(query).ConfigureAwait(false);
        if (page == null)
        {
            return;
        }

        lock (state)
        {
            // A page of a query the index no longer shows is dropped.
            if (state.Generation != generation)
            {
                return;
            }

            state.Stories.AddOrUpdate(page.Stories ?? new List<NewsFeedStory>());
            state.TotalCount.OnNext(page.TotalCount);
        }
    }

    private IndexState State(int index) => _indexes.GetOrAdd(index, _ => new IndexState());

    /// <summary>
    /// Null when the service could not be reached or refused the query; the connection state
    /// follows whether it could be reached.
    /// </summary>
    private async Task<NewsFeedPage> Post(NewsFeedPagedQuery query)
    {
        try
        {
            IResponse<NewsFeedPage> response = await RestHelper.PostAsyncJson<NewsFeedPage>(new RestOptions(BaseUrl), "/stories", query,
                _securityTokenProvider.Jwt).ConfigureAwait(false);
            // Any answer from the service means it is reachable, a refusal included.
            _connectionState.OnNext(response.StatusCode != 0);
            if (response.IsSuccessful && response.Result != null)
            {
                return response.Result;
            }

            Logging.LogError(nameof(NewsfeedApi), nameof(Post), $"News feed query failed: {(int)response.StatusCode} {response.ErrorMessage ?? response.StatusDescription}");
        }
        catch (Exception ex)
        {
            _connectionState.OnNext(false);
            Logging.LogException(ex);
        }

        return null;
    }
}
