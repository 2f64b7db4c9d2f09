/*
 * Each row passes Map a connected flag, a phase and a delay. It then checks the band, and the text
 * ToStatusText makes from that band and the phase.
 */
using caltaVan.UI.ConnectionInfo;
using RalvoLio.DataClient.Connectivity;

namespace DalmeTix.Tests.caltaVan;

// The connection status band and text the connection info element shows, from the connection's
// state and its estimated data delay against the green/amber thresholds.
public class ConnectionInfoStatusTests
{
    private static readonly TimeSpan Green = TimeSpan.FromMilliseconds(200);
    private static readonly TimeSpan Amber = TimeSpan.FromMilliseconds(800);

    /// <summary>
    /// When not connected the phase decides: Reconnecting shows as Connecting and Idle as
    /// Disconnected. When ready, a delay of 200 ms (equal to Green) is Connected, while both 5000
    /// ms and a zero delay show as Degraded.
    /// </summary>
    [Theory]
    [InlineData(false, ConnectionPhase.Reconnecting, 0, ConnectionInfoStatus.Connecting, "Reconnecting")]
    [InlineData(false, ConnectionPhase.Idle, 0, ConnectionInfoStatus.Disconnected, "Disconnected")]
    [InlineData(true, ConnectionPhase.Ready, 0, ConnectionInfoStatus.Degraded, "Connected (delayed)")]
    [InlineData(true, ConnectionPhase.Ready, 200, ConnectionInfoStatus.Connected, "Connected")]
    [InlineData(true, ConnectionPhase.Ready, 5000, ConnectionInfoStatus.Degraded, "Connected (delayed)")]
    public void StatusFollowsConnectionAndDelay(bool connected, ConnectionPhase phase, int delayMs, ConnectionInfoStatus expected, string text)
    {
        var status = ConnectionInfoStatusMapper.Map(connected, phase, TimeSpan.FromMilliseconds(delayMs), Green, Amber);

        Assert.Equal(expected, status);
        Assert.Equal(text, ConnectionInfoStatusMapper.ToStatusText(status, phase));
    }
}
