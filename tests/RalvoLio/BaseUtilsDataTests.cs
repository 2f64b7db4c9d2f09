using System.Collections.Immutable;
using BaseUtils;

namespace DalmeTix.Tests.RalvoLio;

public class BaseUtilsDataTests
{
    [Fact]
    public void ObservableDictionaryTellsObserversOfEachChangeAndLeavesMissingKeysAlone()
    {
        var dictionary = new ThreadSafeObservableDictionary<string, List<int>>();
        var seen = new List<ImmutableDictionary<string, List<int>>>();
        using var subscription = dictionary.GetAndObserve().Subscribe(seen.Add);
        Assert.Empty(seen.Single());

        var made = dictionary.GetOrCreate("A", () => [1]);
        Assert.Same(made, dictionary.GetOrCreate("A", () => [2]));
        dictionary.Update("B", list => list.Add(9));                  // missing: nothing happens
        Assert.False(dictionary.Current.ContainsKey("B"));
        dictionary.UpdateOrAdd("B", list => list.Add(9), () => [5]);
        dictionary.UpdateOrAdd("B", list => list.Add(6), () => [0]);
        dictionary.Update("A", _ => new List<int> { 7 });
        Assert.Equal([5, 6], dictionary.Current["B"]);
        Assert.Equal([7], dictionary.Current["A"]);
        Assert.Equal(5, seen.Count);
        Assert.Equal(2, seen.Last().Count);

        var removed = new List<List<int>>();
        dictionary.Clear(removed.Add);
        Assert.Equal(2, removed.Count);
        Assert.Empty(seen.Last());
    }

    [Fact]
    public void ServerSecondsReadAsUtcAndServerTimesTurnEastern()
    {
        DateTime utc = 1_700_000_000d.ToDateTimeFromEpoch(false, true);
        Assert.Equal(new DateTime(2023, 11, 14, 22, 13, 20, DateTimeKind.Utc), utc);
        Assert.Equal(DateTimeKind.Utc, utc.Kind);
        Assert.Equal(DateTimeExtensions.UnixBaseUTCTime, 0d.ToDateTimeFromEpoch());
        Assert.Equal(1_700_000_000L, utc.ToEpochFromDate());
        Assert.Throws<ArgumentOutOfRangeException>(() => 1e15.ToDateTimeFromEpoch());

        // Eastern is UTC-5 in winter and UTC-4 in summer; a time without a kind is the server's UTC.
        Assert.Equal(new DateTime(2024, 1, 15, 9, 30, 0), TimeConstants.ConvertToESTByOS(new DateTime(2024, 1, 15, 14, 30, 0)));
        Assert.Equal(new DateTime(2024, 7, 15, 9, 30, 0), TimeConstants.ConvertToESTByOS(new DateTime(2024, 7, 15, 13, 30, 0, DateTimeKind.Utc)));
    }
}
