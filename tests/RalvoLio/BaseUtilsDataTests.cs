/*
 * Tests BaseUtils helpers: how ThreadSafeObservableDictionary notifies observers of changes, epoch
 * and Eastern time conversion, and PnLCalculation and PctCalculationHelper results on positions
 * worked out by hand. Each test drives the public calls and checks the exact values.
 */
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
        // GetAndObserve emits the current contents on subscribe, so the first snapshot is empty.
        using var subscription = dictionary.GetAndObserve().Subscribe(seen.Add);
        Assert.Empty(seen.Single());

        var made = dictionary.GetOrCreate("A", () => [1]);
        // The second GetOrCreate returns the existing list and its factory result is not used.
        Assert.Same(made, dictionary.GetOrCreate("A", () => [2]));
        dictionary.Update("B", list => list.Add(9));                  // missing: nothing happens
        Assert.False(dictionary.Current.ContainsKey("B"));
        // The add runs the factory only: B becomes [5], not [5, 9]. The next call updates it to
        // [5, 6].
        dictionary.UpdateOrAdd("B", list => list.Add(9), () => [5]);
        dictionary.UpdateOrAdd("B", list => list.Add(6), () => [0]);
        // A function that returns a list replaces the stored value, so A becomes [7].
        dictionary.Update("A", _ => new List<int> { 7 });
        Assert.Equal([5, 6], dictionary.Current["B"]);
        Assert.Equal([7], dictionary.Current["A"]);
        // Five snapshots: the initial one, A created, B added, B updated and A replaced. The
        // repeated GetOrCreate and the Update of a missing key emit none.
        Assert.Equal(5, seen.Count);
        Assert.Equal(2, seen.Last().Count);

        var removed = new List<List<int>>();
        // Clear passes each removed value to the callback and emits an empty snapshot.
        dictionary.Clear(removed.Add);
        Assert.Equal(2, removed.Count);
        Assert.Empty(seen.Last());
    }

    [Fact]
    public void ServerSecondsReadAsUtcAndServerTimesTurnEastern()
    {
        // 1,700,000,000 seconds after the epoch is 2023-11-14 22:13:20; with these arguments the
        // result is UTC-kinded.
        DateTime utc = 1_700_000_000d.ToDateTimeFromEpoch(false, true);
        Assert.Equal(new DateTime(2023, 11, 14, 22, 13, 20, DateTimeKind.Utc), utc);
        Assert.Equal(DateTimeKind.Utc, utc.Kind);
        Assert.Equal(DateTimeExtensions.UnixBaseUTCTime, 0d.ToDateTimeFromEpoch());
        Assert.Equal(1_700_000_000L, utc.ToEpochFromDate());
        // 1e15 seconds lies past the range DateTime can hold.
        Assert.Throws<ArgumentOutOfRangeException>(() => 1e15.ToDateTimeFromEpoch());

        // Eastern is UTC-5 in winter and UTC-4 in summer; a time without a kind is the server's UTC.
        Assert.Equal(new DateTime(2024, 1, 15, 9, 30, 0), TimeConstants.ConvertToESTByOS(new DateTime(2024, 1, 15, 14, 30, 0)));
        Assert.Equal(new DateTime(2024, 7, 15, 9, 30, 0), TimeConstants.ConvertToESTByOS(new DateTime(2024, 7, 15, 13, 30, 0, DateTimeKind.Utc)));
    }
}

public class PnLCalculationTests
{
    /// <summary>
    /// Bid, ask, high and low are zero, so results rest only on Last, PrevClose, the multiplier or
    /// a given price.
    /// </summary>
    private sealed record Prices(double Last, double PrevClose, double ContractMultiplier = 1) : BaseUtils.Markets.IPriceData
    {
        public double Bid => 0;
        public double Ask => 0;
        public double High => 0;
        public double Low => 0;
    }

    [Fact]
    public void PositionsAreValuedAgainstTheLastTradeOrAGivenPriceWithTheirMultiplier()
    {
        // Long 100 stock bought at 10, last 11: +100, +10 %, worth 1100; intraday the day gain is the same.
        var longStock = BaseUtils.Markets.PnLCalculation.CalculateUnrealizedPnL(new Prices(11, 10.5), 100, 10, false);
        // (11 - 10) x 100 = 100; 100 x 11 = 1100; 100 / 1000 = 10 %. The day gain is measured from
        // cost, not from the 10.5 close.
        Assert.Equal((100m, 100m, 1100m, 10m), (longStock.UnrealizedPnL, longStock.DayUnrealizedPnL, longStock.Exposure, longStock.PctPnLMove));

        // Short 2 option contracts (x100) sold at 5, held overnight, priced at 4 against a close of 4.5.
        var shortOption = BaseUtils.Markets.PnLCalculation.CalculateUnrealizedPnL(new Prices(9, 4.5, 100), -2, 5, true, 4m);
        // The given 4 overrides Last 9. (5 - 4) x 2 x 100 = 200; against the 4.5 close, 0.5 x 200
        // = 100; -2 x 100 x 4 = -800; 200 / 1000 = 20 %.
        Assert.Equal((200m, 100m, -800m, 20m), (shortOption.UnrealizedPnL, shortOption.DayUnrealizedPnL, shortOption.Exposure, shortOption.PctPnLMove));

        // Overnight without a previous close has no day gain; without any price nothing is valued.
        Assert.Equal(0m, BaseUtils.Markets.PnLCalculation.CalculateUnrealizedPnL(new Prices(11, 0), 100, 10, true).DayUnrealizedPnL);
        // With Last 0 and no given price, every field stays at its default.
        Assert.Equal(default, BaseUtils.Markets.PnLCalculation.CalculateUnrealizedPnL(new Prices(0, 10), 100, 10, false));

        // The chart's percent of the summed positions: value 1100 against cost 1000.
        Assert.Equal(10m, BaseUtils.Markets.PctCalculationHelper.CalculatePctChange(1100m, 1000m, true));
        // A short total (-900 against -1000) also comes out as +10 with the third argument true.
        Assert.Equal(10m, BaseUtils.Markets.PctCalculationHelper.CalculatePctChange(-900m, -1000m, true));
    }
}
