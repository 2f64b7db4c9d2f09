/*
 * Checks EventCooldown, which holds a callback back until input has been quiet for the set delay:
 * a burst gives a single call with its last value, Cancel and Dispose drop a pending call, and an
 * optional maximum delay forces a call while input keeps coming.
 */
using System.Threading;
using RalvoLio.Models.Threading;

namespace DalmeTix.Tests.Models;

public class EventCooldownTests
{
    [Fact]
    public void ABurstGivesOneCallWithTheLastValue()
    {
        var calls = new System.Collections.Concurrent.ConcurrentQueue<int>();
        using var fired = new ManualResetEventSlim();
        using var cooldown = new EventCooldown<int>(TimeSpan.FromMilliseconds(150), v => { calls.Enqueue(v); fired.Set(); });

        for (var i = 1; i <= 5; i++)
            cooldown.Accumulate(i);

        Assert.True(fired.Wait(TimeSpan.FromSeconds(5)));
        // The extra wait after the first call gives any second call time to show up before the
        // queue is checked.
        Thread.Sleep(400);
        Assert.Equal(new[] { 5 }, calls);
    }

    [Fact]
    public void CancelledOrDisposedCooldownDoesNotCall()
    {
        var calls = 0;
        var cancelled = new EventCooldown(TimeSpan.FromMilliseconds(50), () => Interlocked.Increment(ref calls));
        var disposed = new EventCooldown(TimeSpan.FromMilliseconds(50), () => Interlocked.Increment(ref calls));

        cancelled.Accumulate();
        cancelled.Cancel();
        disposed.Accumulate();
        disposed.Dispose();
        // Accumulating after Dispose must neither call the action nor throw.
        disposed.Accumulate();
        Thread.Sleep(400);

        Assert.Equal(0, calls);
        Assert.True(disposed.IsDisposed);
        cancelled.Dispose();
    }

    [Fact]
    public void AMaximumDelayCallsDuringALongBurst()
    {
        using var fired = new ManualResetEventSlim();
        // A 10 second cooldown with a 100 ms maximum; input every 20 ms never lets the cooldown
        // lapse, so only the maximum can fire within the 5 second limit.
        using var cooldown = new EventCooldown(TimeSpan.FromSeconds(10), fired.Set, TimeSpan.FromMilliseconds(100));

        var start = DateTime.UtcNow;
        while (!fired.IsSet && DateTime.UtcNow - start < TimeSpan.FromSeconds(5))
        {
            cooldown.Accumulate();
            Thread.Sleep(20);
        }

        Assert.True(fired.IsSet);
    }
}
