/*
 * Handles user input for the option chain montage grid and passes it to the view model. It sends
 * the column preset choice, marks the view model as scrolling while the grid moves, and turns
 * left-button releases on cells into quote activations. Each scroll change sets scrolling and
 * restarts a short timer whose tick clears it. A click is resolved to a strike row and a column
 * field, then routed as a call, put or strike-cell activation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using caltaVan.Core.DevExpress;

namespace caltaVan.UI.OptionChain
{
    public partial class OptionChainMontageView : UserControl
    {
        /// <summary>
        /// Scrolling counts as finished once 120 ms pass with no further scroll change. Each new
        /// change restarts that wait.
        /// </summary>
        private static readonly TimeSpan ScrollIdleDelay = TimeSpan.FromMilliseconds(120);
        private DispatcherTimer? _scrollIdleTimer;

        public OptionChainMontageView()
        {
            InitializeComponent();
            Loaded += OnLoaded;
            // Passing true also delivers releases that the grid has already marked handled, so
            // clicks on cells still reach the handler.
            ChainGrid.AddHandler(PreviewMouseLeftButtonUpEvent,
                new MouseButtonEventHandler(OnChainPreviewMouseLeftButtonUp), true);
        }

        private void ColumnPresetCombo_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (DataContext is not OptionChainMontageViewModel viewModel) return;
            if (sender is not ComboBox combo) return;
            if (combo.SelectedValue is not int n) return;
            // Skips the assignment when the value is unchanged, so the view model setter does not
            // run redundantly.
            if (n == viewModel.MontageColumnsSelection) return;
            viewModel.MontageColumnsSelection = n;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first keeps the scroll handler registered only once if Loaded fires
            // again.
            Loaded -= OnLoaded;
            ChainTableView.AddHandler(ScrollViewer.ScrollChangedEvent,
                new ScrollChangedEventHandler(OnChainScrollChanged), true);
        }

        private void OnChainScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // ScrollChanged also fires for extent or viewport changes with zero offset change.
            // Those events are ignored here.
            if (e is not null && e.HorizontalChange == 0 && e.VerticalChange == 0) return;
            if (DataContext is not OptionChainMontageViewModel viewModel) return;
            viewModel.SetScrolling(true);
            // The timer is created lazily and reused. Removing Tick before adding it keeps exactly
            // one subscription.
            _scrollIdleTimer ??= new DispatcherTimer { Interval = ScrollIdleDelay };
            _scrollIdleTimer.Stop();
            _scrollIdleTimer.Tick -= OnScrollIdle;
            _scrollIdleTimer.Tick += OnScrollIdle;
            _scrollIdleTimer.Start();
        }

        /// <summary>
        /// Runs only after a quiet period. Stopping and unsubscribing makes it fire once per burst
        /// of scrolling.
        /// </summary>
        private void OnScrollIdle(object? sender, EventArgs e)
        {
            if (_scrollIdleTimer is not null)
            {
                _scrollIdleTimer.Stop();
                _scrollIdleTimer.Tick -= OnScrollIdle;
            }
            if (DataContext is OptionChainMontageViewModel viewModel) viewModel.SetScrolling(false);
        }

        private void OnChainPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (DataContext is not OptionChainMontageViewModel viewModel) return;
            if (e.OriginalSource is not DependencyObject source) return;
            if (!TryGetStrikeHit(source, e, out var strike, out var field, out var cellElement)) return;

            if (IsCallField(field))
            {
                viewModel.NotifyQuoteActivated(strike, isCall: true, field: field);
                return;
            }
            if (IsPutField(field))
            {
                viewModel.NotifyQuoteActivated(strike, isCall: false, field: field);
                return;
            }
            // The Strike column is split at its middle. With a cell 100 wide, a release at X 30
            // activates the call and one at X 70 activates the put. With no measurable cell it
            // defaults to the call.
            if (field == nameof(OptionChainStrikeNode.Strike))
            {
                var isCall = true;
                if (cellElement is not null && cellElement.ActualWidth > 0)
                {
                    isCall = e.GetPosition(cellElement).X < cellElement.ActualWidth / 2d;
                }
                viewModel.NotifyQuoteActivated(strike, isCall: isCall, field: nameof(OptionChainStrikeNode.Strike));
            }
        }

        private bool TryGetStrikeHit(
            DependencyObject source,
            MouseEventArgs e,
            out OptionChainStrikeNode? strike,
            out string field,
            out FrameworkElement? cellElement)
        {
            strike = null;
            field = string.Empty;
            cellElement = null;

            // Hit-tests from the clicked element first, then falls back to the pointer position
            // within the view.
            var hit = ChainTableView.CalcHitInfo(source);
            if (hit.Column is null || hit.HitTest != TreeListViewHitTest.RowCell)
            {
                hit = ChainTableView.CalcHitInfo(e.GetPosition(ChainTableView));
            }
            if (hit.Column is null || hit.HitTest != TreeListViewHitTest.RowCell) return false;

            var column = (GridColumn?)hit.Column;
            var rowHandle = hit.RowHandle;
            if (rowHandle == GridControl.InvalidRowHandle) return false;
            if (ChainGrid.GetRow(rowHandle) is not OptionChainStrikeNode row) return false;

            strike = row;
            field = column?.FieldName ?? string.Empty;
            cellElement = FindStrikeCellElement(source);
            return true;
        }

        /// <summary>
        /// A field counts as a call field when it is 'C' followed by an uppercase letter. For
        /// example, "CBid" matches but "Close" does not.
        /// </summary>
        private static bool IsCallField(string field)
        {
            return field.Length > 1 && field[0] == 'C' && char.IsUpper(field[1]);
        }

        private static bool IsPutField(string field)
        {
            return field.Length > 1 && field[0] == 'P' && char.IsUpper(field[1]);
        }

        /// <summary>
        /// Walks up the visual tree and takes the first element between 40 and 200 wide, other than
        /// the grid or its view, as the cell.
        /// </summary>
        private static FrameworkElement? FindStrikeCellElement(DependencyObject? source)
        {
            for (var current = source; current is not null; current = System.Windows.Media.VisualTreeHelper.GetParent(current))
            {
                if (current is not FrameworkElement fe) continue;
                var w = fe.ActualWidth;
                if (w < 40d || w > 200d) continue;
                if (fe is TreeListView || fe is GridControl) continue;
                return fe;
            }
            return null;
        }
    }
}
