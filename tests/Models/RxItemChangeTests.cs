/*
 * Checks NotifyRemove on a subject of item changes: a null item goes out as a Reset, telling
 * observers to rebuild everything, while a real item goes out as a Remove of that item.
 */
using System.Reactive.Subjects;
using RalvoLio.Models.Reactive;

namespace DalmeTix.Tests.Models;

public class RxItemChangeTests
{
    [Fact]
    public void RemovingNothingTellsObserversToStartOver()
    {
        var subject = new Subject<RxItemChange<string>>();
        var seen = new List<RxItemChange<string>>();
        using var _ = subject.Subscribe(seen.Add);

        subject.NotifyRemove(null);
        subject.NotifyRemove("IBM");

        Assert.Equal(new[] { (ItemChangeType.Reset, (string?)null), (ItemChangeType.Remove, "IBM") }, seen.Select(c => (c.ChangeType, c.Item)));
    }
}
