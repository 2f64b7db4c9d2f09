using BaseUtils.Algorithms;

namespace DalmeTix.Tests.LevelII;

// The symbol search (and the server admin and locate windows) queue results off the UI thread
// and drain them on a timer: past its capacity the queue drops the oldest results.
public class SymbolSearchQueueTests
{
    [Fact]
    public void FullQueueDropsTheOldestAndDrainsInArrivalOrder()
    {
        var queue = new EssorConcurrentQueue<object>("SymbolSearchForm", 3);
        foreach (var symbol in new[] { "AAPL", "MSFT", "IBM", "TSLA", "GE" })
            queue.Enqueue(symbol);

        var drained = new List<object>();
        for (object message = null; queue.TryDequeue(ref message); message = null)
            drained.Add(message);

        Assert.Equal(["IBM", "TSLA", "GE"], drained);
        Assert.Equal(0, queue.Count);
    }
}
