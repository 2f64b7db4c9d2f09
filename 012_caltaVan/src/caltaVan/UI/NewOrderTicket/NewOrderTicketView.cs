/*
 * Hosts the order ticket's WPF content and keeps the combined market-data area in step with the
 * view model and the surrounding WinForms window. After loading, it restores column and row sizes
 * from the view model into the grids found inside CombinedHost, hooks the two splitters, and
 * subscribes to the ticket settings' combined-visibility flag. Splitter drags write sizes back to
 * the view model. A change in visibility collapses the combined row or gives it a star share, then
 * raises CombinedMarketDataVisibilityChanged with a height hint so the host can grow or shrink the
 * window. Tab from the symbol search moves focus into the ticket.
 */
using DynamicData.Binding;
using System;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace caltaVan.UI.NewOrderTicket
{
    public partial class NewOrderTicketView : UserControl
    {
        /// <summary>
        /// Subscription to the combined-visibility flag; it is replaced in
        /// WireCombinedMarketDataLayout and disposed on unload.
        /// </summary>
        private IDisposable _combinedVisibilitySubscription;
        /// <summary>
        /// Set by the first visibility notification, which only records the starting state;
        /// unloading does not reset it.
        /// </summary>
        private bool _combinedLayoutInitialized;
        /// <summary>
        /// Whether the combined row was last shown. Repeated notifications with the same value are
        /// ignored against it, and ExpandCombinedRowToStar acts only while it is true.
        /// </summary>
        private bool _combinedRowExpanded = true;
        /// <summary>
        /// Last height of the visible CombinedHost that was at least 240; smaller sizes are ignored
        /// so that a shrinking host does not overwrite it.
        /// </summary>
        private double _lastCombinedHostHeight;
        /// <summary>
        /// Splitters currently hooked for DragCompleted; they are null until found and are cleared
        /// on unload.
        /// </summary>
        private GridSplitter _timeSalesSplitter;
        private GridSplitter _depthSplitter;

        /// <summary>
        /// Smallest height treated as a real combined-area height; the WinForms host uses the same
        /// 240 threshold.
        /// </summary>
        internal const double DefaultCombinedRowMinHeight = 240;

        public NewOrderTicketView()
        {
            InitializeComponent();
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
            CombinedHost.SizeChanged += OnCombinedHostSizeChanged;
            AddHandler(PreviewKeyDownEvent, new KeyEventHandler(OnPreviewKeyDown), handledEventsToo: true);
        }

        /// <summary>
        /// Null until DataContext is a NewOrderTicketViewModel; the layout methods check it and do
        /// nothing otherwise.
        /// </summary>
        private NewOrderTicketViewModel ViewModel => DataContext as NewOrderTicketViewModel;

        public void FocusSymbolTextBox()
        {
            WpfFocus.FocusWhenMouseIdle(SymbolSearchControl);
        }

        // Tab from the symbol search jumps to the first field in the ticket view.
        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Tab || e.Handled)
            {
                return;
            }

            // Shift+Tab and other modified Tabs keep normal navigation.
            if (Keyboard.Modifiers != ModifierKeys.None)
            {
                return;
            }

            if (!SymbolSearchControl.IsKeyboardFocusWithin)
            {
                return;
            }

            // While the ticket view is hidden, Tab goes through normal navigation.
            if (TicketViewControl.Visibility != Visibility.Visible)
            {
                return;
            }

            // Marking the key handled stops the default Tab move, so focus lands on the first
            // focusable element inside the ticket view.
            e.Handled = true;
            TicketViewControl.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
        }

        // visible, combinedHeightHint — combinedHeightHint is the row height from WinForms resize math
        public event Action<bool, double> CombinedMarketDataVisibilityChanged;

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Both are queued at Loaded priority so that the templated grids under CombinedHost
            // can be found. Layout is queued before the subscription, and the subscription's first
            // notification arrives as soon as it is made.
            Dispatcher.BeginInvoke(ApplyLayoutFromViewModel, System.Windows.Threading.DispatcherPriority.Loaded);
            Dispatcher.BeginInvoke(WireCombinedMarketDataLayout, System.Windows.Threading.DispatcherPriority.Loaded);
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Splitter fields are cleared after unhooking so that the next load hooks them again.
            _combinedVisibilitySubscription?.Dispose();
            _combinedVisibilitySubscription = null;

            if (_timeSalesSplitter != null)
            {
                _timeSalesSplitter.DragCompleted -= OnTimeSalesSplitterDragCompleted;
                _timeSalesSplitter = null;
            }

            if (_depthSplitter != null)
            {
                _depthSplitter.DragCompleted -= OnDepthSplitterDragCompleted;
                _depthSplitter = null;
            }
        }

        private void OnCombinedHostSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Sizes reported while the host is hidden are ignored.
            if (CombinedHost.Visibility != Visibility.Visible)
            {
                return;
            }

            // Example: a height of 180 is ignored, while 320 is stored.
            if (e.NewSize.Height >= DefaultCombinedRowMinHeight)
            {
                _lastCombinedHostHeight = e.NewSize.Height;
            }
        }

        private void WireCombinedMarketDataLayout()
        {
            // Any earlier subscription is dropped first, so a repeated load leaves only one.
            _combinedVisibilitySubscription?.Dispose();

            var settingsVm = ViewModel?.TicketVM.TicketSettingsVM;
            // Without a view model or settings view model there is no visibility tracking, and the
            // row height is left as it is.
            if (settingsVm == null)
            {
                return;
            }

            // The true argument asks for the current value at subscription time, so
            // OnCombinedMarketDataVisibleChanged runs once straight away.
            _combinedVisibilitySubscription = settingsVm
                .WhenValueChanged(x => x.IsCombinedMarketDataVisible, true)
                .Subscribe(OnCombinedMarketDataVisibleChanged);
        }

        /// <summary>
        /// Raises a height to the 240 minimum: 0 (nothing recorded yet) gives 240, and 315 stays
        /// 315.
        /// </summary>
        private static double UsableCombinedHeight(double height)
        {
            return height >= DefaultCombinedRowMinHeight
                ? height
                : DefaultCombinedRowMinHeight;
        }

        /// <summary>
        /// The row is resized on every notification. The host is told only of a hidden starting
        /// state and of real changes after that.
        /// </summary>
        private void OnCombinedMarketDataVisibleChanged(bool visible)
        {
            ApplyCombinedRowHeight(visible);

            // The first notification only records the state. If that state is hidden, the host
            // gets a hint of 0 and shrinks by measuring instead of by a known height.
            if (!_combinedLayoutInitialized)
            {
                _combinedLayoutInitialized = true;
                _combinedRowExpanded = visible;
                if (!visible)
                {
                    CombinedMarketDataVisibilityChanged?.Invoke(visible, 0);
                }
                return;
            }

            // A repeat of the current state does nothing.
            if (visible == _combinedRowExpanded)
            {
                return;
            }

            // The hint is the remembered height, raised to at least 240. When hiding, the current
            // ActualHeight is used instead if it is at least 240; it still reflects the last
            // layout, because the collapse above takes effect on the next layout pass. Example:
            // hiding at 310 gives 310, and showing with nothing remembered gives 240.
            var height = UsableCombinedHeight(_lastCombinedHostHeight);
            if (!visible && CombinedHost.ActualHeight >= DefaultCombinedRowMinHeight)
            {
                height = CombinedHost.ActualHeight;
            }

            _combinedRowExpanded = visible;
            CombinedMarketDataVisibilityChanged?.Invoke(visible, height);
        }

        private void ApplyCombinedRowHeight(bool visible)
        {
            // Both MinHeight and Height go to 0, because a leftover MinHeight would keep the row
            // open.
            if (!visible)
            {
                CombinedRow.MinHeight = 0;
                CombinedRow.Height = new GridLength(0);
                return;
            }

            UsableCombinedHeight(_lastCombinedHostHeight);
            // Shown: the row takes a star share, and the window itself grows when the host handles
            // the event.
            CombinedRow.Height = new GridLength(1, GridUnitType.Star);
        }

        /// <summary>
        /// Called by the host after it has grown the window, so that the row fills the new space;
        /// it is ignored while the row is collapsed.
        /// </summary>
        public void ExpandCombinedRowToStar()
        {
            if (!_combinedRowExpanded)
            {
                return;
            }

            CombinedRow.Height = new GridLength(1, GridUnitType.Star);
        }

        /// <summary>
        /// Column 0 becomes star-sized and column 2 takes the stored pixel width; rows 0 and 2 of
        /// the left grid take the stored star weights. Zero or negative stored values leave the
        /// current sizes in place. Splitters are looked up on every call, so a new splitter
        /// instance gets hooked.
        /// </summary>
        public void ApplyLayoutFromViewModel()
        {
            if (ViewModel == null || !TryGetLayoutGrids(out var mainGrid, out var leftGrid))
            {
                return;
            }

            mainGrid.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Star);
            ApplyPixels(mainGrid.ColumnDefinitions, 2, ViewModel.TimeSalesColumnWidth);
            ApplyStar(leftGrid.RowDefinitions, 0, ViewModel.DepthChartRowStar);
            ApplyStar(leftGrid.RowDefinitions, 2, ViewModel.Level2RowStar);

            HookSplitter(mainGrid, "SplitterVertical", ref _timeSalesSplitter, OnTimeSalesSplitterDragCompleted);
            HookSplitter(mainGrid, "SplitterHorizontal", ref _depthSplitter, OnDepthSplitterDragCompleted);
        }

        /// <summary>
        /// FindName searches the grid's name scope, and if the splitter is not there the visual
        /// tree is searched by Name. Through the ref argument the caller's field follows the newly
        /// hooked splitter, and the old splitter is unhooked.
        /// </summary>
        private static void HookSplitter(Grid mainGrid, string name, ref GridSplitter hooked, DragCompletedEventHandler onDragCompleted)
        {
            if (mainGrid.FindName(name) is not GridSplitter splitter)
            {
                splitter = FindNamedVisualChild<GridSplitter>(mainGrid, name);
            }

            // When this instance is already hooked nothing happens, so the handler is never
            // attached twice.
            if (splitter == null || ReferenceEquals(splitter, hooked))
            {
                return;
            }

            if (hooked != null)
            {
                hooked.DragCompleted -= onDragCompleted;
            }

            hooked = splitter;
            hooked.DragCompleted += onDragCompleted;
        }

        // The depth / Level 2 split is kept in the view model, which the WPF shell's layout save reads.
        private void OnDepthSplitterDragCompleted(object sender, DragCompletedEventArgs e)
        {
            // Deferred to Loaded priority so that CaptureLayoutToViewModel reads the sizes from
            // the layout that follows the drag.
            Dispatcher.BeginInvoke(CaptureLayoutToViewModel, System.Windows.Threading.DispatcherPriority.Loaded);
        }

        private void OnTimeSalesSplitterDragCompleted(object sender, DragCompletedEventArgs e)
        {
            Dispatcher.BeginInvoke(PinTimeSalesColumn, System.Windows.Threading.DispatcherPriority.Loaded);
        }

        // Keep the grid in Star mode so MainGrid can shrink when WinForms resizes the host.
        private void PinTimeSalesColumn()
        {
            if (ViewModel == null || !TryGetLayoutGrids(out var mainGrid, out _))
            {
                return;
            }

            // The dragged width becomes a fixed pixel width, and column 0 goes back to a star
            // share so it alone absorbs resizes. A width of 0 means there has been no layout yet,
            // and it is ignored.
            var timeSalesWidth = mainGrid.ColumnDefinitions[2].ActualWidth;
            if (timeSalesWidth <= 0)
            {
                return;
            }

            mainGrid.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Star);
            mainGrid.ColumnDefinitions[2].Width = new GridLength(timeSalesWidth);
            ViewModel.TimeSalesColumnWidth = timeSalesWidth;
        }

        /// <summary>
        /// Copies the current time and sales width and the two row heights into the view model; the
        /// host calls it before preferences are saved.
        /// </summary>
        public void CaptureLayoutToViewModel()
        {
            if (ViewModel == null || !TryGetLayoutGrids(out var mainGrid, out var leftGrid))
            {
                return;
            }

            CaptureColumnStars(mainGrid, ViewModel);
            CaptureRowStars(leftGrid, ViewModel);
        }

        /// <summary>
        /// The main grid is the first visual child of the first ContentPresenter under
        /// CombinedHost, and the left grid is the Grid named PartLeft inside it. Returns false with
        /// both outputs null if any step fails, for example before the content is in the visual
        /// tree.
        /// </summary>
        private bool TryGetLayoutGrids(out Grid mainGrid, out Grid leftGrid)
        {
            mainGrid = null;
            leftGrid = null;

            var presenter = FindVisualChild<ContentPresenter>(CombinedHost);
            if (presenter == null || VisualTreeHelper.GetChildrenCount(presenter) == 0)
            {
                return false;
            }

            if (VisualTreeHelper.GetChild(presenter, 0) is not Grid resolved)
            {
                return false;
            }

            if (resolved.FindName("PartLeft") is not Grid partLeft)
            {
                partLeft = FindNamedVisualChild<Grid>(resolved, "PartLeft");
            }

            if (partLeft == null)
            {
                return false;
            }

            mainGrid = resolved;
            leftGrid = partLeft;
            return true;
        }

        /// <summary>
        /// Depth-first search that returns the first element of type T whose Name matches exactly,
        /// or null if none does.
        /// </summary>
        private static T FindNamedVisualChild<T>(DependencyObject parent, string name) where T : FrameworkElement
        {
            var count = VisualTreeHelper.GetChildrenCount(parent);
            for (var i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T typed && typed.Name == name)
                {
                    return typed;
                }

                var nested = FindNamedVisualChild<T>(child, name);
                if (nested != null)
                {
                    return nested;
                }
            }

            return null;
        }

        /// <summary>
        /// Out-of-range indexes and non-positive widths are ignored, so a missing or zero stored
        /// value cannot collapse a column.
        /// </summary>
        private static void ApplyPixels(ColumnDefinitionCollection columns, int index, double pixels)
        {
            if (index < 0 || index >= columns.Count || pixels <= 0)
            {
                return;
            }

            columns[index].Width = new GridLength(pixels);
        }

        /// <summary>
        /// The same guards as ApplyPixels apply to row star weights.
        /// </summary>
        private static void ApplyStar(RowDefinitionCollection rows, int index, double star)
        {
            if (index < 0 || index >= rows.Count || star <= 0)
            {
                return;
            }

            rows[index].Height = new GridLength(star, GridUnitType.Star);
        }

        private static void CaptureColumnStars(Grid grid, NewOrderTicketViewModel vm)
        {
            if (grid.ColumnDefinitions.Count < 3)
            {
                return;
            }

            // With fewer than three columns, or a zero width (not yet measured or collapsed), the
            // stored width is left alone.
            var timeSalesWidth = grid.ColumnDefinitions[2].ActualWidth;
            if (timeSalesWidth <= 0)
            {
                return;
            }

            vm.TimeSalesColumnWidth = timeSalesWidth;
        }

        private static void CaptureRowStars(Grid grid, NewOrderTicketViewModel vm)
        {
            if (grid.RowDefinitions.Count < 3)
            {
                return;
            }

            // Actual pixel heights are stored as star weights, and only their ratio matters when
            // they are applied again. Example: 200 and 280 restore the same 200:280 split at any
            // grid height.
            var top = grid.RowDefinitions[0].ActualHeight;
            var bottom = grid.RowDefinitions[2].ActualHeight;
            if (top <= 0 || bottom <= 0)
            {
                return;
            }

            vm.DepthChartRowStar = top;
            vm.Level2RowStar = bottom;
        }

        /// <summary>
        /// Depth-first search for the first element of type T; returns null for a null parent or
        /// when nothing matches.
        /// </summary>
        private static T FindVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
            {
                return null;
            }

            var count = VisualTreeHelper.GetChildrenCount(parent);
            for (var i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T typed)
                {
                    return typed;
                }

                var nested = FindVisualChild<T>(child);
                if (nested != null)
                {
                    return nested;
                }
            }

            return null;
        }
    }
}
