using caltaVan.Components;

namespace DalmeTix.Tests.LevelII;

// DataMgr_ComHandler relays the Level II display settings to the windows that subscribe.
public class LevelIIRelayTests
{
    [Fact]
    public void ScaleValueIsZoomedAndFlooredOnlyWhileZoomIsOn()
    {
        var relay = new DataMgr_ComHandler();
        var sent = new List<LevelIIScaleEventEventArgs>();
        relay.LevelIIScaleEvent += (_, e) => sent.Add(e);

        relay.setLevelIIScaleValue(500);   // no zoom: passes as it is
        relay.setScaleZoom(50);
        relay.setLevelIIScaleValue(800);   // 800 + 50% = 1200
        relay.setLevelIIScaleValue(500);   // 750, floored at 1000

        Assert.Equal([(500, 0), (0, 50), (1200, 0), (1000, 0)], sent.Select(e => (e.ScaleValue, e.ScaleZoom)));
    }
}
