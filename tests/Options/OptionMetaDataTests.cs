/*
 * Loads option chain metadata through the registered IOptionMetaDataProvider from a local HTTP
 * server in place of the platform. It checks the sorted expirations and strikes, the OSI symbols
 * and the at-the-money fallback, and that an unknown root yields null. Both tests repoint
 * PlatformSupportUrl before building the services.
 */
using System.Configuration;
using BaseUtils;
using DalmeTix.Tests.RalvoLio;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient;
using RalvoLio.DataClient.Extensions;
using RalvoLio.DataClient.Options;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.FixAPI.Enums;

namespace DalmeTix.Tests.Options;

// Sets the process-wide ServicesProvider.Services and the platform URL setting: runs alone.
[CollectionDefinition(nameof(OptionMetaDataTests), DisableParallelization = true)]
public class OptionMetaDataTestsCollection { }

[Collection(nameof(OptionMetaDataTests))]
public class OptionMetaDataTests
{
    [Fact]
    public async Task The_registered_provider_builds_the_chain_from_the_platform_option_list()
    {
        // Strikes and expirations are sent out of order, so the asserts below can show that the
        // provider sorts them.
        using var server = new LocalHttpServer((request, _) => request.Url!.AbsolutePath.Contains("/api/options/alloptions/XOPT")
            ? (200, """
                    {"Root":{"Root":"XOPT","Underlying":"XOP","ContractUnit":100},
                     "All":[{"Date":{"Year":2027,"Month":2,"Day":19},"Strikes":[105,95,100,102.5]},
                            {"Date":{"Year":2027,"Month":1,"Day":15},"Strikes":[50]}]}
                    """)
            : (404, "{}"));
        DalmeTix.Tests.caltaVanConnect.ConnectTestSettings.Set("PlatformSupportUrl", server.Url);
        var services = DalmeTix.Tests.caltaVanConnect.ConnectTestSettings.DataClientServices();

        // Asked for "xopt", the provider requests the upper-case root, since the server answers
        // only paths containing XOPT.
        using var metaData = await services.GetRequiredService<IOptionMetaDataProvider>().LoadForSymbol("xopt")
            .WaitAsync(TimeSpan.FromSeconds(20));

        Assert.NotNull(metaData);
        Assert.Equal(("XOPT", "XOP"), (metaData!.Root, metaData.Underlying));
        Assert.Equal([new DateTime(2027, 1, 15), new DateTime(2027, 2, 19)], metaData.Expirations);
        // The 16:00 time of day doesn't matter; the February chain is still found.
        var february = metaData.OptionSymbolsFor(new DateTime(2027, 2, 19, 16, 0, 0));
        // The strikes are sorted to 95, 100, 102.5, 105; with no quote of the underlying, the
        // third of these four, 102.5, is taken as at-the-money.
        Assert.Equal([95m, 100m, 102.5m, 105m], february.Select(c => c.Call.Strike));
        Assert.Equal((FixPutCall.Call, FixPutCall.Put), (february[2].Call.PutCall, february[2].Put.PutCall));
        // OSI form: the root padded to six characters, yymmdd, C or P, then the strike times 1000
        // in eight digits, so 102.5 becomes 00102500.
        Assert.Equal("XOPT  270219C00102500", february[2].Call.ToString());
        Assert.Equal("XOPT  270219P00102500", february[2].Put.ToString());
        // No quote of the underlying yet: the middle strike stands for at-the-money.
        Assert.Equal(102.5m, metaData.AtmStrikeFor(new DateTime(2027, 2, 19)));
        // An expiration that isn't in the list gives an empty chain and no at-the-money strike.
        Assert.Empty(metaData.OptionSymbolsFor(new DateTime(2027, 3, 19)));
        Assert.Null(metaData.AtmStrikeFor(new DateTime(2027, 3, 19)));
    }

    [Fact]
    public async Task A_root_the_platform_does_not_know_loads_no_chain()
    {
        using var server = new LocalHttpServer((_, _) => (404, "{}"));
        DalmeTix.Tests.caltaVanConnect.ConnectTestSettings.Set("PlatformSupportUrl", server.Url);
        var services = DalmeTix.Tests.caltaVanConnect.ConnectTestSettings.DataClientServices();

        var metaData = await services.GetRequiredService<IOptionMetaDataProvider>().LoadForSymbol("NOOPT")
            .WaitAsync(TimeSpan.FromSeconds(20));

        Assert.Null(metaData);
    }
}
