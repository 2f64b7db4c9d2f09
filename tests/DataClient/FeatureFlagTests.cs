using BaseUtils;
using DalmeTix.Tests.RalvoLio;
using DalmeTix.Tests.caltaVanConnect;
using RalvoLio.DataClient.FeatureFlags;
using RalvoLio.Models.FeatureFlags;

namespace DalmeTix.Tests.DataClient;

[Collection(nameof(ConnectTestSettings))]
public class FeatureFlagTests
{
    [Fact]
    public async Task Server_flags_give_way_to_settings_and_startup_flags_are_kept_for_the_next_start()
    {
        var file = Path.Combine(Global.ApplicationUserFiles, "FeatureFlags-Last.json");
        File.Delete(file);
        var fail = false;
        using var server = new LocalHttpServer((_, _) => fail
            ? (500, "down")
            : (200, """{"AlgoOrders":"true","Overridden":"true","SessionsCalculator2":"TRUE"}"""));
        // The setting lives in memory and another test class may reload the settings from the file, so it is set just before it is read.
        void Point() => ConnectTestSettings.Set("FeatureFlagsUrl", server.Url);

        var manager = new FeatureFlagManager();
        var startupChanged = 0;
        manager.FlagUsedForAppStartupChanged += (_, _) => startupChanged++;
        // What a "FeatureFlag.Overridden" app setting puts there when the manager starts.
        manager.AppConfigFeatureFlagOverrides["Overridden"] = "false";
        Point();
        await manager.Initialize("tok");

        Assert.Contains("tok", server.Requests.Take().Authorization);
        Assert.True(manager.IsEnabled("AlgoOrders"));
        Assert.False(manager.IsEnabled("Overridden"));
        Assert.True(manager.IsEnabled("SessionsCalculator2"));
        Assert.Equal(1, startupChanged);

        fail = true;
        var nextStart = new FeatureFlagManager();
        Point();
        await nextStart.Initialize("tok");

        Assert.Equal("TRUE", nextStart.GetFeatureFlag(FeatureFlagOption.SessionsCalculator2));
        Assert.False(nextStart.IsEnabled("AlgoOrders"));
        File.Delete(file);
    }
}
