/*
 * Checks the locate extension methods that turn an ILocateDataProvider's inventory cache into
 * per-symbol quantities. Inventory is a minimal provider whose only working member is a
 * SourceCache; every other member throws, so any unexpected use fails the test. Items for the same
 * symbol but different locate types sit side by side. The availability stream for one instrument
 * sums across its types and emits again when an item changes.
 */
using DynamicData;
using RalvoLio.DataClient.Locator;
using RalvoLio.DataClient.ShortLocates;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Locates.Enums;

namespace DalmeTix.Tests.DataClient;

public class LocateInventoryTests
{
    private sealed class Inventory : ILocateDataProvider
    {
        /// <summary>
        /// The cache is keyed on Id, built from the symbol and locate type, so AddOrUpdate with the
        /// same pair replaces the earlier item.
        /// </summary>
        public readonly SourceCache<LocateInventoryItem, LocateInventoryItemId> Items = new(i => i.Id);
        public IObservableCache<LocateInventoryItem, LocateInventoryItemId> LocateInventory => Items.AsObservableCache();
        /// <summary>
        /// Members the extensions must not touch throw NotSupportedException, which makes any such
        /// call fail the test.
        /// </summary>
        public IObservableCache<LocateWatchListItem, LocateWatchListItemId> LocateWatchList => throw new NotSupportedException();
        public IObservableCache<LocateHistoryItem, LocateHistoryItemId> LocateHistoryList => throw new NotSupportedException();
        public IObservableCache<LocatePendingItem, LocatePendingItemId> PendingLocates => throw new NotSupportedException();
        public IObservableCache<LocateInstrument, LocateInstrument> EasyToBorrow => throw new NotSupportedException();
        public IObservable<(FixOrderStatus locateStatus, string symbol, long shares, long locateShares, long shortListId, string message, bool isSelfLocate)> Notifications => throw new NotSupportedException();
        public LocateWatchListItemId AddToWatchList(string symbol, int quantity) => throw new NotSupportedException();
        public void RemoveFromWatchList(string symbol) => throw new NotSupportedException();
        public bool IsEasyToBorrow(string symbol) => throw new NotSupportedException();
        public int? GetAvailableForSymbol(string symbol) => throw new NotSupportedException();
    }

    /// <summary>
    /// Builds an item for one symbol and type, in which only the available and unavailable
    /// quantities vary.
    /// </summary>
    private static LocateInventoryItem Item(string symbol, LocateType type, int available, int unavailable)
        => new(new(new(symbol), type), new("ACC1", 7), new(available), new(unavailable), new(0), new(0), new(0), 0m, true,
            new LocateStatusInfo(LocateViewType.Default));

    [Fact]
    public void Availability_for_a_symbol_sums_its_locate_types_and_follows_changes()
    {
        var inventory = new Inventory();
        var msft = new LocateInstrument("MSFT");
        inventory.Items.AddOrUpdate(Item("MSFT", LocateType.Locate, 100, 50));
        inventory.Items.AddOrUpdate(Item("MSFT", LocateType.PreBorrow, 20, 0));
        inventory.Items.AddOrUpdate(Item("AAPL", LocateType.Locate, 500, 0));

        var seen = new List<LocateQuantityByInstrument>();
        // The subscription is made after the first three items, so its first value already
        // includes both MSFT items.
        using var sub = inventory.ObserveAvailabilityForInstrument(msft).Subscribe(seen.Add);
        inventory.Items.AddOrUpdate(Item("AAPL", LocateType.Locate, 400, 0));
        inventory.Items.AddOrUpdate(Item("MSFT", LocateType.Locate, 0, 150));

        // First value: available is 100 + 20 = 120, and the total adds MSFT's 50 unavailable, so
        // 120 + 50 = 170.
        Assert.Equal((120, 170), (seen[0].Available.Quantity, seen[0].Total.Quantity));
        Assert.True(seen[0].HasAvailable());
        var last = seen[^1];
        // After MSFT's Locate item becomes 0 available and 150 unavailable, available is 0 + 20 =
        // 20 and the total stays 150 + 20 = 170; the AAPL update does not enter MSFT's sums.
        Assert.Equal((20, 170), (last.Available.Quantity, last.Total.Quantity));
        Assert.Equal(20, LocateDataProviderExtensions.TotalAvailable(inventory, msft).Quantity);
        // A symbol with no items gives an empty quantity rather than an error.
        Assert.True(inventory.QuantityForInstrument(new LocateInstrument("TSLA")).IsEmpty());
    }
}
