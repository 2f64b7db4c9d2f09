/*
 * Tests the REST clients against a LocalHttpServer that records each request it receives. Each
 * test points a setting or a RestOptions at the server's URL, makes a call, then takes one
 * recorded request per call from server.Requests to check its method, path, query, Authorization
 * header and body. FixedToken supplies a constant JWT, so every expected header is "Bearer jwt-1".
 * Each server's handler chooses status and body from the request, which lets one client be checked
 * on both success and failure.
 */
using System.Configuration;
using System.Reactive.Linq;
using DalmeTix.Tests.RalvoLio;
using Microsoft.Extensions.DependencyInjection;
using BaseUtils.RestHelpers;
using RalvoLio.DataClient.RESTApis;
using RalvoLio.DataClient.RESTApis.News;
using RalvoLio.DataClient.RESTApis.Watchlist;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.Login;

namespace DalmeTix.Tests.DataClient;

// Sets the process-wide news URL: runs alone.
[Collection(nameof(DalmeTix.Tests.caltaVanConnect.ConnectTestSettings))]
public class DataClientRestTests
{
    /// <summary>
    /// Jwt is the only member the asserts depend on; the token observable emits nothing.
    /// </summary>
    private sealed class FixedToken : ISecurityTokenProvider
    {
        public DalmeTixToken? SecurityToken { get; set; }
        public IObservable<DalmeTixToken?> SecurityTokenObservable => Observable.Empty<DalmeTixToken?>();
        public string? Jwt => "jwt-1";
    }

    [Fact]
    public async Task NewsClientAsksTheNewsServiceWithTheTokenAndReadsTheHeadlines()
    {
        // Only paths ending in "/get" succeed, so the headline request gets 200 and the
        // subscription POST gets 500.
        using var server = new LocalHttpServer((request, _) => request.Url!.AbsolutePath.EndsWith("/get")
            ? (200, """[{"Id":7,"Title":"Chips rally","Symbols":["NVDA"],"UtcTime":1700000000000}]""")
            : (500, """{"message":"down"}"""));
        DalmeTix.Tests.caltaVanConnect.ConnectTestSettings.Set("NewsUrl", server.Url);
        var client = new NewsHttpClient(new FixedToken());

        // Page 2 and 25 results show up as Page=2 and NumOfResults=25; NumOfResults is checked
        // with Contains because its place in the query is not pinned.
        var news = await client.GetNews(2, 25, symbol: "NVDA");
        var call = server.Requests.Take();
        Assert.Equal("GET", call.Method);
        Assert.StartsWith("/api/news/get?Page=2&Symbol=NVDA", call.PathAndQuery);
        Assert.Contains("NumOfResults=25", call.PathAndQuery);
        Assert.Equal("Bearer jwt-1", call.Authorization);
        Assert.True(news.IsSuccessful);
        Assert.Equal((7L, "Chips rally", "NVDA"), (news.Result.Single().Id, news.Result.Single().Title, news.Result.Single().Symbols.Single()));

        await client.GetNews(1, 25, publisherId: "12");                 // a publisher asked for filters the headlines
        Assert.Contains("PublisherId=12", server.Requests.Take().PathAndQuery);

        // The handler's 500 for this path is what makes IsSuccessful false.
        var failed = await client.SubscribeSignalRData("NVDA", "chips");
        var post = server.Requests.Take();
        Assert.Equal(("POST", "/api/news/subscriptions/add?symbol=NVDA&keyword=chips"), (post.Method, post.PathAndQuery));
        Assert.False(failed.IsSuccessful);
    }

    [Fact]
    public async Task RequestProviderSendsQueryForGetAndJsonBodyForPostAndWatchListsDeleteByRoute()
    {
        // GET receives {"Rows":3}, which deserializes to a dictionary with Rows = 3; every other
        // method receives the plain text "ok".
        using var server = new LocalHttpServer((request, body) => (200, request.HttpMethod == "GET" ? """{"Rows":3}""" : "ok"));
        var provider = new RestRequestProvider(new FixedToken());
        var options = new RestOptions(server.Url);

        // The parameters reach the query string in the order they are listed: Symbol, then Page.
        var get = await provider.GetAsync<Dictionary<string, int>>(options, "/scan", [new Parameter("Symbol", "AAPL"), new Parameter("Page", 2)]);
        var call = server.Requests.Take();
        Assert.Equal(("GET", "/scan?Symbol=AAPL&Page=2", "Bearer jwt-1"), (call.Method, call.PathAndQuery, call.Authorization));
        Assert.Equal(3, get.Result["Rows"]);

        // The anonymous object is serialized with its property name unchanged, giving the body
        // {"Query":"chips"}.
        var post = provider.Post<string>(options, "/search", new JsonBody(new { Query = "chips" }));
        call = server.Requests.Take();
        Assert.Equal(("POST", "/search", """{"Query":"chips"}"""), (call.Method, call.PathAndQuery, call.Body));
        Assert.Equal("ok", post.Result);

        DalmeTix.Tests.caltaVanConnect.ConnectTestSettings.Set("WatchlistUrl", server.Url);
        // The id goes into the route, /api/watchlist/42/delete, not into the query.
        var deleted = await new WatchListHttpClient(new FixedToken()).Delete("42");
        call = server.Requests.Take();
        Assert.Equal(("DELETE", "/api/watchlist/42/delete"), (call.Method, call.PathAndQuery));
        Assert.True(deleted.IsSuccessful);
    }

    // Upload Log Files sends the zip its form made (LogUploadForm, WinForms: not made here) through
    // the data client's LogsSender: the zip's bytes base64-encoded, posted to PlatformSupportUrl.
    [Fact]
    public async Task TheLogUploadPostsTheZipBase64EncodedToTheSupportService()
    {
        using var server = new LocalHttpServer((_, _) => (200, "true"));
        DalmeTix.Tests.caltaVanConnect.ConnectTestSettings.Set("PlatformSupportUrl", server.Url);
        var zip = Path.GetTempFileName();
        // These four bytes base64-encode to the eight characters "UEsDBA==", including two padding
        // characters, which the last assert expects.
        File.WriteAllBytes(zip, [0x50, 0x4B, 3, 4]);

        Assert.True(await DalmeTix.Tests.caltaVanConnect.ConnectTestSettings.DataClientServices().GetRequiredService<LogsSender>().SendLogs(zip));
        var call = server.Requests.Take();
        // The expected upload path ends with a slash.
        Assert.Equal(("POST", "/api/log/upload/", "UEsDBA=="), (call.Method, call.PathAndQuery, call.Body));
    }
}
