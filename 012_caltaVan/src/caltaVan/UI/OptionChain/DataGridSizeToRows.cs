/*
 * Makes a WPF DataGrid set its own Height to fit every row when the attached IsEnabled property is
 * true. Enabling creates a private Watcher, stored on the grid through a second attached property.
 * While the grid is loaded, the watcher listens for item, generator and width changes. Each of
 * these events queues UpdateHeight on the dispatcher, which adds the header height, each row's
 * height and any horizontal scrollbar height, then writes the sum to Height. Disabling disposes
 * the watcher and clears that height.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace caltaVan.UI.OptionChain;

public static class DataGridSizeToRows
{
    /// <summary>
    /// Defaults to false and only has an effect on DataGrid targets.
    /// </summary>
    public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached(
        "IsEnabled",
        typeof(bool),
        typeof(DataGridSizeToRows),
        new PropertyMetadata(false, OnIsEnabledChanged));

    /// <summary>
    /// Keeps the live Watcher on its grid so that a later change of IsEnabled can find and dispose
    /// it.
    /// </summary>
    private static readonly DependencyProperty WatcherProperty = DependencyProperty.RegisterAttached(
        "Watcher",
        typeof(Watcher),
        typeof(DataGridSizeToRows));

    public static bool GetIsEnabled(DependencyObject obj)
    {
        return (bool)obj.GetValue(IsEnabledProperty);
    }

    public static void SetIsEnabled(DependencyObject obj, bool value)
    {
        obj.SetValue(IsEnabledProperty, value);
    }

    private static void OnIsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not DataGrid grid)
        {
            return;
        }

        // Any existing watcher is disposed first, so the grid never carries two sets of
        // subscriptions.
        if (grid.GetValue(WatcherProperty) is Watcher watcher)
        {
            watcher.Dispose();
            grid.ClearValue(WatcherProperty);
        }

        if ((bool)e.NewValue)
        {
            watcher = new Watcher(grid);
            grid.SetValue(WatcherProperty, watcher);
            // If the grid is already loaded, Start hooks at once instead of waiting for Loaded.
            watcher.Start();
        }
        else
        {
            // Disabling removes the local Height that UpdateHeight wrote.
            grid.ClearValue(Grid.HeightProperty);
        }
    }

    private sealed class Watcher
    {
        private readonly DataGrid _grid;
        private bool _hooked;

        public Watcher(DataGrid grid)
        {
            _grid = grid;
        }

        public void Start()
        {
            _grid.Loaded += OnLoaded;
            _grid.Unloaded += OnUnloaded;

            if (_grid.IsLoaded)
            {
                Hook();
            }
        }

        public void Dispose()
        {
            _grid.Loaded -= OnLoaded;
            _grid.Unloaded -= OnUnloaded;

            Unhook();
        }

        /// <summary>
        /// Subscriptions follow the grid in and out of the visual tree, and Hook and Unhook do
        /// nothing when already in the requested state.
        /// </summary>
        private void OnLoaded(object? sender, RoutedEventArgs e) => Hook();

        private void OnUnloaded(object? sender, RoutedEventArgs e) => Unhook();

        private void Hook()
        {
            if (_hooked)
            {
                return;
            }

            _grid.ItemContainerGenerator.StatusChanged += OnGeneratorStatusChanged;
            _grid.SizeChanged += OnSizeChanged;

            if (_grid.Items is INotifyCollectionChanged items)
            {
                items.CollectionChanged += OnItemsChanged;
            }

            if (_grid.ItemsSource is IBindingList bindingList)
            {
                bindingList.ListChanged += OnListChanged;
            }

            _hooked = true;
            // Recomputes once on hook, because rows may exist before any change event arrives.
            ScheduleUpdate();
        }

        private void Unhook()
        {
            if (!_hooked)
            {
                return;
            }

            _grid.ItemContainerGenerator.StatusChanged -= OnGeneratorStatusChanged;
            _grid.SizeChanged -= OnSizeChanged;

            if (_grid.Items is INotifyCollectionChanged items)
            {
                items.CollectionChanged -= OnItemsChanged;
            }

            if (_grid.ItemsSource is IBindingList bindingList)
            {
                bindingList.ListChanged -= OnListChanged;
            }

            _hooked = false;
        }

        private void OnGeneratorStatusChanged(object? sender, EventArgs e)
        {
            // Only a finished generation pass means there are row containers to measure.
            if (_grid.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
            {
                ScheduleUpdate();
            }
        }

        private void OnItemsChanged(object? sender, NotifyCollectionChangedEventArgs e) => ScheduleUpdate();

        private void OnListChanged(object? sender, ListChangedEventArgs e) => ScheduleUpdate();

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Width decides whether the horizontal scrollbar appears. Ignoring height changes
            // stops the Height written by UpdateHeight from scheduling another update.
            if (e.WidthChanged)
            {
                ScheduleUpdate();
            }
        }

        private void ScheduleUpdate()
        {
            // Loaded priority runs the update after pending layout, when rows have desired sizes.
            // Several triggers in a row queue several updates, and each computes the same value.
            _grid.Dispatcher.BeginInvoke(new Action(UpdateHeight), System.Windows.Threading.DispatcherPriority.Loaded);
        }

        private void UpdateHeight()
        {
            if (!_grid.IsLoaded)
            {
                return;
            }

            double headers = 0;
            if (_grid.HeadersVisibility is DataGridHeadersVisibility.Column or DataGridHeadersVisibility.All)
            {
                // Uses the measured header presenter plus its margins, and before measurement
                // falls back to ColumnHeaderHeight, or 22 when that is unset.
                var presenter = FindDescendant<DataGridColumnHeadersPresenter>(_grid);
                if (presenter != null && presenter.ActualHeight > 0)
                {
                    headers = presenter.ActualHeight + presenter.Margin.Top + presenter.Margin.Bottom;
                }
                else
                {
                    headers = _grid.ColumnHeaderHeight > 0 ? _grid.ColumnHeaderHeight : 22;
                }
            }

            double rows = 0;
            var count = _grid.Items.Count;
            // Rows without a container, or measured at zero, count as 26. For example, three rows
            // measured at 24 plus one unrealized row give 72 + 26 = 98.
            for (var i = 0; i < count; i++)
            {
                if (_grid.ItemContainerGenerator.ContainerFromIndex(i) is DataGridRow row)
                {
                    var rowHeight = row.DesiredSize.Height > 0 ? row.DesiredSize.Height : row.ActualHeight;
                    rows += rowHeight > 0 ? rowHeight : 26;
                }
                else
                {
                    rows += 26;
                }
            }

            var target = headers + rows + HorizontalScrollBarHeight();
            // Writes Height only when it is unset or off by more than 0.5, so rounding noise
            // causes no extra layout pass. For example, a 22 header, 98 of rows and no scrollbar
            // give 120.
            if (double.IsNaN(_grid.Height) || Math.Abs(_grid.Height - target) > 0.5)
            {
                _grid.Height = target;
            }
        }

        // A horizontal scrollbar, when shown, pads the grid below its last row.
        // Compute it from the columns and the actual viewport width.
        private double HorizontalScrollBarHeight()
        {
            if (_grid.HorizontalScrollBarVisibility == ScrollBarVisibility.Disabled)
            {
                return 0;
            }

            double totalWidth = 0;
            foreach (var column in _grid.Columns)
            {
                totalWidth += column.ActualWidth;
            }

            // Columns that fit the grid width, within 0.5, need no scrollbar space.
            if (totalWidth <= _grid.ActualWidth + 0.5)
            {
                return 0;
            }

            // Takes the first ScrollBar in the visual tree only if it is horizontal and measured;
            // otherwise it uses the system default height.
            var scrollBar = FindDescendant<ScrollBar>(_grid);
            if (scrollBar != null && scrollBar.Orientation == Orientation.Horizontal && scrollBar.ActualHeight > 0)
            {
                return scrollBar.ActualHeight;
            }

            return SystemParameters.HorizontalScrollBarHeight;
        }
    }

    /// <summary>
    /// Depth-first, pre-order search below root that returns the first match, or null. The root
    /// itself is not tested.
    /// </summary>
    private static T? FindDescendant<T>(DependencyObject root) where T : DependencyObject
    {
        var count = VisualTreeHelper.GetChildrenCount(root);
        for (var i = 0; i < count; i++)
        {
            var child = VisualTreeHelper.GetChild(root, i);
            if (child is T typed)
            {
                return typed;
            }

            var nested = FindDescendant<T>(child);
            if (nested != null)
            {
                return nested;
            }
        }

        return null;
    }
}
