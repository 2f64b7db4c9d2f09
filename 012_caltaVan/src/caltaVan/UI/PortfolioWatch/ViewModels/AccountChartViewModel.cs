/*
 * Turns one bound account's open positions into donut chart slices. Options and futures options
 * are left out. Each remaining position's absolute market value is added to a group chosen by the
 * current grouping mode. Groups are sorted largest first and published as observable properties,
 * each with a fraction, a color and a frozen brush. BindAccount replaces any earlier subscriptions
 * with two sampled streams, one for position changes and one for selected account property
 * changes, and both re-run Rebuild on the given scheduler. A change of grouping mode also
 * rebuilds, and every pass recomputes from the account's current positions rather than from change
 * sets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Media;
using BaseUtils.Markets;
using CommunityToolkit.Mvvm.ComponentModel;
using DynamicData;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.DataClient.Interfaces;

namespace caltaVan.UI.PortfolioWatch.ViewModels;

/// <summary>
/// Normalizes one account's open exposure into chart slices.
/// </summary>
public sealed partial class AccountChartViewModel : ObservableObject, IDisposable
{
    private const string UnknownGroup = "Unknown";
    private const string LongGroup = "Long";
    private const string ShortGroup = "Short";
    private const string OthersGroup = "Others";
    /// <summary>
    /// In Holdings mode only this many of the largest groups keep their own slice, and the rest are
    /// summed into one Others slice.
    /// </summary>
    private const int MaxHoldings = 10;

    /// <summary>
    /// Colors for groups other than Long and Short are taken by slice position, so the eleventh
    /// slice reuses the first color.
    /// </summary>
    private static readonly Color[] SlicePalette =
    {
        Color.FromRgb(110, 198, 230),
        Color.FromRgb(224, 122, 122),
        Color.FromRgb(123, 198, 123),
        Color.FromRgb(155, 126, 217),
        Color.FromRgb(91, 141, 239),
        Color.FromRgb(240, 160, 90),
        Color.FromRgb(230, 211, 90),
        Color.FromRgb(90, 208, 196),
        Color.FromRgb(212, 122, 184),
        Color.FromRgb(138, 160, 184),
    };

    private readonly IMarketDataProvider _marketData;
    private readonly IScheduler _scheduler;
    /// <summary>
    /// Holds the current account's subscriptions so that rebinding or disposing tears down the
    /// previous ones in one step.
    /// </summary>
    private readonly SerialDisposable _subscription = new();
    private IPortfolioAccount? _account;

    [ObservableProperty]
    private ExposureGroupMode _groupMode;

    [ObservableProperty]
    private IReadOnlyList<ExposureSlice> _slices = Array.Empty<ExposureSlice>();

    [ObservableProperty]
    private decimal _totalExposure;

    [ObservableProperty]
    private string _formattedTotal = "0.00";

    [ObservableProperty]
    private bool _hasSlices;

    public AccountChartViewModel(IMarketDataProvider marketData, IScheduler scheduler)
    {
        _marketData = marketData;
        _scheduler = scheduler;
    }

    public void BindAccount(IPortfolioAccount? account)
    {
        // Drops the previous account's subscriptions first so their events stop triggering
        // rebuilds once the account is swapped.
        _subscription.Disposable = null;
        _account = account;
        if (_account == null)
        {
            // With no account the chart is cleared: no slices, a zero total, "0.00" and HasSlices
            // false.
            ApplySlices(Array.Empty<(string Name, decimal Value)>());
            return;
        }

        // Sampling means a burst of changes within one second causes at most one rebuild per
        // second, delivered on the scheduler.
        IDisposable positions = _account.NormalizedPositions.Connect()
            .Filter(p => p.Shares != 0)
            .Sample(TimeSpan.FromMilliseconds(1000), _scheduler)
            .ObserveOn(_scheduler)
            .Subscribe(_ => Rebuild());

        IDisposable accountChanges = Observable
            .FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(
                h => _account.PropertyChanged += h,
                h => _account.PropertyChanged -= h)
            .Where(e =>
            {
                // A null or empty property name signals that all properties changed, so it is
                // treated like a change to the two watched properties.
                string prop = e.EventArgs.PropertyName ?? "";
                return prop == nameof(IPortfolioAccount.EquityExposure)
                    || prop == nameof(IPortfolioAccount.AccountValue)
                    || prop == "";
            })
            .Sample(TimeSpan.FromMilliseconds(1000), _scheduler)
            .ObserveOn(_scheduler)
            .Subscribe(_ => Rebuild());

        _subscription.Disposable = new CompositeDisposable(positions, accountChanges);
        // Builds the chart once right away instead of waiting for the first sampled event.
        Rebuild();
    }

    public void Dispose()
    {
        _subscription.Dispose();
    }

    /// <summary>
    /// Regrouping needs no new data and simply recomputes from the current positions.
    /// </summary>
    partial void OnGroupModeChanged(ExposureGroupMode value)
    {
        Rebuild();
    }

    private void Rebuild()
    {
        if (_account == null)
        {
            ApplySlices(Array.Empty<(string Name, decimal Value)>());
            return;
        }

        // Group keys ignore case, so "aapl" and "AAPL" merge into one slice.
        var totals = new Dictionary<string, decimal>(StringComparer.OrdinalIgnoreCase);

        foreach (IPortfolioPosition position in _account.NormalizedPositions.Items)
        {
            if (position.Shares == 0 ||
                position.SecurityType is SecurityType.Option or SecurityType.FutureOption)
            {
                continue;
            }

            // Uses the absolute value so short positions add to exposure instead of cancelling
            // longs. A 5,000 short and a 3,000 long in the same sector sum to 8,000.
            decimal exposure = Math.Abs(position.MarketValue);
            if (exposure == 0)
            {
                continue;
            }

            string name = ResolveGroup(position);
            totals[name] = totals.TryGetValue(name, out decimal existing)
                ? existing + exposure
                : exposure;
        }

        List<(string Name, decimal Value)> pairs = totals
            .OrderByDescending(pair => pair.Value)
            .Select(pair => (pair.Key, pair.Value))
            .ToList();

        // Long/Short/Sector/Industry are categorical groupings; only Holdings
        // (raw tickers) needs a tail aggregation so the donut stays legible.
        if (GroupMode == ExposureGroupMode.Holdings && pairs.Count > MaxHoldings)
        {
            // With 13 groups, the 10 largest are kept and the remaining 3 are summed into a single
            // Others slice appended last.
            IEnumerable<(string Name, decimal Value)> tail = pairs.Skip(MaxHoldings);
            List<(string Name, decimal Value)> kept = pairs.Take(MaxHoldings).ToList();

            decimal otherTotal = tail.Sum(pair => pair.Value);
            if (otherTotal > 0)
            {
                kept.Add((OthersGroup, otherTotal));
            }

            pairs = kept;
        }

        ApplySlices(pairs);
    }

    private void ApplySlices(IReadOnlyList<(string Name, decimal Value)> totals)
    {
        decimal total = totals.Sum(item => item.Value);
        // Percent is a fraction of the total, not a number out of 100: 250 of 1,000 gives 0.25.
        // Each brush is frozen so it cannot be changed after it is built.
        Slices = totals.Select((item, index) =>
        {
            Color color = ColorFor(item.Name, index);
            var swatch = new SolidColorBrush(color);
            swatch.Freeze();

            return new ExposureSlice
            {
                Name = item.Name,
                Value = item.Value,
                Percent = total == 0 ? 0.0 : (double)(item.Value / total),
                Color = color,
                Swatch = swatch,
            };
        }).ToList();

        TotalExposure = total;
        FormattedTotal = total.ToString("N2");
        // Lets the view show an empty state when the account has no qualifying exposure.
        HasSlices = Slices.Count > 0;
    }

    private string ResolveGroup(IPortfolioPosition position)
    {
        if (GroupMode == ExposureGroupMode.Side)
        {
            // An explicit Long or Short side wins, and otherwise the sign of the share count
            // decides. Unknown is left for zero shares.
            return position.Side switch
            {
                RalvoLio.FixAPI.Enums.FixPositionSide.Long => LongGroup,
                RalvoLio.FixAPI.Enums.FixPositionSide.Short => ShortGroup,
                _ => position.Shares < 0 ? ShortGroup : position.Shares > 0 ? LongGroup : UnknownGroup,
            };
        }

        string symbol = position.SecurityType is SecurityType.Option or SecurityType.FutureOption
                        && !string.IsNullOrWhiteSpace(position.RootSymbol)
            ? position.RootSymbol!
            : position.Symbol;

        if (string.IsNullOrWhiteSpace(symbol))
        {
            return UnknownGroup;
        }

        if (GroupMode == ExposureGroupMode.Holdings)
        {
            return symbol.Trim();
        }

        // A missing level 1 entry or a blank sector or industry falls into the Unknown group.
        ILevel1DataEx? level1 = _marketData.GetLevel1Data(symbol, add: false);
        string? classification = GroupMode == ExposureGroupMode.Industry
            ? level1?.Industry
            : level1?.Sector;
        return string.IsNullOrWhiteSpace(classification) ? UnknownGroup : classification.Trim();
    }

    /// <summary>
    /// Long and Short always get fixed green and red, whatever their position, so Side mode colors
    /// stay stable when the order of the two slices flips.
    /// </summary>
    private static Color ColorFor(string name, int index)
    {
        if (name.Equals(LongGroup, StringComparison.OrdinalIgnoreCase))
        {
            return Color.FromRgb(0x3f, 0xaf, 0x78);
        }

        if (name.Equals(ShortGroup, StringComparison.OrdinalIgnoreCase))
        {
            return Color.FromRgb(0xf3, 0x35, 0x35);
        }

        return SlicePalette[index % SlicePalette.Length];
    }
}
