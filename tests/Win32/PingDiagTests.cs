/*
 * Runs the ping diagnostic against loopback. StartPing returns before the pings finish, so the
 * test waits on two reset events set by the diagnostic's events, then reads the first recorded
 * node. A second start right away throws, and so does a start with no host.
 */
using System.Net;
using System.Net.NetworkInformation;
using RalvoLio.Win32.Sockets.Tools;

namespace DalmeTix.Tests.Win32;

public class PingDiagTests
{
    [Fact]
    public void PingsLoopbackAndReportsTheNode()
    {
        using var diag = new PingDiag(times: 2, timeout: 2000) { HostNameOrAddress = "127.0.0.1" };
        using var found = new ManualResetEventSlim();
        using var completed = new ManualResetEventSlim();
        diag.PingNodeFound += (_, e) => found.Set();
        diag.AllPingCompleted += (_, _) => completed.Set();

        diag.StartPing();
        Assert.Throws<InvalidOperationException>(() => diag.StartPing());

        Assert.True(found.Wait(TimeSpan.FromSeconds(10)));
        Assert.True(completed.Wait(TimeSpan.FromSeconds(10)));
        var node = diag.Nodes[0];
        Assert.Equal(IPAddress.Loopback, node.Address);
        Assert.Equal(IPStatus.Success, node.Status);
        Assert.NotEqual(global::RalvoLio.Win32.Sockets.Tools.PingReply.InvalidPing, node.RoundtripTime);
    }

    [Fact]
    public void RefusesAnEmptyHost()
    {
        using var diag = new PingDiag();
        // Assert.Throws matches the exact type, so a start with no host must raise a plain
        // Exception, not a subclass of it.
        Assert.Throws<Exception>(() => diag.StartPing());
    }
}
