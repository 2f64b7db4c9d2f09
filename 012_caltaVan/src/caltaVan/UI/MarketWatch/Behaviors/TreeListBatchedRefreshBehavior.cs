/*
 * Refreshes individual tree-list rows in timed batches instead of once per update. Every change to
 * Rows, IsRefreshEnabled or RefreshInterval, and attaching, rebuilds a single Rx subscription to
 * the source's RowUpdates stream. Index lists are gathered over each interval, merged into
 * distinct indices and passed to the grid on its dispatcher thread. Disposing tears the
 * subscription down, and later property changes cannot rebuild it.
 */
using caltaVan.Core.Behaviors;
using caltaVan.Core.DevExpress;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Linq;
using BaseUtils;
using DevExpress.Xpf.Grid;
using caltaVan.Core;
using System.Reactive.Linq;
using System.Runtime.Versioning;
using System.Windows;
using System.Windows.Threading;

namespace caltaVan.UI.MarketWatch.Behaviors;

public sealed class TreeListBatchedRefreshBehavior : AbstractDisposableBehavior<GridControl>
{
    /// <summary>
    /// Static fields initialise in textual order, so this must stay above RefreshIntervalProperty,
    /// whose metadata reads its Value. The config value falls back to 200 ms.
    /// </summary>
    private static readonly Lazy<TimeSpan> ConfiguredRefreshInterval = new(() => TimeSpan.FromMilliseconds(ConfigUtils.GetConfigInteger("MarketWatch.RefreshInterval", 200)));

    /// <summary>
    /// Assigning a new Disposable disposes the previous one, so at most one RowUpdates subscription
    /// is live at a time.
    /// </summary>
    private readonly SerialDisposable _subscription = new();

    public static readonly DependencyProperty RowsProperty = DependencyProperty.Register(nameof(Rows), typeof(ITreeListIndexUpdateSource), typeof(TreeListBatchedRefreshBehavior), new PropertyMetadata(null, OnRowsChanged));

    public static readonly DependencyProperty IsRefreshEnabledProperty = DependencyProperty.Register(nameof(IsRefreshEnabled), typeof(bool), typeof(TreeListBatchedRefreshBehavior), new PropertyMetadata(true, OnIsRefreshEnabledChanged));

    public static readonly DependencyProperty RefreshIntervalProperty = DependencyProperty.Register(nameof(RefreshInterval), typeof(TimeSpan), typeof(TreeListBatchedRefreshBehavior), new PropertyMetadata(ConfiguredRefreshInterval.Value, OnRefreshIntervalChanged));

    public ITreeListIndexUpdateSource Rows
    {
        get => GetValue(RowsProperty).To<ITreeListIndexUpdateSource>();
        set => SetValue(RowsProperty, value);
    }

    public bool IsRefreshEnabled
    {
        get => GetValue(IsRefreshEnabledProperty).To<bool>();
        set => SetValue(IsRefreshEnabledProperty, value);
    }

    public TimeSpan RefreshInterval
    {
        get => GetValue(RefreshIntervalProperty).To<TimeSpan>();
        set => SetValue(RefreshIntervalProperty, value);
    }

    protected override void OnAttach()
    {
        // Only fills in the configured interval when no local value exists, so a value set in XAML
        // or code is kept.
        if (ReadLocalValue(RefreshIntervalProperty) == DependencyProperty.UnsetValue)
        {
            RefreshInterval = ConfiguredRefreshInterval.Value;
        }

        Resubscribe();
    }

    protected override void OnDispose()
    {
        Unsubscribe();
        base.OnDispose();
    }

    private static void OnRowsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        d.To<TreeListBatchedRefreshBehavior>().Resubscribe();
    }

    private static void OnIsRefreshEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        d.To<TreeListBatchedRefreshBehavior>().Resubscribe();
    }

    private static void OnRefreshIntervalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        d.To<TreeListBatchedRefreshBehavior>().Resubscribe();
    }

    private void Resubscribe()
    {
        Unsubscribe();

        // Property callbacks can fire before attachment or after disposal; in those cases the
        // subscription stays empty.
        if (IsDisposed || !IsRefreshEnabled || Rows == null || AssociatedObject == null)
        {
            return;
        }

        // A zero or negative interval would break Buffer, so it falls back to the configured
        // interval.
        TimeSpan refreshInterval = RefreshInterval <= TimeSpan.Zero ? ConfiguredRefreshInterval.Value : RefreshInterval;
        DispatcherSynchronizationContext synchronizationContext = new(AssociatedObject.Dispatcher);
        // Buffer emits a list per window even when nothing arrived, so Where drops empty results.
        // ObserveOn moves delivery to the grid's dispatcher before RefreshRows touches UI objects.
        _subscription.Disposable = Rows.RowUpdates
            .Buffer(refreshInterval)
            .Select(ConflateIndices)
            .Where(indices => indices.Count > 0)
            .ObserveOn(synchronizationContext)
            .Subscribe(RefreshRows, ex =>
            {
            });
    }

    private void Unsubscribe()
    {
        _subscription.Disposable = Disposable.Empty;
    }

    private static IReadOnlyList<int> ConflateIndices(IList<IReadOnlyList<int>> batches)
    {
        if (batches.Count == 0)
        {
            return Array.Empty<int>();
        }

        // A lone batch of zero or one index has no duplicates to merge, so it is returned without
        // allocating.
        if (batches.Count == 1)
        {
            IReadOnlyList<int> singleBatch = batches[0];
            if (singleBatch.Count <= 1)
            {
                return singleBatch;
            }
        }

        // For example, batches [3,5] and [5,7] give {3,5,7}. A single batch [4,4] also comes here
        // and yields [4]. The output order follows the HashSet, not the input.
        HashSet<int> indices = new();
        foreach (IReadOnlyList<int> batch in batches)
        {
            foreach (int index in batch)
            {
                indices.Add(index);
            }
        }

        return indices.ToArray();
    }

    private void RefreshRows(IReadOnlyList<int> listIndices)
    {
        GridControl grid = AssociatedObject;
        if (grid?.View is not TreeListViewEx treeListView)
        {
            return;
        }

        // Indices are list positions mapped to nodes through TreeListViewEx. Indices with no node
        // or a negative handle are skipped.
        foreach (int index in listIndices)
        {
            TreeListNode node = treeListView.GetNodeByRowIndex(index);
            if (node == null || node.RowHandle < 0)
            {
                continue;
            }

            // The focused row is left alone while the view is in edit mode.
            if (treeListView.IsEditing && node.RowHandle == treeListView.FocusedRowHandle)
            {
                continue;
            }

            grid.RefreshRow(node.RowHandle);
        }
    }
}
