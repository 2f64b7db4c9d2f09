/*
 * Polls a level II depth source on a timer, keeps only the latest quote per MMID in a keyed
 * reactive cache, and pushes filtered, sorted bid and ask rows into display binding lists.
 * PopulateCache reads the depth entries added since the last processed index, merges them by MMID
 * and upserts them under a lock, while a cleared signal from the source resets both the index and
 * the cache. Each bid or offer binding filters by side and the LULD setting, wraps quotes in
 * side-specific views, sorts them, numbers price tiers and reconciles its target list in place,
 * optionally reporting the aggregated size of each tier.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;

using BaseUtils;
using BaseUtils.Interfaces;
using Markets = BaseUtils.Markets;

using DynamicData;

using caltaVan.Core;
using caltaVan.UI.LevelII;

using RalvoLio.DataClient.Extensions;
using RalvoLio.Models.DataClient.Interfaces;

namespace caltaVan.UI.LevelII;

/// <summary>
/// Represents a pricing tier row for a level II quote.
/// </summary>
/// <param name="Tier">The tier row identifier.</param>
/// <param name="Price">The price for the tier.</param>
/// <param name="AggregatedSize">The aggregated size for the tier.</param>
internal readonly record struct PriceTierSize(int Tier, double Price, long AggregatedSize);

/// <summary>
/// Simple display object for each cell row.  The cells bind to this won't have any problem when
/// the data backed by this class is bound to <see cref="DataSource"/>
/// </summary>
internal sealed class Level2QuoteDisplayRow : ILevel2QuoteView
{
    public double Price { get; private set; }
    public long Size { get; private set; }
    public string MMID { get; private set; } = string.Empty;

    [Bindable(false)]
    public Markets.SourceFeed Feed { get; private set; }

    [Bindable(false)]
    public int Tier { get; set; }

    /// <summary>
    /// Builds a row that holds copied values, so the bound list does not read the live quote while
    /// the grid draws.
    /// </summary>
    public static Level2QuoteDisplayRow From(ILevel2QuoteView source)
    {
        var item = new Level2QuoteDisplayRow();

        item.CopyFrom(source);

        return item;
    }

    /// <summary>
    /// Returns true when any field changed; AdaptChanges uses this to call ResetItem only for rows
    /// that really changed, which avoids needless grid refreshes.
    /// </summary>
    public bool CopyFrom(ILevel2QuoteView source)
    {
        var updated = false;
        if (!string.Equals(MMID, source.MMID, StringComparison.Ordinal))
        {
            MMID = source.MMID ?? string.Empty;
            updated = true;
        }
        if (Price != source.Price)
        {
            Price = source.Price;
            updated = true;
        }
        if (Size != source.Size)
        {
            Size = source.Size;
            updated = true;
        }
        if (Feed != source.Feed)
        {
            Feed = source.Feed;
            updated = true;
        }
        if (Tier != source.Tier)
        {
            Tier = source.Tier;
            updated = true;
        }

        return updated;
    }
}

/// <summary>
/// Sorts by price asc, size desc.
/// </summary>
internal class PriceSortingComparer(bool descendingPrice = false) : IComparer<ILevel2QuoteView>
{
    /// <summary>
    /// Null sorts before any quote. Price ascends unless descendingPrice is set, and equal prices
    /// always put the larger size first. For bids 10.01/200, 10.02/100 and 10.02/300, descending
    /// order gives 10.02/300, 10.02/100, 10.01/200.
    /// </summary>
    public int Compare(ILevel2QuoteView x, ILevel2QuoteView y)
    {
        if (ReferenceEquals(x, y))
        {
            return 0;
        }
        if (x == null)
        {
            return -1;
        }
        if (y == null)
        {
            return +1;
        }

        var compareValue = x.Price.CompareTo(y.Price);
        if (descendingPrice)
        {
            compareValue = -compareValue;
        }
        if (compareValue != 0)
        {
            return compareValue;
        }

        return y.Size.CompareTo(x.Size);
    }
}

/// <summary>
/// Price, Size, MMID and Feed read through to the wrapped quote on each access, so they follow
/// later changes to it. Tier is the only stored value, and ApplyTierLevels writes it.
/// </summary>
internal abstract class AbstractLevel2QuoteView(ILevel2QuoteData quote, Func<long, long> sizeTransformer)
    : ILevel2QuoteView
{
    public string MMID => Quote.MMID;
    [Bindable(false)]
    public Markets.SourceFeed Feed => Quote.SourceFeed;
    [Bindable(false)]
    public int Tier { get; set; }

    public abstract double Price { get; }
    public abstract long Size { get; }

    protected ILevel2QuoteData Quote { get; } = quote;

    /// <summary>
    /// Applies the caller's transform on every read; nothing is cached.
    /// </summary>
    protected long ToDisplaySize(long size)
    {
        return SizeTransformer(size);
    }

    private Func<long, long> SizeTransformer { get; } = sizeTransformer;
}

[DebuggerDisplay("{MMID}, {Price}, {Size}")]
internal class BidSideLevel2View(ILevel2QuoteData quote, Func<long, long> sizeTransformer)
    : AbstractLevel2QuoteView(quote, sizeTransformer)
{
    public override double Price => Quote.Bid;
    public override long Size => ToDisplaySize(Quote.BidSize);
}

[DebuggerDisplay("{MMID}, {Price}, {Size}")]
internal class AskSideLevel2View(ILevel2QuoteData quote, Func<long, long> sizeTransformer)
    : AbstractLevel2QuoteView(quote, sizeTransformer)
{
    public override double Price => Quote.Ask;
    public override long Size => ToDisplaySize(Quote.AskSize);
}

internal static class Level2DataExtensions
{
    /// <summary>
    /// Matching is ordinal, so case and extra characters matter.
    /// </summary>
    const string LULD = "LULD";
    internal static bool IsLULD(this string mmid)
    {
        return string.Equals(mmid, LULD, StringComparison.Ordinal);
    }
    internal static bool IsLULD(this ILevel2QuoteView quote)
    {
        if (quote == null)
        {
            return false;
        }

        return quote.MMID.IsLULD();
    }
    internal static bool IsLULD(this ILevel2QuoteData quote)
    {
        if (quote == null)
        {
            return false;
        }

        return quote.MMID.IsLULD();
    }
}

/// <summary>
/// Performs all the heavy duty on top of the level 2 data
/// Note that <see cref="IDisposable"/> is NOT GUARANTEED to be called if an instacne of this class
/// goes out of scope and gets garbage collected.  It is STRONGLY SUGGESTED to dispose an object
/// of this class explictly.
/// </summary>
/// <remarks>Since the display cells require each price tier to contain only a single entry, this
/// class is responsible for retrieving the full depth from the underlying L2 data and aggregates
/// orders for each price.</remarks>
internal class Level2Updater : IDisposable
{
    /// <summary>
    /// The timer and the cleared subscriptions are made before the first synchronous fill, so
    /// bindings made right after construction see the current depth. Interval ticks run off the
    /// calling thread, which is why the cache work runs under _sync.
    /// </summary>
    public Level2Updater(ILevel2Data level2Data, TimeSpan pollInterval, Func<long, long> sizeTransformer)
    {
        ArgumentNullException.ThrowIfNull(level2Data, nameof(level2Data));
        ArgumentNullException.ThrowIfNull(sizeTransformer, nameof(sizeTransformer));

        _level2Data = level2Data;
        _sizeTransformer = sizeTransformer;

        _disposables.Add(Observable.Interval(pollInterval).Subscribe(_ => PopulateCache()));
        _disposables.Add(_level2Data.ClearedObservable().Subscribe(_ => OnLevel2Cleared()));

        PopulateCache();
    }

    private bool _excludeLULD;

    public bool ExcludeLULD
    {
        get => _excludeLULD;
        set
        {
            _excludeLULD = value;
            // The quotes already held are filtered again, so the rows shown follow the setting at once.
            lock (_sync)
                _level2Cache.Refresh();
        }
    }

    /// <summary>
    /// Quotes with a bid of zero or less are left out. Without a scheduler, AdaptChanges runs on
    /// whatever thread produced the change, often the poll thread. Disposing the result ends this
    /// binding only.
    /// </summary>
    public IDisposable BindToBids(BindingList<ILevel2QuoteView> bids, IScheduler? scheduler = null
        , Action<IReadOnlyList<PriceTierSize>>? onTierSizes = null)
    {
        scheduler ??= Scheduler.Immediate;

        return BindSorted(bids, quote => quote.Bid > 0 && FilterLULD(quote)
            , quote => new BidSideLevel2View(quote, _sizeTransformer).To<ILevel2QuoteView>()
            , BidComparer, scheduler, onTierSizes);
    }

    public IDisposable BindToOffers(BindingList<ILevel2QuoteView> offers, IScheduler? scheduler = null
        , Action<IReadOnlyList<PriceTierSize>>? onTierSizes = null)
    {
        scheduler ??= Scheduler.Immediate;

        return BindSorted(offers, quote => quote.Ask > 0 && FilterLULD(quote)
            , quote => new AskSideLevel2View(quote, _sizeTransformer).To<ILevel2QuoteView>()
            , AskComparer, scheduler, onTierSizes);
    }

    public void Dispose()
    {
        // Subscriptions are disposed before the cache, so no new timer or cleared callbacks are
        // started against it.
        _disposables.Dispose();
        _level2Cache.Dispose();
    }

    private bool FilterLULD(ILevel2QuoteData quote)
    {
        // ExcludeLULD is read when the filter runs: as quotes come, and for all held quotes when it is set.
        return !ExcludeLULD || !quote.IsLULD();
    }

    private IDisposable BindSorted(BindingList<ILevel2QuoteView> target
        , Func<ILevel2QuoteData, bool> filter
        , Func<ILevel2QuoteData, ILevel2QuoteView> transform
        , IComparer<ILevel2QuoteView> comparer
        , IScheduler scheduler
        , Action<IReadOnlyList<PriceTierSize>>? onTierSizes)
    {
        // Connect first emits every quote already held, then one change set for each cache edit.
        // Sort attaches the full sorted snapshot that AdaptChanges relies on.
        return _level2Cache.Connect()
            .Filter(filter)
            .Transform(transform)
            .Sort(comparer)
            .ObserveOn(scheduler)
            .Subscribe(changeSet => AdaptChanges(target, changeSet, onTierSizes));
    }

    /// <summary>
    /// One instance of each is shared by all updaters; they hold no state beyond the direction.
    /// </summary>
    private static readonly IComparer<ILevel2QuoteView> AskComparer = new PriceSortingComparer();
    private static readonly IComparer<ILevel2QuoteView> BidComparer = new PriceSortingComparer(descendingPrice: true);

    /// <summary>
    /// Ignores the individual changes and reconciles from the whole sorted snapshot. It overwrites
    /// overlapping positions, appends extra rows and trims surplus rows. For example, a target of 5
    /// rows with 3 sorted quotes updates rows 0 to 2, then removes rows 4 and 3.
    /// </summary>
    private static void AdaptChanges(BindingList<ILevel2QuoteView> target, ISortedChangeSet<ILevel2QuoteView, string> changes
        , Action<IReadOnlyList<PriceTierSize>>? onTierSizes)
    {
        var list = changes.SortedItems.Select(kv => kv.Value).ToList();
        var targetCount = target.Count;
        var sourceCount = list.Count;
        
        // Tiers are assigned before copying, so each row receives its Tier with the other fields.
        var tierSizes = ApplyTierLevels(list);
        for (int i = 0, count = Math.Min(targetCount, sourceCount); i < count; i++)
        {
            var source = list[i];

            // A slot holding any other type is replaced with a new display row.
            if (target[i] is Level2QuoteDisplayRow row)
            {
                if (row.CopyFrom(source))
                {
                    target.ResetItem(i);
                }

                continue;
            }

            target[i] = Level2QuoteDisplayRow.From(source);
        }

        if (sourceCount > targetCount)
        {
            for (var i = targetCount; i < sourceCount; i++)
            {
                target.Add(Level2QuoteDisplayRow.From(list[i]));
            }
        }
        else if (sourceCount < targetCount)
        {
            // Removes from the end so the remaining indexes stay valid.
            for (var i = targetCount - 1; i >= sourceCount; i--)
            {
                target.RemoveAt(i);
            }
        }

        onTierSizes?.Invoke(tierSizes);
    }

    /// <summary>
    /// Walks the sorted views and gives each distinct price the next tier number, up to maxTier.
    /// Every later price falls into tier maxTier, whose record keeps that tier's first price but
    /// sums all sizes, so at most maxTier + 1 records are returned. LULD entries get tier -1 and
    /// add no size. For 10.05/100, 10.05/200 and 10.04/50, the tiers are 0, 0 and 1, and the
    /// records are (0, 10.05, 300) and (1, 10.04, 50). Sizes are the transformed display sizes.
    /// </summary>
    private static IReadOnlyList<PriceTierSize> ApplyTierLevels(IReadOnlyList<ILevel2QuoteView> quotes, int maxTier = 5)
    {
        if (quotes == null || quotes.Count == 0)
        {
            return [];
        }

        var tierSizes = new List<PriceTierSize>(capacity: maxTier + 1);
        var tier = 0;
        // This may come from an LULD entry; hasInitialPrice makes the first non-LULD quote set the
        // real starting price.
        var currentPrice = quotes[0].Price;
        var hasInitialPrice = false;
        long aggregatedSize = 0;

        foreach (var quote in quotes)
        {
            if (IsLULD(quote))
            {
                quote.Tier = -1;
                continue;
            }

            if (!hasInitialPrice || quote.Price == currentPrice)
            {
                quote.Tier = tier;
                currentPrice = quote.Price;
                hasInitialPrice = true;
                aggregatedSize += quote.Size;
                continue;
            }

            if (tier < maxTier)
            {
                tierSizes.Add(new PriceTierSize(tier, currentPrice, aggregatedSize));
                tier++;
                quote.Tier = tier;
                currentPrice = quote.Price;
                aggregatedSize = quote.Size;
                continue;
            }

            quote.Tier = tier;
            aggregatedSize += quote.Size;
        }

        // When every entry is LULD, no tier record is produced.
        if (hasInitialPrice)
        {
            tierSizes.Add(new PriceTierSize(tier, currentPrice, aggregatedSize));
        }

        return tierSizes;

        static bool IsLULD(ILevel2QuoteView? quote)
        {
            if (quote == null)
            {
                return false;
            }

            return quote.MMID.IsLULD();
        }
    }

    /// <summary>
    /// Conflate each price level by overwriting existing by the latest ones.
    /// </summary>
    /// <param name="startIndex">Starting index into the source's depth</param>
    private long Conflate(long startIndex)
    {
        // Reads source entries from startIndex up to LastInsertedDepth and keeps the last entry
        // per MMID, so an MMID updated several times between polls is written once.
        // LastInsertedDepth is read on each pass, so entries added during the loop are included.
        // Starting at 10 with a depth of 14 and entries A, B, A, null gives {A: third entry, B}
        // and returns 14, the next start.
        _conflateBuffer.Clear();

        var index = startIndex;
        for (; index < _level2Data.LastInsertedDepth; index++)
        {
            var updated = _level2Data.DepthByIndex(index);
            if (updated == null)
            {
                continue;
            }

            _conflateBuffer[updated.MMID] = updated;
        }

        return index;
    }

    /// <summary>
    /// Resetting the index makes the next poll reread the source from the start. Clearing the cache
    /// sends removals, so every bound list empties.
    /// </summary>
    private void OnLevel2Cleared()
    {
        lock (_sync)
        {
            _lastL2QuoteProcessed = 0;
            _conflateBuffer.Clear();
            _level2Cache.Clear();
        }
    }

    /// <summary>
    /// Exceptions are logged and swallowed so that one failed poll does not end the interval
    /// subscription.
    /// </summary>
    private void PopulateCache()
    {
        try
        {
            _level2Data.SetAccessed();

            lock (_sync)
            {
                // The source now holds fewer entries than were already processed, so everything is
                // reread. For example, processed 500 against a depth of 20 clears the cache and
                // then reads 0 to 20.
                if (_lastL2QuoteProcessed > _level2Data.LastInsertedDepth)
                {
                    _lastL2QuoteProcessed = 0;
                    _level2Cache.Clear();
                }

                if (_lastL2QuoteProcessed >= _level2Data.LastInsertedDepth)
                {
                    return;
                }

                _lastL2QuoteProcessed = Conflate(_lastL2QuoteProcessed);

                // Edit sends all the upserts as one change set, so each binding reconciles once
                // per poll.
                _level2Cache.Edit(u =>
                {
                    foreach (var quote in _conflateBuffer.Values)
                    {
                        u.AddOrUpdate(quote);
                    }
                });
            }
        }
        catch (Exception ex)
        {
            Logging.LogException(ex);
        }
    }

    private readonly ILevel2Data _level2Data;
    private readonly Func<long, long> _sizeTransformer;

    private readonly CompositeDisposable _disposables = new();

    private readonly object _sync = new();

    /// <summary>
    /// Index of the next source depth entry to read; it changes only under _sync.
    /// </summary>
    private long _lastL2QuoteProcessed = 0;

    // monitors MMID since we assume there's no change in Depth object for each MMID, only new depth objects for each one
    private readonly ISourceCache<ILevel2QuoteData, string> _level2Cache = new SourceCache<ILevel2QuoteData, string>(q => q.MMID);

    /// <summary>
    /// Reused from poll to poll and touched only under _sync; Conflate empties it before each fill.
    /// </summary>
    private readonly Dictionary<string, ILevel2QuoteData> _conflateBuffer = [];
}
