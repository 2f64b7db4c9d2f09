/*
 * Hosts a horizontally scrolling strip of ribbon tab groups with one selected tab, and exposes
 * scroll state and commands to its template. Tabs and SelectedTab arrive through dependency
 * properties. Whenever the tab set changes, the control recomputes whether a tab strip is shown,
 * moves the selection to the first tab if the current one is gone, and scrolls back to the start.
 * OnApplyTemplate looks up the template parts and wires size and scroll events to
 * UpdateScrollButtons. That method keeps NeedsScroll, CanScrollBack and CanScrollForward current,
 * and those flags drive whether the scroll commands can execute.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using caltaVan.ViewModels.Ribbon;

namespace caltaVan.UI.WidgetPicker
{
    /// <summary>
    /// Only the scroll viewer and groups host parts are fetched in OnApplyTemplate; a template
    /// lacking the scroll viewer leaves every scroll flag false.
    /// </summary>
    [TemplatePart(Name = PartScrollViewer, Type = typeof(ScrollViewer))]
    [TemplatePart(Name = PartScrollBack, Type = typeof(ButtonBase))]
    [TemplatePart(Name = PartScrollForward, Type = typeof(ButtonBase))]
    [TemplatePart(Name = PartGroupsHost, Type = typeof(FrameworkElement))]
    public class WidgetPickerControl : Control
    {
        public const string PartScrollViewer = "PART_ScrollViewer";
        public const string PartScrollBack = "PART_ScrollBack";
        public const string PartScrollForward = "PART_ScrollForward";
        public const string PartGroupsHost = "PART_GroupsHost";

        private ScrollViewer _scrollViewer;
        private FrameworkElement _groupsHost;
        /// <summary>
        /// Holds the collection whose CollectionChanged is subscribed, so it can be unhooked when
        /// Tabs is replaced; it stays null when Tabs raises no change notifications.
        /// </summary>
        private INotifyCollectionChanged _tabsCollection;
        /// <summary>
        /// Guards against subscribing twice when OnApplyTemplate runs more than once.
        /// </summary>
        private bool _scrollHandlersAttached;

        static WidgetPickerControl()
        {
            // Makes WPF look up the default style keyed by this type, which is where the control's
            // template comes from.
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(WidgetPickerControl),
                new FrameworkPropertyMetadata(typeof(WidgetPickerControl)));
        }

        public WidgetPickerControl()
        {
            // CanExecute reads the read-only scroll flags; OnCanScrollChanged calls
            // NotifyCanExecuteChanged so bound buttons re-query whenever those flags flip.
            ScrollBackCommand = new RelayCommand(ScrollBack, () => CanScrollBack);
            ScrollForwardCommand = new RelayCommand(ScrollForward, () => CanScrollForward);
            // SelectTab ignores a null parameter, so the current selection stays.
            SelectTabCommand = new RelayCommand<RibbonTabViewModel>(SelectTab);
        }

        /// <summary>
        /// Typed as IEnumerable so any sequence works, but only RibbonTabViewModel items can become
        /// the selected tab, and only INotifyCollectionChanged sources are tracked for live
        /// changes.
        /// </summary>
        public static readonly DependencyProperty TabsProperty =
            DependencyProperty.Register(
                nameof(Tabs),
                typeof(IEnumerable),
                typeof(WidgetPickerControl),
                new PropertyMetadata(null, OnTabsChanged));

        public IEnumerable Tabs
        {
            get => (IEnumerable)GetValue(TabsProperty);
            set => SetValue(TabsProperty, value);
        }

        /// <summary>
        /// Two-way by default, so a selection made through SelectTabCommand or EnsureSelectedTab
        /// flows back to the bound source.
        /// </summary>
        public static readonly DependencyProperty SelectedTabProperty =
            DependencyProperty.Register(
                nameof(SelectedTab),
                typeof(RibbonTabViewModel),
                typeof(WidgetPickerControl),
                new FrameworkPropertyMetadata(
                    null,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnSelectedTabChanged));

        public RibbonTabViewModel SelectedTab
        {
            get => (RibbonTabViewModel)GetValue(SelectedTabProperty);
            set => SetValue(SelectedTabProperty, value);
        }

        public static readonly DependencyProperty IsSimplifiedProperty =
            DependencyProperty.Register(
                nameof(IsSimplified),
                typeof(bool),
                typeof(WidgetPickerControl),
                new PropertyMetadata(true));

        public bool IsSimplified
        {
            get => (bool)GetValue(IsSimplifiedProperty);
            set => SetValue(IsSimplifiedProperty, value);
        }

        public static readonly DependencyProperty ShowGroupCaptionsProperty =
            DependencyProperty.Register(
                nameof(ShowGroupCaptions),
                typeof(bool),
                typeof(WidgetPickerControl),
                new PropertyMetadata(true));

        public bool ShowGroupCaptions
        {
            get => (bool)GetValue(ShowGroupCaptionsProperty);
            set => SetValue(ShowGroupCaptionsProperty, value);
        }

        /// <summary>
        /// True only when there are at least two tabs; UpdateShowTabStrip recomputes it, and it
        /// cannot be set from outside.
        /// </summary>
        private static readonly DependencyPropertyKey ShowTabStripPropertyKey =
            DependencyProperty.RegisterReadOnly(
                nameof(ShowTabStrip),
                typeof(bool),
                typeof(WidgetPickerControl),
                new PropertyMetadata(false));

        public static readonly DependencyProperty ShowTabStripProperty = ShowTabStripPropertyKey.DependencyProperty;

        public bool ShowTabStrip => (bool)GetValue(ShowTabStripProperty);

        private static readonly DependencyPropertyKey NeedsScrollPropertyKey =
            DependencyProperty.RegisterReadOnly(
                nameof(NeedsScroll),
                typeof(bool),
                typeof(WidgetPickerControl),
                new PropertyMetadata(false));

        public static readonly DependencyProperty NeedsScrollProperty = NeedsScrollPropertyKey.DependencyProperty;

        public bool NeedsScroll => (bool)GetValue(NeedsScrollProperty);

        private static readonly DependencyPropertyKey CanScrollBackPropertyKey =
            DependencyProperty.RegisterReadOnly(
                nameof(CanScrollBack),
                typeof(bool),
                typeof(WidgetPickerControl),
                new PropertyMetadata(false, OnCanScrollChanged));

        public static readonly DependencyProperty CanScrollBackProperty = CanScrollBackPropertyKey.DependencyProperty;

        public bool CanScrollBack => (bool)GetValue(CanScrollBackProperty);

        private static readonly DependencyPropertyKey CanScrollForwardPropertyKey =
            DependencyProperty.RegisterReadOnly(
                nameof(CanScrollForward),
                typeof(bool),
                typeof(WidgetPickerControl),
                new PropertyMetadata(false, OnCanScrollChanged));

        public static readonly DependencyProperty CanScrollForwardProperty = CanScrollForwardPropertyKey.DependencyProperty;

        public bool CanScrollForward => (bool)GetValue(CanScrollForwardProperty);

        public IRelayCommand ScrollBackCommand { get; }
        public IRelayCommand ScrollForwardCommand { get; }
        public IRelayCommand SelectTabCommand { get; }

        /// <summary>
        /// Handlers are detached before the new parts are fetched, because DetachScrollHandlers
        /// unsubscribes from whatever the part fields currently hold and then clears them; fetching
        /// first would leave the old scroll viewer still calling into this control.
        /// </summary>
        public override void OnApplyTemplate()
        {
            DetachScrollHandlers();
            base.OnApplyTemplate();

            _scrollViewer = GetTemplateChild(PartScrollViewer) as ScrollViewer;
            _groupsHost = GetTemplateChild(PartGroupsHost) as FrameworkElement;
            AttachScrollHandlers();
            UpdateScrollButtons();
            EnsureSelectedTab();
        }

        /// <summary>
        /// A resize can change the viewport width without raising a scroll event, so the flags are
        /// rechecked here.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            UpdateScrollButtons();
        }

        /// <summary>
        /// Turns wheel input into horizontal scrolling only while the content overflows; otherwise
        /// the base handler runs and the event continues as usual.
        /// </summary>
        protected override void OnPreviewMouseWheel(MouseWheelEventArgs e)
        {
            if (e.Handled)
                return;

            if (!NeedsScroll || _scrollViewer == null || e.Delta == 0)
            {
                base.OnPreviewMouseWheel(e);
                return;
            }

            // 120 is one standard wheel notch. With a 300-wide viewport and Delta 120, the amount
            // is max(48, 60) = 60, so offset 100 becomes 40. Delta -240 gives -120, so the offset
            // grows, clamped to max.
            double wheelSteps = e.Delta / 120.0;
            double scrollAmount = Math.Max(48, _scrollViewer.ViewportWidth * 0.2) * wheelSteps;
            double max = Math.Max(0, _scrollViewer.ExtentWidth - _scrollViewer.ViewportWidth);
            double next = Math.Clamp(_scrollViewer.HorizontalOffset - scrollAmount, 0, max);
            // Skips no-op scrolls at either end, yet the event is still marked handled, so an
            // enclosing scroller does not move.
            if (Math.Abs(next - _scrollViewer.HorizontalOffset) > 0.01)
                _scrollViewer.ScrollToHorizontalOffset(next);

            e.Handled = true;
        }

        /// <summary>
        /// Old subscription first, then new, then strip, selection and scroll; EnsureSelectedTab
        /// must run against the new Tabs value to pick its first tab.
        /// </summary>
        private static void OnTabsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (WidgetPickerControl)d;
            control.DetachTabsCollection(e.OldValue as IEnumerable);
            control.AttachTabsCollection(e.NewValue as IEnumerable);
            control.UpdateShowTabStrip();
            control.EnsureSelectedTab();
            control.ResetScroll();
        }

        private static void OnSelectedTabChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (WidgetPickerControl)d;
            control.ResetScroll();
            // Queued at Loaded priority so the new tab's groups have been laid out and the scroll
            // viewer reports their extent before the flags are computed.
            control.Dispatcher.BeginInvoke(new Action(control.UpdateScrollButtons), System.Windows.Threading.DispatcherPriority.Loaded);
        }

        private static void OnCanScrollChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (WidgetPickerControl)d;
            control.ScrollBackCommand.NotifyCanExecuteChanged();
            control.ScrollForwardCommand.NotifyCanExecuteChanged();
        }

        /// <summary>
        /// A plain list is still displayed, but later changes to it are not seen.
        /// </summary>
        private void AttachTabsCollection(IEnumerable tabs)
        {
            if (tabs is INotifyCollectionChanged observable)
            {
                _tabsCollection = observable;
                observable.CollectionChanged += OnTabsCollectionChanged;
            }
        }

        /// <summary>
        /// Prefers the stored reference so the handler leaves the exact collection it joined, and
        /// falls back to the old value only when nothing was stored.
        /// </summary>
        private void DetachTabsCollection(IEnumerable tabs)
        {
            if (_tabsCollection != null)
            {
                _tabsCollection.CollectionChanged -= OnTabsCollectionChanged;
                _tabsCollection = null;
            }
            else if (tabs is INotifyCollectionChanged observable)
            {
                observable.CollectionChanged -= OnTabsCollectionChanged;
            }
        }

        private void OnTabsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateShowTabStrip();
            EnsureSelectedTab();
            ResetScroll();
        }

        private void UpdateShowTabStrip()
        {
            // Zero or one tab gives false; two or more give true.
            SetValue(ShowTabStripPropertyKey, CountTabs() > 1);
        }

        /// <summary>
        /// Walks the whole sequence, since IEnumerable has no count.
        /// </summary>
        private int CountTabs()
        {
            if (Tabs == null)
                return 0;

            int count = 0;
            foreach (var _ in Tabs)
                count++;
            return count;
        }

        /// <summary>
        /// Keeps the selection if Tabs still holds that same instance. Otherwise it picks the first
        /// RibbonTabViewModel, skipping items of other types, or null when there is none. Assigning
        /// SelectedTab here raises OnSelectedTabChanged, which resets the scroll.
        /// </summary>
        private void EnsureSelectedTab()
        {
            if (SelectedTab != null && ContainsTab(SelectedTab))
                return;

            RibbonTabViewModel first = null;
            if (Tabs != null)
            {
                foreach (object tab in Tabs)
                {
                    if (tab is RibbonTabViewModel typedTab)
                    {
                        first = typedTab;
                        break;
                    }
                }
            }

            SelectedTab = first;
        }

        /// <summary>
        /// Uses reference identity, not Equals, so an equal but different instance counts as
        /// missing and the selection moves to the first tab.
        /// </summary>
        private bool ContainsTab(RibbonTabViewModel tab)
        {
            if (Tabs == null)
                return false;

            foreach (object candidate in Tabs)
            {
                if (ReferenceEquals(candidate, tab))
                    return true;
            }

            return false;
        }

        private void SelectTab(RibbonTabViewModel tab)
        {
            if (tab != null)
                SelectedTab = tab;
        }

        private void AttachScrollHandlers()
        {
            if (_scrollHandlersAttached)
                return;

            if (_scrollViewer != null)
            {
                _scrollViewer.ScrollChanged += OnScrollChanged;
                _scrollViewer.SizeChanged += OnScrollViewerSizeChanged;
            }

            if (_groupsHost != null)
            {
                _groupsHost.SizeChanged += OnGroupsHostSizeChanged;
                // ActualWidth changes are observed through the property descriptor as well as
                // through SizeChanged; this must stay paired with the RemoveValueChanged in
                // DetachScrollHandlers, or the handler remains registered on the old host.
                DependencyPropertyDescriptor.FromProperty(FrameworkElement.ActualWidthProperty, typeof(FrameworkElement))
                    ?.AddValueChanged(_groupsHost, OnGroupsHostActualWidthChanged);
            }

            _scrollHandlersAttached = true;
        }

        private void DetachScrollHandlers()
        {
            if (!_scrollHandlersAttached)
                return;

            if (_scrollViewer != null)
            {
                _scrollViewer.ScrollChanged -= OnScrollChanged;
                _scrollViewer.SizeChanged -= OnScrollViewerSizeChanged;
            }

            if (_groupsHost != null)
            {
                _groupsHost.SizeChanged -= OnGroupsHostSizeChanged;
                DependencyPropertyDescriptor.FromProperty(FrameworkElement.ActualWidthProperty, typeof(FrameworkElement))
                    ?.RemoveValueChanged(_groupsHost, OnGroupsHostActualWidthChanged);
            }

            // With the fields cleared, an UpdateScrollButtons call before the next template sees
            // no scroll viewer and reports no scrolling.
            _scrollViewer = null;
            _groupsHost = null;
            _scrollHandlersAttached = false;
        }

        private void OnScrollChanged(object sender, ScrollChangedEventArgs e) => UpdateScrollButtons();
        private void OnScrollViewerSizeChanged(object sender, SizeChangedEventArgs e) => UpdateScrollButtons();
        private void OnGroupsHostSizeChanged(object sender, SizeChangedEventArgs e) => UpdateScrollButtons();
        private void OnGroupsHostActualWidthChanged(object sender, EventArgs e) => UpdateScrollButtons();

        /// <summary>
        /// A half-pixel tolerance absorbs layout rounding. With extent 1000, viewport 400 and
        /// offset 0, scrolling is needed, back is false and forward is true, since 400 &lt; 999.5.
        /// At offset 600, 1000 is not below 999.5, so forward turns false.
        /// </summary>
        private void UpdateScrollButtons()
        {
            if (_scrollViewer == null)
            {
                SetValue(NeedsScrollPropertyKey, false);
                SetValue(CanScrollBackPropertyKey, false);
                SetValue(CanScrollForwardPropertyKey, false);
                return;
            }

            double offset = _scrollViewer.HorizontalOffset;
            double extent = _scrollViewer.ExtentWidth;
            double viewport = _scrollViewer.ViewportWidth;
            bool needsScroll = extent > viewport + 0.5;

            SetValue(NeedsScrollPropertyKey, needsScroll);
            SetValue(CanScrollBackPropertyKey, needsScroll && offset > 0.5);
            SetValue(CanScrollForwardPropertyKey, needsScroll && offset + viewport < extent - 0.5);
        }

        private void ScrollBack()
        {
            if (_scrollViewer == null)
                return;

            // Pages by three quarters of the viewport, at least 80 units: a 400-wide viewport
            // moves 300 and a 60-wide one moves 80. The offset never drops below 0.
            double amount = Math.Max(80, _scrollViewer.ViewportWidth * 0.75);
            _scrollViewer.ScrollToHorizontalOffset(Math.Max(0, _scrollViewer.HorizontalOffset - amount));
        }

        private void ScrollForward()
        {
            if (_scrollViewer == null)
                return;

            double amount = Math.Max(80, _scrollViewer.ViewportWidth * 0.75);
            // max is the farthest offset that still fills the viewport; with extent 1000, viewport
            // 400 and offset 500, the offset goes to min(600, 800) = 600.
            double max = Math.Max(0, _scrollViewer.ExtentWidth - _scrollViewer.ViewportWidth);
            _scrollViewer.ScrollToHorizontalOffset(Math.Min(max, _scrollViewer.HorizontalOffset + amount));
        }

        /// <summary>
        /// Jumps to the start at once, then queues a flag refresh at Loaded priority, because the
        /// scroll viewer applies the new offset and extent only after layout.
        /// </summary>
        private void ResetScroll()
        {
            _scrollViewer?.ScrollToHorizontalOffset(0);
            Dispatcher.BeginInvoke(new Action(UpdateScrollButtons), System.Windows.Threading.DispatcherPriority.Loaded);
        }
    }
}
