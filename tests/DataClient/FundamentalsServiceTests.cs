/*
 * Checks the fundamentals lookup and its cache. The first request for a symbol goes to the server
 * with the bearer token from the container's token provider. The parsed record is cached, so a
 * repeat call and the REST service's FundamentalsForSymbol both return the same instance. A failed
 * lookup returns null and is not cached, so it is retried each time. ClearData empties the cache.
 */
using DalmeTix.Tests.RalvoLio;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient.Fundamentals;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.Login;

namespace DalmeTix.Tests.DataClient;

// Sets the process-wide service provider and the fundamentals URL: runs alone.
[Collection(nameof(DalmeTix.Tests.caltaVanConnect.ConnectTestSettings))]
public class FundamentalsServiceTests
{
    [Fact]
    public async Task Fundamentals_are_fetched_once_with_the_token_kept_for_the_quote_rows_and_failures_are_not_kept()
    {
        using var server = new LocalHttpServer((request, _) => request.Url!.AbsolutePath.EndsWith("/AAPL")
            ? (200, """{"ShortName":"Apple","Sector":"Technology","MarketCap":3000000000000,"Eps":6.42}""")
            : (500, """{"message":"down"}"""));
        DalmeTix.Tests.caltaVanConnect.ConnectTestSettings.Set("FundamentalsUrl", server.Url);
        var services = DalmeTix.Tests.caltaVanConnect.ConnectTestSettings.DataClientServices();
        var jwt = DalmeTix.Tests.caltaVanConnect.AuthenticationTests.Jwt("trader.one");
        // The token is set on the container's shared provider, so both services resolved below
        // send it.
        services.GetRequiredService<ISecurityTokenProvider>().SecurityToken = new DalmeTixToken(jwt, "enc", null);
        var rest = services.GetRequiredService<IFundamentalsRestService>();
        var fundamentals = services.GetRequiredService<IInstrumentFundamentsService>();

        var apple = await fundamentals.FundamentalsFor("AAPL");
        var call = server.Requests.Take();
        Assert.Equal(("GET", "/api/rds/equity/AAPL", "Bearer " + jwt), (call.Method, call.PathAndQuery, call.Authorization));
        Assert.Equal(("Apple", "Technology", 3_000_000_000_000L, 6.42m), (apple.ShortName, apple.Sector, apple.MarketCap, apple.Eps));
        Assert.NotNull(apple.UpdatedOn);
        // Assert.Same shows that the second call returns the cached instance instead of a newly
        // parsed one.
        Assert.Same(apple, await fundamentals.FundamentalsFor("AAPL"));
        Assert.Same(apple, rest.FundamentalsForSymbol("AAPL"));

        // The server answers 500 for MSFT, and the lookup turns that into null instead of
        // throwing.
        Assert.Null(await fundamentals.FundamentalsFor("MSFT"));
        Assert.Null(await fundamentals.FundamentalsFor("MSFT"));
        // The count is 2 because the AAPL request was already taken off the queue, so both MSFT
        // attempts reached the server and the failure was not cached.
        Assert.Equal(2, server.Requests.Count);
        Assert.Null(rest.FundamentalsForSymbol("MSFT"));

        // After ClearData even the successful AAPL record is gone, so the next lookup would ask
        // the server again.
        rest.ClearData();
        Assert.Null(rest.FundamentalsForSymbol("AAPL"));
    }
}
