/*
 * Runs the REST clients against LocalHttpServer, a local HTTP server the tests start, and checks
 * both sides of each call. On the client side it checks the path, query, method, headers and body,
 * as the server recorded them in Requests. On the reading side it checks how the client reads the
 * canned answer. Each test first points one client at the server, through a static base URL or an
 * app setting, so that setting must be in place before the client's first call.
 */
using System.Configuration;
using System.Text;
using System.Web;
using BaseUtils.RestHelpers;
using RalvoLio.BaseClasses.REST.Amplitude;
using RalvoLio.BaseClasses.REST.PerfLogService;
using RalvoLio.BaseClasses.REST.SlackNotification;

namespace DalmeTix.Tests.RalvoLio;

public class RestClientTests
{
    [Fact]
    public void DashboardClientSearchesUsersAndReadsTheirActivity()
    {
        // Routes by path suffix: the search call gets the match list, and any other path gets the
        // activity payload.
        using var server = new LocalHttpServer((request, _) => request.Url!.AbsolutePath.EndsWith("usersearch")
            ? (200, """{"matches":[{"user_id":"bob","amplitude_id":"42"}],"type":"match_user_or_device_id"}""")
            : (200, """{"userData":{"user_id":"bob","num_events":17,"last_location":{"lat":"40.7"}},"events":[{"event_type":"Order","session_id":5}]}"""));
        // BaseUrl is static, so this points every DashboardClient in the process at this server.
        DashboardClient.BaseUrl = server.Url + "/api/2";
        var client = new DashboardClient("key", "secret");

        var search = client.SearchUser("bob");
        // Requests holds one entry per call the server received, so each Take here pairs with the
        // call made just before it.
        var call = server.Requests.Take();
        Assert.Equal("/api/2/usersearch?user=bob", call.PathAndQuery);
        // Basic authentication: the key and secret are joined with a colon, UTF-8 encoded, then
        // Base64 encoded.
        Assert.Equal("Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("key:secret")), call.Authorization);
        Assert.Equal("42", search.Matches.Single().AmplitudeId);

        var activity = client.GetUserActivity("bob");
        Assert.Equal("/api/2/useractivity?user=bob", server.Requests.Take().PathAndQuery);
        Assert.Equal(17, activity.UserData.NumEvents);
        Assert.Equal("40.7", activity.UserData.LastLocation.Lat);
        // SessionId is nullable, hence .Value; the 5 from the JSON comes back as a long.
        Assert.Equal(("Order", 5L), (activity.Events.Single().EventType, activity.Events.Single().SessionId.Value));
    }

    [Fact]
    public async Task PerfLogQueryAsksTheServiceItsSettingNamesAndReportsFailures()
    {
        var fail = false;
        using var server = new LocalHttpServer((_, _) => fail ? (500, "down") : (200, "[\"line1\"]"));
        // The perf-log query reads its service URL from the exe's appSettings, so the test writes
        // the server's URL into that config file.
        var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
        // The key is removed first so that only this server's URL is held under it, whatever an
        // earlier run left there.
        config.AppSettings.Settings.Remove("PerfLogServiceUrl");
        config.AppSettings.Settings.Add("PerfLogServiceUrl", server.Url);
        config.Save(ConfigurationSaveMode.Modified);
        // Without the refresh, ConfigurationManager.AppSettings would keep serving the section it
        // had already cached.
        ConfigurationManager.RefreshSection("appSettings");

        var job = new QueryJob("host a", "", "order 7", null, "", "", 10, 0, 0);
        // The empty strings, the null and the two zero arguments leave no parameter in the query,
        // and spaces are form-encoded as '+', so "host a" becomes host=host+a.
        Assert.Equal("/api/query/search?host=host+a&searchTerm=order+7&count=10", job.EndPoint);
        Assert.Equal("[\"line1\"]", await PerfLogQuery.ProcessSearch(job));
        Assert.Equal("/api/query/search?host=host+a&searchTerm=order+7&count=10", server.Requests.Take().PathAndQuery);

        fail = true;
        // A 500 answer does not throw; ProcessSearch returns text that starts with the status code
        // and its name.
        Assert.StartsWith("Failed: [500]InternalServerError", await PerfLogQuery.ProcessSearch(job));
    }

    [Fact]
    public void SlackNotificationPostsTheNotificationAsAForm()
    {
        using var server = new LocalHttpServer((_, _) => (200, "ok"));
        SlackNotification.BaseUrl = server.Url;
        var before = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        // Notify is not awaited, so the post is waited for below with a 5000 ms timeout instead of
        // being taken at once.
        SlackNotification.Notify(global::RalvoLio.BaseClasses.REST.SlackNotification.ApplicationId.OrderServer, NotificationLevel.Error, "os-1", "Orders", "Order server down");

        Assert.True(server.Requests.TryTake(out var call, 5000));
        Assert.Equal(("POST", "/do/notification/sendNotification"), (call!.Method, call.PathAndQuery));
        var form = HttpUtility.ParseQueryString(call.Body);
        // The enum values travel as numeric form fields; the expected numbers are the ones this
        // test pins for OrderServer and Error.
        Assert.Equal(("5", "3", "os-1", "Orders", "Order server down"), (form["applicationId"], form["levelId"], form["instance"], form["notificationId"], form["message"]));
        // The timestamp must be in Unix milliseconds, taken at or after the call started and
        // within a one-minute window.
        Assert.InRange(long.Parse(form["notificationTimeMillis"]!), before, before + 60_000);
    }

    private sealed record Position(string Symbol, int Shares);

    [Fact]
    public async Task RestHelperSendsQueryBodyAndTokenAndReadsTheAnswer()
    {
        using var server = new LocalHttpServer((request, _) => request.Url!.AbsolutePath switch
        {
            "/api/positions" => (200, """[{"Symbol":"AAPL","Shares":100}]"""),
            "/api/orders" => (200, "accepted"),
            _ => (404, "no such route"),
        });
        var options = new RestOptions(server.Url, new RestOptionsParameters(TimeSpan.FromSeconds(5), false));

        // An array parameter expands into one repeated query pair per element, ids=1&ids=2, and
        // the token goes in a Bearer Authorization header.
        var positions = await RestHelper.GetAsync<List<Position>>(options, "api/positions", [("account", "A1"), ("ids", new[] { 1, 2 })], token: "jwt1");
        var get = server.Requests.Take();
        Assert.Equal(("/api/positions?account=A1&ids=1&ids=2", "Bearer jwt1"), (get.PathAndQuery, get.Authorization));
        Assert.True(positions.IsSuccessful);
        Assert.Equal(ResponseStatus.Completed, positions.ResponseStatus);
        Assert.Equal(new Position("AAPL", 100), positions.Result.Single());

        // The record is sent as JSON with its property names as declared, and the plain-text
        // answer becomes the result.
        var placed = await RestHelper.PostAsyncJson<string>(options, "api/orders", new Position("MSFT", 5), authToken: "jwt2");
        var post = server.Requests.Take();
        Assert.Equal(("POST", """{"Symbol":"MSFT","Shares":5}"""), (post.Method, post.Body));
        Assert.Equal("accepted", placed.Result);

        // A 404 is not thrown: the response reports failure, keeps the status and body, and leaves
        // Result null.
        var missing = await RestHelper.GetAsync<List<Position>>(options, "api/unknown");
        Assert.False(missing.IsSuccessful);
        Assert.Equal((System.Net.HttpStatusCode.NotFound, "no such route"), (missing.StatusCode, missing.Content));
        Assert.Null(missing.Result);
    }
}
