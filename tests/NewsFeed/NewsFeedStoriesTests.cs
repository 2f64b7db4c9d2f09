using System.Configuration;
using System.Reactive.Linq;
using DalmeTix.Tests.RalvoLio;
using DynamicData;
using RalvoLio.DataClient.Newsfeed;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.Login;
using RalvoLio.Models.News.NewsFeed;

namespace DalmeTix.Tests.NewsFeed;

[CollectionDefinition(nameof(NewsFeedStoriesTests), DisableParallelization = true)]
public class NewsFeedStoriesCollection { }

// The news scanner's stories: the news feed service fills each window's stories by query and page.
// (The story rows hold a WPF dispatcher: the day list test makes them without their constructor.)
[Collection(nameof(NewsFeedStoriesTests))]
public class NewsFeedStoriesTests
{
    private sealed class FixedToken : ISecurityTokenProvider
    {
        public DalmeTixToken? SecurityToken { get; set; }
        public IObservable<DalmeTixToken?> SecurityTokenObservable => Observable.Empty<DalmeTixToken?>();
        public string? Jwt => "jwt-7";
    }

    [Fact]
    public async Task NewsFeedServiceFillsAWindowsStoriesByQueryAndPageAndReportsItsConnection()
    {
        var failing = 0;
        using var server = new LocalHttpServer((_, body) =>
        {
            if (body.Contains("\"TextSearch\":\"down\"") && failing-- > 0) return (503, "{}");
            return body.Contains("\"Page\":2")
                ? (200, """{"Stories":[{"Id":5,"Title":"older","Created":"2026-03-09T12:00:00Z"}],"TotalCount":3}""")
                : (200, """{"Stories":[{"Id":9,"Title":"new"},{"Id":8,"Title":"newer"}],"TotalCount":3}""");
        });
        var oldUrl = ConfigurationManager.AppSettings["NewsUrl"];
        DalmeTix.Tests.caltaVanConnect.ConnectTestSettings.Set("NewsUrl", server.Url);
        try
        {
            var api = new NewsfeedApi(new FixedToken());
            var states = new List<bool>();
            using var _ = api.NewsfeedConnectionState.Subscribe(states.Add);
            var stories = api.Stories(4);
            long total = -1;
            using var __ = api.ObserveTotalCount(4).Subscribe(t => total = t);

            var query = new NewsFeedPagedQuery { Main = new NewsFeedMainFilter { Symbols = ["NVDA"] } };
            await api.Subscribe(query, 4, 2);
            var call = server.Requests.Take();
            Assert.Equal(("POST", "/api/newsfeed/stories", "Bearer jwt-7"), (call.Method, call.PathAndQuery, call.Authorization));
            Assert.Contains("\"Symbols\":[\"NVDA\"]", call.Body);
            Assert.Equal(new long[] { 8, 9 }, stories.Keys.Order());
            Assert.Equal(3, total);

            await api.LoadHistoricalStories(new NewsFeedPagedQuery { Pagination = new PaginationFilter { Page = 2, Size = 2 } }, 4);
            Assert.Equal(new long[] { 5, 8, 9 }, stories.Keys.Order());   // an older page is added to the stories held

            failing = 1;                                                    // refused once: tried again, and the new query's page replaces the old
            await api.Subscribe(new NewsFeedPagedQuery { Story = new NewsFeedStoryFilter { TextSearch = "down" } }, 4, 2);
            Assert.Equal(2, server.Requests.Skip(1).Count(r => r.Body.Contains("down")));
            Assert.Equal(new long[] { 8, 9 }, stories.Keys.Order());
            Assert.Empty(api.Stories(5).Items);                             // other windows keep their own stories

            await api.UnSubscribe(4);
            Assert.Equal(0, stories.Count);
            Assert.Equal(0, total);
            Assert.Equal(new[] { false, true }, states);

            DalmeTix.Tests.caltaVanConnect.ConnectTestSettings.Set("NewsUrl", "http://127.0.0.1:1");                    // nobody listens there
            await api.Subscribe(query, 4, 1);
            Assert.Equal(new[] { false, true, false }, states);
            Assert.Equal(0, stories.Count);
        }
        finally
        {
            DalmeTix.Tests.caltaVanConnect.ConnectTestSettings.Set("NewsUrl", oldUrl ?? "");
        }
    }
    // The window's list (StoriesObservableCache over the news feed service's stories): asked again,
    // it keeps its rows; a story an older page brings back under another day moves under that day's
    // header, which is added where the day falls.
    [Fact]
    public async Task AStoryMovedToAnotherDayIsListedUnderThatDaysHeader()
    {
        using var server = new LocalHttpServer((_, body) => (200, body.Contains("\"Page\":2")
            ? """{"Stories":[{"Id":4,"Title":"d","Created":"2026-03-08T16:00:00Z","Updated":"2026-03-08T16:00:00Z"}],"TotalCount":3}"""
            : """{"Stories":[{"Id":4,"Title":"d","Created":"2026-03-10T16:00:00Z","Updated":"2026-03-10T16:00:00Z"},{"Id":3,"Title":"c","Created":"2026-03-10T15:00:00Z","Updated":"2026-03-10T15:00:00Z"},{"Id":2,"Title":"b","Created":"2026-03-09T15:00:00Z","Updated":"2026-03-09T15:00:00Z"}],"TotalCount":3}"""));
        var oldUrl = ConfigurationManager.AppSettings["NewsUrl"];
        DalmeTix.Tests.caltaVanConnect.ConnectTestSettings.Set("NewsUrl", server.Url);
        try
        {
            var api = new NewsfeedApi(new FixedToken());
            using var list = new global::caltaVan.UI.NewsFeed.Utils.StoriesObservableCache(api.Stories(6).Connect(), story =>
            {
                var row = DalmeTix.Tests.caltaVan.LinkGroupTests.Uninitialized<global::caltaVan.UI.NewsFeed.ViewModels.NewsFeedStoryViewModel>();
                row.UpdateFrom(story);
                return row;
            });
            await api.Subscribe(new NewsFeedPagedQuery(), 6, 1);
            // The list asked again (as at each connection) keeps its rows: an open story stays in it.
            var opened = list.ObservableCollection.Single(r => !r.Key.IsHeader && r.Key.StoryId == 3);
            await api.Subscribe(new NewsFeedPagedQuery(), 6, 1);
            Assert.Contains(opened, list.ObservableCollection);
            await api.LoadHistoricalStories(new NewsFeedPagedQuery { Pagination = new PaginationFilter { Page = 2 } }, 6);

            Assert.Equal(new[] { "2026-03-10", "3", "2026-03-09", "2", "2026-03-08", "4" },
                list.ObservableCollection.Select(r => r.Key.IsHeader ? r.Date.ToString("yyyy-MM-dd") : r.Key.StoryId.ToString()));
        }
        finally
        {
            DalmeTix.Tests.caltaVanConnect.ConnectTestSettings.Set("NewsUrl", oldUrl ?? "");
        }
    }

    // The story picked shows over the list; with none picked its panel is collapsed, since WPF shows
    // a content template for no content too (an empty story panel would cover the list).
    [Fact]
    public void TheStoryPanelIsHiddenWhileNoStoryIsPicked()
    {
        var panel = DalmeTix.Tests.caltaVan.SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/NewsFeed/Views/NewsFeedView.xaml").Descendants()
            .Single(e => e.Name.LocalName == "ContentControl" && e.Attributes().Any(a => a.Name.LocalName == "Name" && a.Value == "SelectedStory"));
        var hidden = panel.Descendants().Single(e => e.Name.LocalName == "Trigger" && e.Attribute("Value")?.Value == "{x:Null}");

        Assert.Equal(("Content", "Visibility", "Collapsed"), (hidden.Attribute("Property")?.Value,
            hidden.Elements().Single().Attribute("Property")?.Value, hidden.Elements().Single().Attribute("Value")?.Value));
    }
}
