/*
 * Sums locate inventory quantities for a single instrument and exposes them as a snapshot or as a
 * live stream. Each public method filters the provider's LocateInventory items by instrument
 * through the private InventoryForInstrument helper and then folds the matching items into
 * quantities. The observable recomputes the full snapshot whenever the inventory reports a change
 * for that instrument.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;

namespace RalvoLio.DataClient.Locator;

public static class LocateDataProviderExtensions
{
    private static IEnumerable<LocateInventoryItem> InventoryForInstrument(this ILocateDataProvider provider,
        LocateInstrument instrument)
    {
        if (provider is null)
            throw new ArgumentNullException(nameof(provider));

        // Filters lazily, so every enumeration walks the whole inventory again, and instruments
        // are matched with ==.
        return provider.LocateInventory.Items.Where(item => item.Id.Instrument == instrument);
    }

    /// <summary>
    ///     Computes the sum of the available quantity for a particular locate instrument.
    /// </summary>
    /// <param name="provider"></param>
    /// <param name="instrument"></param>
    /// <returns></returns>
    public static LocateQuantity TotalAvailable(ILocateDataProvider provider, LocateInstrument instrument)
    {
        if (provider is null)
            throw new ArgumentNullException(nameof(provider));

        // Only Available is summed here, so unavailable locates are excluded; an instrument with
        // no items gives a sum of 0.
        return new LocateQuantity(provider.InventoryForInstrument(instrument).Sum(item => item.Available.Quantity));
    }

    public static LocateQuantityByInstrument QuantityForInstrument(this ILocateDataProvider provider,
        LocateInstrument instrument)
    {
        if (provider is null)
            throw new ArgumentNullException(nameof(provider));

        // Starts from default quantities and adds each item's Available to the first slot and
        // Available plus Unavailable to the second, so no matching items leaves both at their
        // default. For example, items (Available 3, Unavailable 2) and (Available 1, Unavailable
        // 0) fold to (4, 6).
        var (availableQuantity, totalQuantity) = provider.InventoryForInstrument(instrument)
            .Aggregate(default((LocateQuantity, LocateQuantity)),
                (a, i) => (a.Item1 + i.Available, a.Item2 + i.Available + i.Unavailable));
        return new LocateQuantityByInstrument(instrument, availableQuantity, totalQuantity);
    }

    /// <summary>
    ///     Observe changes to the available locates for a locate instrument.
    /// </summary>
    /// <param name="provider"></param>
    /// <param name="instrument"></param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException"></exception>
    public static IObservable<LocateQuantityByInstrument> ObserveAvailabilityForInstrument(
        this ILocateDataProvider provider,
        LocateInstrument instrument)
    {
        if (provider is null)
            throw new ArgumentNullException(nameof(provider));

        // StartWith's snapshot is computed when this method is called, not when someone
        // subscribes. After that, every change set for a matching item triggers a fresh full
        // recomputation, and the change contents themselves are ignored.
        return provider.LocateInventory
            .Connect(item => item.Id.Instrument == instrument, true)
            .Select(_ => provider.QuantityForInstrument(instrument))
            .StartWith(provider.QuantityForInstrument(instrument));
    }
}
