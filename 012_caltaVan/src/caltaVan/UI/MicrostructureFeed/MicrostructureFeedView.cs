using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using caltaVan.Controls;

namespace caltaVan.UI.MicrostructureFeed
{
    /// <summary>
    /// Code-behind for the Microstructure Feed view.
    ///
    /// Handles optional row visibility and height persistence, hover
    /// highlighting in the feed list, list capacity sizing and routing
    /// of price ladder double-clicks into the ViewModel.
    /// </summary>
    public partial class MicrostructureFeedView : UserControl
    {
        public MicrostructureFeedView()
        {
            InitializeComponent();
            this.DataContextChanged += OnDataContextChanged;
            this.Loaded += OnViewLoaded;
            this.Unloaded += OnUnloaded;

            // Allow the control to receive keyboard focus.
            this.Focusable = true;
        }

        // -----------------------------------------------------------
        // Row-driven height (saved-height pattern)
        //
        // Each optional bottom row uses the same XAML pattern:
        //   IntentionSplitterRow / IntentionChartRow
        //   VolumeSplitterRow    / VolumeChartRow
        //   CalcSplitterRow      / CalcPanelRow
        // - Splitter rows: Height=2 when enabled, Height=0 when disabled.
        // - Content rows:  the saved height (or a default) with a minimum
        //   when enabled, Height=0 and MinHeight=0 when disabled.
        //
        // The user's last-chosen height is captured while the row is
        // enabled so toggling off/on preserves it.
        // -----------------------------------------------------------

        private const double FallbackRowHeight = 46.0;
        private const double IntentionRowMinOn = 60.0;
        private const double IntentionRowMinOff = 0.0;
        private const double VolumeRowMinOn = 50.0;
        private const double VolumeRowMinOff = 0.0;
        private const double CalcPanelRowMinOn = 160.0;
        private const double CalcPanelRowMinOff = 0.0;

        private static readonly GridLength SplitterRowOn = new GridLength(2);
        private static readonly GridLength SplitterRowOff = new GridLength(0);
        private static readonly GridLength IntentionRowOn = new GridLength(110);
        private static readonly GridLength IntentionRowOff = new GridLength(0);
        private static readonly GridLength VolumeRowOn = new GridLength(90);
        private static readonly GridLength VolumeRowOff = new GridLength(0);
        private static readonly GridLength CalcPanelRowOn = new GridLength(560);
        private static readonly GridLength CalcPanelRowOff = new GridLength(0);

        private double? _savedIntentionChartHeight;
        private double? _savedCalcPanelHeight;
        private double? _savedVolumeChartHeight;

        /// Last applied state for each row bundle. Coalesces redundant
        /// PropertyChanged firings and keeps the dedupe independent
        /// across row kinds.
        private bool? _lastChartRowOn;
        private bool? _lastCalcPanelOn;
        private bool? _lastVolumeRowOn;

        private EventHandler _intentionChartRowHeightChanged;
        private EventHandler _calcPanelRowHeightChanged;
        private EventHandler _volumeChartRowHeightChanged;
        private bool _rowDefinitionHooksAttached;

        /// Subscribe to Height changes on each content row so splitter
        /// drags are persisted into the settings while the row is shown.
        /// Idempotent — guarded by _rowDefinitionHooksAttached.
        private void AttachRowDefinitionHeightHooks()
        {
            if (_rowDefinitionHooksAttached) return;
            // The named rows come from InitializeComponent; if any is missing, nothing is attached
            // and the flag stays false, so a later Loaded can try again.
            if (IntentionChartRow is null || CalcPanelRow is null || VolumeChartRow is null) return;

            // ??= keeps the same delegate instances across Loaded/Unloaded cycles, so
            // RemoveValueChanged can match the exact handler that was added.
            _intentionChartRowHeightChanged ??= (_, _) =>
            {
                // Only persist while the row is shown; collapsing the row sets Height to 0, and
                // that must not overwrite the saved height.
                if (_subscribedSettings?.ShowChartRow != true) return;
                GridLength rowHeight = IntentionChartRow.Height;
                // Skips Star/Auto heights and the collapsed 0 value, so only a real pixel height
                // from the user is stored. The "> 1.0" threshold also rejects near-zero values
                // seen during collapse.
                if (rowHeight.IsAbsolute && rowHeight.Value > 1.0)
                {
                    _savedIntentionChartHeight = rowHeight.Value;
                    _subscribedSettings.IntentionChartHeight = rowHeight.Value;
                }
            };
            _calcPanelRowHeightChanged ??= (_, _) =>
            {
                if (_subscribedSettings?.ShowCalculationsPanel != true) return;
                GridLength rowHeight = CalcPanelRow.Height;
                if (rowHeight.IsAbsolute && rowHeight.Value > 1.0)
                {
                    _savedCalcPanelHeight = rowHeight.Value;
                    _subscribedSettings.CalcPanelHeight = rowHeight.Value;
                }
            };
            _volumeChartRowHeightChanged ??= (_, _) =>
            {
                if (_subscribedSettings?.ShowVolumeChart != true) return;
                GridLength rowHeight = VolumeChartRow.Height;
                if (rowHeight.IsAbsolute && rowHeight.Value > 1.0)
                {
                    _savedVolumeChartHeight = rowHeight.Value;
                    _subscribedSettings.VolumeChartHeight = rowHeight.Value;
                }
            };

            System.ComponentModel.DependencyPropertyDescriptor
                .FromProperty(RowDefinition.HeightProperty, typeof(RowDefinition))
                .AddValueChanged(IntentionChartRow, _intentionChartRowHeightChanged);
            System.ComponentModel.DependencyPropertyDescriptor
                .FromProperty(RowDefinition.HeightProperty, typeof(RowDefinition))
                .AddValueChanged(CalcPanelRow, _calcPanelRowHeightChanged);
            System.ComponentModel.DependencyPropertyDescriptor
                .FromProperty(RowDefinition.HeightProperty, typeof(RowDefinition))
                .AddValueChanged(VolumeChartRow, _volumeChartRowHeightChanged);
            _rowDefinitionHooksAttached = true;
        }

        private void DetachRowDefinitionHeightHooks()
        {
            if (!_rowDefinitionHooksAttached) return;
            // The flag is cleared first so a later Loaded re-attaches even if a row reference
            // became null and some removals were skipped.
            _rowDefinitionHooksAttached = false;
            if (_intentionChartRowHeightChanged is not null && IntentionChartRow is not null)
            {
                System.ComponentModel.DependencyPropertyDescriptor
                    .FromProperty(RowDefinition.HeightProperty, typeof(RowDefinition))
                    .RemoveValueChanged(IntentionChartRow, _intentionChartRowHeightChanged);
            }
            if (_calcPanelRowHeightChanged is not null && CalcPanelRow is not null)
            {
                System.ComponentModel.DependencyPropertyDescriptor
                    .FromProperty(RowDefinition.HeightProperty, typeof(RowDefinition))
                    .RemoveValueChanged(CalcPanelRow, _calcPanelRowHeightChanged);
            }
            if (_volumeChartRowHeightChanged is not null && VolumeChartRow is not null)
            {
                System.ComponentModel.DependencyPropertyDescriptor
                    .FromProperty(RowDefinition.HeightProperty, typeof(RowDefinition))
                    .RemoveValueChanged(VolumeChartRow, _volumeChartRowHeightChanged);
            }
        }

        private void OnViewLoaded(object sender, RoutedEventArgs e)
        {
            // OnUnloaded dropped the settings and items; a view loaded again keeps its DataContext.
            if (_subscribedSettings is null) OnDataContextChanged(this, new DependencyPropertyChangedEventArgs(DataContextProperty, null, DataContext));
            AttachRowDefinitionHeightHooks();
            AttachPriceLadderDoubleClick();
        }

        // -----------------------------------------------------------
        // The view forwards double-click events on the PriceLadderControl
        // up to the ViewModel.
        // -----------------------------------------------------------

        private void AttachPriceLadderDoubleClick()
        {
            if (PriceLadder is null) return;
            // Removing before adding keeps exactly one subscription when Loaded fires more than
            // once, as it does when the view is re-parented.
            PriceLadder.RowDoubleClicked -= OnPriceLadderRowDoubleClicked;
            PriceLadder.RowDoubleClicked += OnPriceLadderRowDoubleClicked;
        }

        private void OnPriceLadderRowDoubleClicked(object sender, LadderRowDoubleClickEventArgs e)
        {
            if (DataContext is MicrostructureFeedViewModel vm)
            {
                vm.OnLadderRowDoubleClicked(e.DisplayPrice, e.Band);
            }
        }

        // -----------------------------------------------------------
        // Settings↔UI wiring. Code-behind subscribes to
        // INotifyPropertyChanged on the settings instance to re-evaluate
        // row visibility and heights.
        //
        // The subscription is detached/reattached on DataContext change so
        // a host that swaps ViewModels doesn't leak old handlers or keep
        // stale settings from the prior ViewModel.
        // -----------------------------------------------------------

        private MicrostructureFeedSettings _subscribedSettings;
        private FeedItem _listHoveredItem;
        private INotifyCollectionChanged _subscribedItems;

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Unhook from the old settings and items before reading the new view model, so events
            // from a replaced view model no longer reach this view.
            if (_subscribedSettings is not null) _subscribedSettings.PropertyChanged -= OnSettingsPropertyChanged;
            if (_subscribedItems is not null) _subscribedItems.CollectionChanged -= OnItemsCollectionChanged;
            MicrostructureFeedViewModel VmInfo = e.NewValue as MicrostructureFeedViewModel;
            _subscribedSettings = VmInfo?.Settings;
            _subscribedItems = VmInfo?.Items;
            if (_subscribedSettings is not null) _subscribedSettings.PropertyChanged += OnSettingsPropertyChanged;
            if (_subscribedItems is not null) _subscribedItems.CollectionChanged += OnItemsCollectionChanged;
            _listHoveredItem = null;

            // Reset dedupe state so a DataContext swap re-evaluates the
            // current Visibility values from the new settings instance.
            _lastChartRowOn = null;
            _lastCalcPanelOn = null;
            _lastVolumeRowOn = null;
            // Only positive stored heights are kept; 0 or negative means none was saved, and the
            // Apply methods then use the default On height.
            if (_subscribedSettings is not null)
            {
                _savedIntentionChartHeight = _subscribedSettings.IntentionChartHeight > 0
                    ? (double?)_subscribedSettings.IntentionChartHeight : null;
                _savedVolumeChartHeight = _subscribedSettings.VolumeChartHeight > 0
                    ? (double?)_subscribedSettings.VolumeChartHeight : null;
                _savedCalcPanelHeight = _subscribedSettings.CalcPanelHeight > 0
                    ? (double?)_subscribedSettings.CalcPanelHeight : null;
            }

            // Runs after the dedupe fields are reset to null, so each row is laid out again from
            // the new settings even when its visibility value is unchanged.
            ApplyChartRowVisibility();
            ApplyCalcPanelVisibility();
            ApplyVolumeRowVisibility();
        }

        /// Detach every event subscription and local reference this view
        /// registered so a hidden view doesn't keep handlers or settings
        /// alive.
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            DetachRowDefinitionHeightHooks();
            if (PriceLadder is not null)
            {
                PriceLadder.RowDoubleClicked -= OnPriceLadderRowDoubleClicked;
            }
            if (_subscribedSettings is not null)
            {
                _subscribedSettings.PropertyChanged -= OnSettingsPropertyChanged;
                _subscribedSettings = null;
            }
            if (_subscribedItems is not null)
            {
                _subscribedItems.CollectionChanged -= OnItemsCollectionChanged;
                _subscribedItems = null;
            }
        }

        private void OnSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The individual chart toggles are included because any of them can change the result
            // of ShowChartRow.
            if (e.PropertyName == nameof(MicrostructureFeedSettings.ShowIntentionChart)
                || e.PropertyName == nameof(MicrostructureFeedSettings.ShowFlowChart)
                || e.PropertyName == nameof(MicrostructureFeedSettings.ShowAbsorptionChart)
                || e.PropertyName == nameof(MicrostructureFeedSettings.ShowChartRow)
                || string.IsNullOrEmpty(e.PropertyName))
            {
                ApplyChartRowVisibility();
            }

            if (e.PropertyName == nameof(MicrostructureFeedSettings.ShowCalculationsPanel)
                || string.IsNullOrEmpty(e.PropertyName))
            {
                ApplyCalcPanelVisibility();
            }

            if (e.PropertyName == nameof(MicrostructureFeedSettings.ShowVolumeChart)
                || string.IsNullOrEmpty(e.PropertyName))
            {
                ApplyVolumeRowVisibility();
            }
        }

        /// One-stop visibility/layout handler for the intention chart row.
        /// Any settings change that could alter `ShowChartRow` lands
        /// here — initial load, DataContext swap or per-toggle PropertyChanged.
        private void ApplyChartRowVisibility()
        {
            if (IntentionSplitterRow is null || IntentionChartRow is null) return;

            // With no settings (null DataContext or a non-matching one) the row collapses.
            bool IsOn = _subscribedSettings?.ShowChartRow ?? false;

            // Capture the user's last-chosen height while still enabled.
            // Must run BEFORE the IsOn==lastState coalescing gate so the
            // splitter-drag updates (which fire while the pane is on)
            // get persisted; otherwise the value is frozen to whatever
            // the most recent disable→enable cycle captured.
            if (_lastChartRowOn == true)
            {
                GridLength rowHeight = IntentionChartRow.Height;
                if (rowHeight.IsAbsolute && rowHeight.Value > 1.0)
                {
                    _savedIntentionChartHeight = rowHeight.Value;
                    if (_subscribedSettings is not null)
                    {
                        _subscribedSettings.IntentionChartHeight = rowHeight.Value;
                    }
                }
            }

            // Coalescing gate: repeated notifications with an unchanged state end here, after the
            // height capture above has already run.
            if (_lastChartRowOn == IsOn) return;
            IntentionSplitterRow.Height = IsOn ? SplitterRowOn : SplitterRowOff;
            // When turned on, restores the last captured pixel height if there is one, otherwise
            // the 110 px default. When turned off, the Height goes to 0 and the MinHeight below
            // drops to 0 as well; a non-zero MinHeight would keep the row from collapsing.
            IntentionChartRow.Height = IsOn
                ? _savedIntentionChartHeight is double v
                    ? new GridLength(v, GridUnitType.Pixel)
                    : IntentionRowOn
                : IntentionRowOff;
            // MinHeight is set after Height but in the same pass, so the row never stays clamped
            // open by the 60 px minimum while off.
            IntentionChartRow.MinHeight = IsOn ? IntentionRowMinOn : IntentionRowMinOff;
            _lastChartRowOn = IsOn;
        }

        private void ApplyVolumeRowVisibility()
        {
            if (VolumeSplitterRow is null || VolumeChartRow is null) return;

            bool IsOn = _subscribedSettings?.ShowVolumeChart ?? false;

            // Capture the user's last-chosen height while still enabled.
            // Must run BEFORE the IsOn==lastState coalescing gate so the
            // splitter-drag updates (which fire while the pane is on)
            // get persisted; otherwise the value is frozen to whatever
            // the most recent disable→enable cycle captured.
            if (_lastVolumeRowOn == true)
            {
                GridLength rowHeight = VolumeChartRow.Height;
                if (rowHeight.IsAbsolute && rowHeight.Value > 1.0)
                {
                    _savedVolumeChartHeight = rowHeight.Value;
                    if (_subscribedSettings is not null)
                    {
                        _subscribedSettings.VolumeChartHeight = rowHeight.Value;
                    }
                }
            }

            if (_lastVolumeRowOn == IsOn) return;
            VolumeSplitterRow.Height = IsOn ? SplitterRowOn : SplitterRowOff;
            // Same restore rule as the chart row: saved height if any, otherwise the 90 px
            // default, and 0 when off.
            VolumeChartRow.Height = IsOn
                ? _savedVolumeChartHeight is double v
                    ? new GridLength(v, GridUnitType.Pixel)
                    : VolumeRowOn
                : VolumeRowOff;
            VolumeChartRow.MinHeight = IsOn ? VolumeRowMinOn : VolumeRowMinOff;
            _lastVolumeRowOn = IsOn;
        }

        private void ApplyCalcPanelVisibility()
        {
            if (CalcSplitterRow is null || CalcPanelRow is null) return;

            bool IsOn = _subscribedSettings?.ShowCalculationsPanel ?? false;

            // Capture the user's last-chosen height while still enabled.
            // Must run BEFORE the IsOn==lastState coalescing gate so the
            // splitter-drag updates (which fire while the pane is on)
            // get persisted; otherwise the value is frozen to whatever
            // the most recent disable→enable cycle captured.
            if (_lastCalcPanelOn == true)
            {
                GridLength rowHeight = CalcPanelRow.Height;
                if (rowHeight.IsAbsolute && rowHeight.Value > 1.0)
                {
                    _savedCalcPanelHeight = rowHeight.Value;
                    if (_subscribedSettings is not null)
                    {
                        _subscribedSettings.CalcPanelHeight = rowHeight.Value;
                    }
                }
            }

            if (_lastCalcPanelOn == IsOn) return;
            CalcSplitterRow.Height = IsOn ? SplitterRowOn : SplitterRowOff;
            // Saved height if any, otherwise the 560 px default; when on, the 160 px minimum below
            // keeps a splitter drag from shrinking the panel further.
            CalcPanelRow.Height = IsOn
                ? _savedCalcPanelHeight is double v
                    ? new GridLength(v, GridUnitType.Pixel)
                    : CalcPanelRowOn
                : CalcPanelRowOff;
            CalcPanelRow.MinHeight = IsOn ? CalcPanelRowMinOn : CalcPanelRowMinOff;

            // Hide BOTH the GridSplitter and the panel's Border when collapsed
            // so collapsing the row doesn't leave a grip strip or divider
            // behind.
            Visibility NewCalcVis = IsOn ? Visibility.Visible : Visibility.Collapsed;
            if (CalcSplitter is not null) CalcSplitter.Visibility = NewCalcVis;
            if (CalcPanelBorder is not null) CalcPanelBorder.Visibility = NewCalcVis;
            // Recorded last, so a state change that comes in while the row elements are missing is
            // applied on a later call.
            _lastCalcPanelOn = IsOn;
        }

        // -----------------------------------------------------------
        // Radio-style toggles: mouse and keyboard presses on the
        // already-checked toggle are swallowed, so clicking the active
        // mode doesn't flip it off.
        // -----------------------------------------------------------

        private void OnRadioTogglePreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Runs on Preview, before the ToggleButton handles the click, so marking the event
            // handled stops the checked button from unchecking itself.
            if (sender is ToggleButton tb && tb.IsChecked == true)
            {
                e.Handled = true;
            }
        }

        private void OnRadioTogglePreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter and Space are the keys that toggle a ToggleButton, so both are blocked on the
            // checked one.
            if (e.Key == Key.Enter || e.Key == Key.Space)
            {
                if (sender is ToggleButton tb && tb.IsChecked == true)
                {
                    e.Handled = true;
                }
            }
        }

        /// Clicking the trade-print group while trade prints are off turns
        /// them on, unless the click landed on an enabled toggle inside it.
        private void OnTradePrintGroupPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Does nothing without settings or when prints are already shown, so clicks inside the
            // group behave normally while the feature is on.
            if (_subscribedSettings is null || _subscribedSettings.ShowTradePrintsOnChart)
            {
                return;
            }

            if (e.OriginalSource is DependencyObject source)
            {
                ToggleButton toggle = FindAncestor<ToggleButton>(source);
                // A click on an enabled inner toggle is left to that toggle. Disabled toggles do
                // not count, so clicking one still turns prints on.
                if (toggle is not null && toggle.IsEnabled)
                {
                    return;
                }
            }

            _subscribedSettings.ShowTradePrintsOnChart = true;
        }

        private static T FindAncestor<T>(DependencyObject obj) where T : DependencyObject
        {
            // Walks the visual tree only. GetParent is the visual parent, so content elements that
            // are not visuals (for example a Run) are not walked.
            for (; obj is not null; obj = VisualTreeHelper.GetParent(obj))
            {
                if (obj is T match)
                {
                    return match;
                }
            }

            return null;
        }

        private void OnFeedItemRowMouseEnter(object sender, MouseEventArgs e)
        {
            if (!(sender is FrameworkElement fe) || !(fe.DataContext is FeedItem fi))
            {
                return;
            }

            // Rows can miss a MouseLeave (for instance when containers are recycled), so the
            // previous item is cleared here to keep at most one row highlighted.
            if (_listHoveredItem is not null && !ReferenceEquals(_listHoveredItem, fi))
            {
                _listHoveredItem.IsHighlighted = false;
            }

            _listHoveredItem = fi;
            fi.IsHighlighted = true;
        }

        private void OnFeedItemRowMouseLeave(object sender, MouseEventArgs e)
        {
            if (!(sender is FrameworkElement fe) || !(fe.DataContext is FeedItem fi))
            {
                return;
            }

            fi.IsHighlighted = false;

            // Forgets the item only if it is still the tracked one; an earlier enter on another
            // row may already have replaced it.
            if (ReferenceEquals(_listHoveredItem, fi))
            {
                _listHoveredItem = null;
            }
        }

        /// <summary>
        /// Clears the hovered item's <see cref="FeedItem.IsHighlighted"/> when the
        /// mouse leaves the list.
        /// </summary>
        private void OnFeedListMouseLeave(object sender, MouseEventArgs e)
        {
            if (_listHoveredItem is null)
            {
                return;
            }

            _listHoveredItem.IsHighlighted = false;
            _listHoveredItem = null;
        }

        /// <summary>
        /// Clears sticky <see cref="FeedItem.IsHighlighted"/> if the list was rebuilt and
        /// the prior <see cref="_listHoveredItem"/> is no longer present.
        /// </summary>
        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_listHoveredItem is null)
            {
                return;
            }

            // If the sender is not an IList, its contents cannot be checked, so the highlight is
            // cleared to be sure.
            if (sender is IList list && list.Contains(_listHoveredItem))
            {
                return;
            }

            _listHoveredItem.IsHighlighted = false;
            _listHoveredItem = null;
        }

        private void OnFeedListSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateVisibleCapacity();
        }

        private void OnFeedListLoaded(object sender, RoutedEventArgs e)
        {
            UpdateVisibleCapacity();
        }

        private void UpdateVisibleCapacity()
        {
            if (!(DataContext is MicrostructureFeedViewModel viewModel))
            {
                return;
            }

            double ActualHeight = FeedListBox.ActualHeight;
            // ActualHeight is 0 before the first layout pass.
            if (ActualHeight <= 0)
            {
                // Not laid out yet; the next Loaded/SizeChanged
                // event will re-trigger this method.
                return;
            }

            // Uses the real height of the first generated row when there is one, otherwise
            // FallbackRowHeight. An empty list, or one whose first container is not generated yet,
            // is sized with the fallback.
            double FirstRowHeight = MeasureFirstRowHeight() ?? FallbackRowHeight;
            // Guards the division below against a zero height, which would give infinity and an
            // invalid capacity.
            if (FirstRowHeight <= 0)
            {
                FirstRowHeight = FallbackRowHeight;
            }

            // Capacity is how many whole rows fit, never below 1. Example: a 300 px list with 46
            // px rows gives floor(6.52) = 6; a 30 px list still gives 1.
            int NewCapacity = Math.Max(1, (int)Math.Floor(ActualHeight / FirstRowHeight));
            viewModel.VisibleItemsCapacity = NewCapacity;
        }

        private double? MeasureFirstRowHeight()
        {
            if (FeedListBox.Items.Count == 0)
            {
                return null;
            }

            // With virtualization the container for index 0 may not exist (scrolled away or not
            // yet generated), so a null here falls back rather than failing.
            if (!(FeedListBox.ItemContainerGenerator.ContainerFromIndex(0) is FrameworkElement FirstContainer))
            {
                return null;
            }

            double FirstRowHeight = FirstContainer.ActualHeight;
            // A container that exists but has not been measured reports 0, which is treated the
            // same as having no container.
            return FirstRowHeight > 0 ? FirstRowHeight : (double?)null;
        }
    }
}
