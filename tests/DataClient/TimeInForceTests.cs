/*
 * Checks that the six time-in-force display strings come back in a fixed order and round-trip
 * through TimeInForceHelper, that GTC maps to GoodTillCancel, and that the lookup is
 * case-sensitive, so lowercase gtc maps to no known value.
 */
using RalvoLio.DataClient.Types;
using RalvoLio.FixAPI.Enums;

namespace DalmeTix.Tests.DataClient;

public class TimeInForceTests
{
    [Fact]
    public void Order_time_in_force_maps_to_its_display_and_back()
    {
        Assert.Equal(new[] { "DAY", "GTC", "OPG", "GTX", "DAY+", "GTC+" }, TimeInForceHelper.AllDisplays());
        foreach (var display in TimeInForceHelper.AllDisplays())
            Assert.Equal(display, TimeInForceHelper.DisplayByTif(TimeInForceHelper.TIFByDisplay(display)));
        Assert.Equal(FixTimeInForce.GoodTillCancel, TimeInForceHelper.TIFByDisplay("GTC"));
        Assert.DoesNotContain(TimeInForceHelper.TIFByDisplay("gtc"), TimeInForceHelper.AllTifs());
    }
}
