using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Threading;
using BaseUtils;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using System;

namespace caltaVan.Core.Behaviors;

// Refreshes only rows whose TreeList content has pending model updates.
// Row updates are buffered briefly, merged by reference identity, then refreshed on the UI thread.
public sealed class TreeListDirtyRowRefreshBehavior : AbstractDisposableBehavior<GridControl>
{
    // Lifetime of the current associated-object row-update subscription; resubscribes when Source or interval changes.
    private readonly SerialDisposable _subscription = new();

    // The configured value is process-wide, so repeatedly reading app.config for every panel attachment is wasted work.
    private static readonly Lazy<TimeSpan> ConfiguredRefreshInterval = new(() =>
        TimeSpan.FromMilliseconds(ConfigUtils.GetConfigInteger("PortfolioWatch.RefreshInterval", 200)));

    /// <summary>
    /// Source is typed as object so any binding can be set; only an ITreeListRowUpdateSource value
    /// produces a subscription, anything else leaves the behavior idle.
    /// </summary>
    public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
        nameof(Source), typeof(object), typeof(TreeListDirtyRowRefreshBehavior),
        new PropertyMetadata(null, OnSourceChanged));

    /// <summary>
    /// The default comes from the shared configured value, falling back to 200 ms when the config
    /// key is absent.
    /// </summary>
    public static readonly DependencyProperty RefreshIntervalProperty = DependencyProperty.Register(
        nameof(RefreshInterval), typeof(TimeSpan), typeof(TreeListDirtyRowRefreshBehavior),
        new PropertyMetadata(ConfiguredRefreshInterval.Value, OnRefreshIntervalChanged));

    // Exposes an observable stream of TreeList row content that should be refreshed in-place.
    public object Source { get => GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
    // Controls how long row updates are buffered before merged row refresh work is applied.
    public TimeSpan RefreshInterval { get => (TimeSpan)GetValue(RefreshIntervalProperty); set => SetValue(RefreshIntervalProperty, value); }

    // Initializes the configurable refresh interval used to conflate row update notifications.
    protected override void OnAttach()
    {
        // Only a value never set locally is replaced, so an interval set in XAML or by binding
        // before attach is kept.
        if (ReadLocalValue(RefreshIntervalProperty) == DependencyProperty.UnsetValue)
            RefreshInterval = ConfiguredRefreshInterval.Value;

        // Source may have been set before attach, when Resubscribe returned early for lack of an
        // AssociatedObject, so the subscription is built here.
        Resubscribe();
    }

    // Cleans up the model subscription.
    protected override void OnDispose()
    {
        Unsubscribe();
        base.OnDispose();
    }

    // Monitors the model host and rebinds the TreeList refresh source when it changes.
    private static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((TreeListDirtyRowRefreshBehavior)d).Resubscribe();
    // Rebinds the TreeList refresh source when the conflation interval changes.
    private static void OnRefreshIntervalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((TreeListDirtyRowRefreshBehavior)d).Resubscribe();

    // Drops any current subscription and subscribes to the current source's row updates.
    private void Resubscribe()
    {
        // Every call first drops the old stream, so a changed Source or interval never leaves two
        // subscriptions refreshing the same grid.
        Unsubscribe();

        if (IsDisposed)
            return;

        if (Source is not ITreeListRowUpdateSource source)
            return;

        if (AssociatedObject is null)
            return;

        // A zero or negative interval is not used for buffering; the configured value stands in
        // for it.
        var interval = RefreshInterval > TimeSpan.Zero ? RefreshInterval : ConfiguredRefreshInterval.Value;
        var uiContext = new DispatcherSynchronizationContext(AssociatedObject.Dispatcher);

        // Buffer emits on every interval tick even when nothing arrived; empty results are
        // filtered out before marshalling to the dispatcher.
        _subscription.Disposable = source.RowUpdates
            .Buffer(interval)
            .Select(ConflateRows)
            .Where(rows => rows.Count > 0)
            .ObserveOn(uiContext)
            .Subscribe(
                RefreshRows,
                ex =>
                {
                });
    }

    // Stops feeding row refresh requests into the TreeList.
    private void Unsubscribe() => _subscription.Disposable = Disposable.Empty;

    // Merges buffered row update batches by reference identity, skipping null rows.
    private static IReadOnlyList<object> ConflateRows(IList<IReadOnlyList<object>> batches)
    {
        if (batches.Count == 0)
            return Array.Empty<object>();

        // A single batch of zero or one row needs no merging and is passed through as it is,
        // including a lone null row, which RefreshRows then skips because no node matches it.
        if (batches.Count == 1 && batches[0].Count <= 1)
            return batches[0];

        // Reference identity means two distinct row objects that compare equal are both refreshed,
        // while the same object reported twice, e.g. in batches [a,b] and [a], is refreshed once.
        var rows = new HashSet<object>(ReferenceEqualityComparer.Instance);
        foreach (var batch in batches)
        {
            foreach (var row in batch)
            {
                if (row != null)
                    rows.Add(row);
            }
        }

        return rows.ToArray();
    }

    // Refreshes rows in-place by matching model row content to the current TreeList nodes.
    private void RefreshRows(IReadOnlyList<object> rows)
    {
        var grid = AssociatedObject;
        if (grid?.View is not TreeListView view)
            return;

        foreach (var row in rows)
        {
            var node = view.GetNodeByContent(row);
            // Negative row handles are excluded so only visible data rows are refreshed.
            if (node is not null && node.RowHandle >= 0)
                grid.RefreshRow(node.RowHandle);
        }
    }
}
