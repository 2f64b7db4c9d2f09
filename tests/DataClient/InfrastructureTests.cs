/*
 * Covers two pieces of client infrastructure. The first is the scheduler from
 * CreateSynchronizedJobQueueScheduler: it must run queued jobs one at a time in submission order,
 * skip a job whose handle is disposed before it starts, and still run delayed work. The second is
 * AbstractDataService.Dispatch, which must deliver a message to every stream whose type the
 * message's runtime type matches.
 */
using System.Collections.Concurrent;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using RalvoLio.DataClient.DataServices;
using RalvoLio.DataClient.Infrastructure;

namespace DalmeTix.Tests.DataClient;

public class InfrastructureTests
{
    [Fact]
    public void SynchronizedJobQueueScheduler_runs_jobs_one_at_a_time_in_order()
    {
        var scheduler = new SchedulerProvider().CreateSynchronizedJobQueueScheduler();
        var order = new ConcurrentQueue<int>();
        int running = 0, overlaps = 0;
        using var done = new CountdownEvent(50);

        for (int i = 0; i < 50; i++)
        {
            int n = i;
            scheduler.Schedule(() =>
            {
                // running above 1 means another job is inside this body at the same moment; the
                // spin widens the window in which such an overlap would show.
                if (Interlocked.Increment(ref running) > 1) Interlocked.Increment(ref overlaps);
                Thread.SpinWait(1000);
                order.Enqueue(n);
                Interlocked.Decrement(ref running);
                done.Signal();
            });
        }

        Assert.True(done.Wait(TimeSpan.FromSeconds(10)));
        Assert.Equal(0, overlaps);
        // Jobs 0 to 49 must finish in exactly the order they were scheduled.
        Assert.Equal(Enumerable.Range(0, 50), order);
    }

    [Fact]
    public void SynchronizedJobQueueScheduler_skips_a_job_disposed_before_it_runs_and_runs_delayed_work()
    {
        var scheduler = new SchedulerProvider().CreateSynchronizedJobQueueScheduler();
        using var gate = new ManualResetEventSlim();
        using var delayed = new ManualResetEventSlim();
        bool cancelledRan = false;

        // This job blocks the queue until gate is set, so the next job is still waiting when its
        // handle is disposed.
        scheduler.Schedule(() => gate.Wait(TimeSpan.FromSeconds(5)));   // holds the queue
        var cancelled = scheduler.Schedule(() => cancelledRan = true);
        cancelled.Dispose();
        // The 50 ms delayed job must still run after the queue is released.
        scheduler.Schedule(TimeSpan.FromMilliseconds(50), () => delayed.Set());
        gate.Set();

        Assert.True(delayed.Wait(TimeSpan.FromSeconds(5)));
        Assert.False(cancelledRan);
    }

    /// <summary>
    /// An empty subclass is enough to reach AbstractDataService's own Dispatch and
    /// MessageStreamFor.
    /// </summary>
    private sealed class TestDataService : AbstractDataService { }

    [Fact]
    public void DataService_hands_each_message_to_the_streams_of_its_type()
    {
        var service = new TestDataService();
        var strings = new List<string>();
        var objects = new List<object>();
        using var s1 = service.MessageStreamFor<string>().Subscribe(strings.Add);
        using var s2 = service.MessageStreamFor<IComparable>().Subscribe(objects.Add);

        // "a" reaches both streams because string is IComparable; 5 reaches only the IComparable
        // stream.
        service.Dispatch("a");
        service.Dispatch(5);
        // A null string reaches neither stream, as the lists below show.
        service.Dispatch<string>(null);

        Assert.Equal(new[] { "a" }, strings);
        Assert.Equal(new object[] { "a", 5 }, objects);
    }
}
