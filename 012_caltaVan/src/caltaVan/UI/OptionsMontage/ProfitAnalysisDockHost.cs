/*
 * Shows one profit analysis pane per order next to the options chain panel that asked for it; a
 * second request for the same order closes that pane instead. ShowOrActivate moves to the window's
 * dispatcher, builds the view, view model and document, and registers them in _open before placing
 * anything. It first tries to dock the pane into the chain's layout group, then pins both panels
 * and widens the chain's float group. If that fails, it hands the document to the shell instead.
 * When the document is disposed, OnDocumentClosed drops the entry and OpenDocument.Release undoes
 * the pins, the widening, the caption subscription and the view model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Windows.Threading;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.Base;
using Microsoft.Extensions.DependencyInjection;
using caltaVan.Binding;
using caltaVan.Core;
using caltaVan.Core.Component;
using caltaVan.SettingsUtilityTools;
using caltaVan.UI.MainWindow;
using caltaVan.UI.MainWindow.Behaviors;
using RalvoLio.DataClient;

namespace caltaVan.UI.OptionsMontage {
    /// <summary>Hosts one <see cref="ProfitAnalysisView"/> per order beside the options chain that opened it.</summary>
    public sealed class ProfitAnalysisDockHost {
        /// <summary>The width of the analysis pane.</summary>
        private const int PaneWidth = 600;

        /// <summary>The height used when the chain's own height is not known.</summary>
        private const int PaneHeight = 700;

        /// <summary>The smallest width the chain, and the window it is narrowed back to, is left at.</summary>
        private const int ChainMinWidth = 800;

        /// <summary>
        /// ShowOrActivate and Close both reach _open through this dispatcher, so the dictionary is
        /// read and written on its thread.
        /// </summary>
        private readonly Dispatcher _dispatcher;

        /// <summary>The one document per order, with the teardown that belongs to it.</summary>
        private readonly Dictionary<OrderParametersViewModel, OpenDocument> _open = new Dictionary<OrderParametersViewModel, OpenDocument>();

        /// <param name="dispatcher">The window's dispatcher, for marshaling requests from any thread.</param>
        public ProfitAnalysisDockHost(Dispatcher dispatcher) {
            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
        }
        
        /// <summary>Shows the analysis beside the chain hosting <paramref name="anchor"/>, or closes it if it is shown for <paramref name="order"/>.</summary>
        public bool ShowOrActivate(FrameworkElement anchor, OrderParametersViewModel order) {
            // Arguments are checked before marshaling, so a null argument throws on the caller's
            // own thread.
            ArgumentNullException.ThrowIfNull(anchor);
            ArgumentNullException.ThrowIfNull(order);

            if (!_dispatcher.CheckAccess()) {
                // Invoke is synchronous, so a caller on another thread still gets the real result;
                // the call re-enters this method on the dispatcher thread.
                return _dispatcher.Invoke(() => ShowOrActivate(anchor, order));
            }

            // Both placement paths need the shell, so without it nothing is created and the result
            // is false.
            if (Application.Current?.MainWindow is not IWpfShellHost shell) {
                return false;
            }

            // This is a toggle: an order that already has a pane gets it closed, and the result is
            // still true.
            if (_open.TryGetValue(order, out OpenDocument existing)) {
                existing.Hide();
                return true;
            }

            // The shell's manager, found by a breadth-first search from the main window, is
            // preferred; the nearest manager above the anchor is used only when none is found.
            DockLayoutManager manager = FindShellDockManager() ?? FindManager(anchor);
            LayoutPanel chainPanel = manager == null ? null : FindChainPanel(manager, anchor);
            // The chain's laid-out height is used when it is known, otherwise 700. For example, a
            // chain 540.6 pixels tall gives a 540-pixel document.
            int documentHeight = chainPanel != null && chainPanel.ActualHeight > 1d ? (int)chainPanel.ActualHeight : PaneHeight;

            ProfitAnalysisView view = new ProfitAnalysisView { Focusable = true };
            if (Application.Current.TryFindResource("Font.BaselGrotesk.Book") is FontFamily baseline) {
                view.FontFamily = baseline;
            }
            // The view model is given a scheduler on the host dispatcher, so its work lands on the
            // UI thread.
            ProfitAnalysisViewModel viewModel = new ProfitAnalysisViewModel(order, new DispatcherScheduler(_dispatcher));
            view.DataContext = viewModel;

            IServiceScope scope = ServicesProvider.Services.CreateScope();
            ComponentId componentId = ComponentId.FromFormType(FormTypeEnum.ProfitAnalysis);
            // The variable is declared before the initializer so the OnDisposed lambda can capture
            // it. OnDocumentClosed then compares it by identity and ignores disposals of documents
            // that are no longer current for the order.
            NativeWpfView document = null;
            document = new NativeWpfView {
                ComponentInstanceId = new ComponentInstanceId(componentId, Guid.NewGuid()),
                ComponentId = componentId,
                Caption = OrderParametersViewModel.GetProfitAnalysisWindowTitle(order),
                Content = view,
                DefaultSize = new System.Drawing.Size(PaneWidth, documentHeight),
                ViewModel = viewModel,
                ZoomViewer = null,
                SettingsView = null,
                Scope = scope,
                OnDisposed = _ => OnDocumentClosed(order, document)
            };

            OpenDocument pane = new OpenDocument(manager, document, view, viewModel, order);
            // The entry exists before either placement path runs, so OnDocumentClosed and a later
            // toggle can find it however the document ends.
            _open[order] = pane;

            LayoutPanel panel = CreatePanel(document);
            // The docked path needs a manager, a chain panel and a successful placement; if any is
            // missing, control falls through to the shell.
            if (manager != null && chainPanel != null && PlaceIntoChain(manager, chainPanel, panel)) {
                pane.Bind(manager, panel);
                // Binding must come first, because LockBesideChain returns without locking while
                // the pane or the manager is unset.
                pane.LockBesideChain(chainPanel);
                FloatGroup chainGroup = DockFloatNavigator.FindFloatGroup(chainPanel);
                // The width is recorded only when something was actually widened, so Release
                // narrows only what this call changed.
                if (TryWiden(chainGroup, out bool along) && chainGroup != null) {
                    pane.RememberWidth(chainGroup, along);
                }
                manager.DockController.Activate(panel);
                return true;
            }

            // The view is detached from the unused panel, because a WPF element can have only one
            // logical parent and the shell must host the same content.
            panel.Content = null;
            try {
                shell.AddDocument(document);
            } catch {
                // A document the shell refused is disposed before the exception continues to the
                // caller.
                document.Dispose();
                throw;
            }

            // The panel the shell created is found by its Tag. If none is found, Bind stores null,
            // and Hide later disposes the document directly.
            LayoutPanel placed = manager != null
                ? DockFloatNavigator.EnumerateHostedPanels(manager).FirstOrDefault(item => ReferenceEquals(item.Tag, document))
                : null;
            pane.Bind(manager, placed);
            return true;
        }

        /// <summary>The panel <see cref="ShowOrActivate"/> places beside the chain.</summary>
        private static LayoutPanel CreatePanel(NativeWpfView document) {
            // The pane starts at a fixed 600-pixel width. It floats at 600 wide and takes the
            // document's height, or 700 when the document has none.
            LayoutPanel panel = new LayoutPanel {
                Caption = document.Caption,
                Content = document.Content,
                Tag = document,
                ShowControlBox = true,
                AllowClose = true,
                AllowFloat = true,
                AllowDock = true,
                AllowSizing = true,
                ItemWidth = new GridLength(PaneWidth),
                FloatSize = new Size(PaneWidth, document.DefaultSize?.Height ?? PaneHeight)
            };
            // The analysis has no menu of its own, so it stays out of the main window's menu merging.
            MergingProperties.SetElementMergingBehavior(panel, ElementMergingBehavior.None);
            DesktopFloatingBehavior.ApplyChromeFont(panel);
            return panel;
        }

        /// <summary>
        /// Puts the document beside the chain: in a vertical group with several panes the chain gets a horizontal group
        /// of its own with the document to its right; otherwise the document is inserted right after the chain, a
        /// group holding only the chain being turned horizontal first.
        /// Returns <see langword="false"/> when the chain cannot be joined at all.
        /// </summary>
        private static bool PlaceIntoChain(DockLayoutManager manager, LayoutPanel chain, LayoutPanel analysis) {
            // A closed chain, or one that is not inside a LayoutGroup, cannot be joined; false
            // sends the caller to the shell path.
            if (chain.IsClosed || chain.Parent is not LayoutGroup parent) {
                return false;
            }

            // When desktop floating is enabled on the manager, the pane cannot be hidden.
            analysis.AllowHide = !DesktopFloating.GetIsEnabled(manager);
            // An auto-width chain becomes one star, so it takes whatever room the 600-pixel pane
            // leaves. It is also kept at least 800 wide.
            if (chain.ItemWidth.IsAuto) {
                chain.ItemWidth = new GridLength(1, GridUnitType.Star);
            }
            if (chain.MinWidth < ChainMinWidth) {
                chain.MinWidth = ChainMinWidth;
            }

            int index = parent.Items.IndexOf(chain);
            // A chain listed as its parent but missing from Items is treated as not joinable.
            if (index < 0) {
                return false;
            }

            // A plain sibling in a vertical group would land below the chain. Instead the chain is
            // wrapped: [A, chain, B] becomes [A, group(chain, pane), B].
            if (parent.Orientation == Orientation.Vertical && parent.Items.Count > 1) {
                return PlaceToTheRight(manager, parent, chain, analysis, index);
            }
            // A group holding only the chain is turned horizontal so the pane lands to its right:
            // [chain] becomes [chain, pane]. A horizontal group with several items just gets the
            // pane right after the chain.
            if (parent.Items.Count == 1) {
                parent.Orientation = Orientation.Horizontal;
            }
            return InsertSibling(parent, index + 1, analysis);
        }

        /// <summary>
        /// Gives the chain a horizontal group of its own — the chain on the left, the pane to its right — in the
        /// chain's place. The group keeps the size the chain had.
        /// </summary>
        private static bool PlaceToTheRight(DockLayoutManager manager, LayoutGroup parent, LayoutPanel chain, LayoutPanel analysis, int index) {
            // The new group takes over the chain's size, using one star for any auto dimension. It
            // is kept when its children close, so closing the pane does not remove the chain's
            // container.
            LayoutGroup group = new LayoutGroup {
                Orientation = Orientation.Horizontal,
                ShowCaption = false,
                GroupBorderStyle = GroupBorderStyle.NoBorder,
                DestroyOnClosingChildren = false,
                AllowSizing = true,
                ItemWidth = chain.ItemWidth.IsAuto ? new GridLength(1, GridUnitType.Star) : chain.ItemWidth,
                ItemHeight = chain.ItemHeight.IsAuto ? new GridLength(1, GridUnitType.Star) : chain.ItemHeight
            };
            DesktopFloatingBehavior.ApplyChromeFont(group);
            // A one-star height makes the pane fill the group's full height beside the chain.
            analysis.ItemHeight = new GridLength(1, GridUnitType.Star);
            bool detached = false;
            // The rehosting flag is raised around the move and cleared in the finally block on
            // every path.
            DesktopFloating.SetIsRehosting(manager, true);
            try {
                parent.Items.RemoveAt(index);
                // This flag tells the catch block whether the chain had already left its parent
                // and must be put back.
                detached = true;
                chain.ItemWidth = new GridLength(1, GridUnitType.Star);
                chain.ItemHeight = new GridLength(1, GridUnitType.Star);
                group.Items.Add(chain);
                group.Items.Add(analysis);
                // Removing the chain lowered Items.Count by one, so the index is clamped before
                // the group goes into the chain's old slot.
                parent.Items.Insert(Math.Min(index, parent.Items.Count), group);
            } catch (InvalidOperationException) {
                // On failure, a chain that was removed and left without a parent is reinserted
                // where it was. A second failure is swallowed, and the method still reports false.
                if (detached && chain.Parent is null) {
                    try {
                        parent.Items.Insert(Math.Min(index, parent.Items.Count), chain);
                    } catch (InvalidOperationException) {
                    }
                }
                return false;
            } finally {
                DesktopFloating.SetIsRehosting(manager, false);
            }
            // Success means both panels really ended up in the new group, not only that no
            // exception was thrown.
            return ReferenceEquals(chain.Parent, group) && ReferenceEquals(analysis.Parent, group);
        }

        /// <summary>Inserts the document into the chain's group at <paramref name="index"/>.</summary>
        private static bool InsertSibling(LayoutGroup parent, int index, LayoutPanel analysis) {
            try {
                parent.Items.Insert(index, analysis);
            } catch (InvalidOperationException) {
                return false;
            }
            // The pane counts as placed only if the insert gave it a parent.
            return analysis.Parent is not null;
        }

        /// <summary>Widens the chain's float group by what the new pane costs. Reports whether the group's window was the one widened.</summary>
        private static bool TryWiden(FloatGroup group, out bool onWindow) {
            // There are two paths. A laid-out floating window is widened directly; otherwise the
            // group's FloatSize is. The result is false when neither applies.
            onWindow = false;
            if (group == null) {
                return false;
            }
            Window main = Application.Current?.MainWindow;
            Window window = main == null ? null : DockFloatNavigator.GetFloatingWindow(group, main);
            if (window is { ActualWidth: > 1 }) {
                const int minWidth = 1400;
                if (window.MinWidth < minWidth) {
                    window.MinWidth = minWidth;
                }
                // The window's minimum is raised to 1400, and it grows by the pane's width. For
                // example, 900 wide becomes max(1400, 1500) = 1500.
                window.Width = Math.Max(window.MinWidth, window.ActualWidth + PaneWidth);
                onWindow = true;
                return true;
            }
            if (group.FloatSize.Width > 1) {
                // For example, a FloatSize of 700 becomes max(1400, 1300) = 1400.
                group.FloatSize = new Size(Math.Max(1400, group.FloatSize.Width + PaneWidth), group.FloatSize.Height);
                return true;
            }
            return false;
        }

        /// <summary>Undoes what <see cref="TryWiden"/> did, by the path it took.</summary>
        private static void Narrow(FloatGroup group, bool onWindow) {
            // This mirrors TryWiden. A window widened earlier that is no longer laid out falls
            // through to the FloatSize path.
            if (onWindow) {
                Window main = Application.Current?.MainWindow;
                Window window = main == null ? null : DockFloatNavigator.GetFloatingWindow(group, main);
                if (window is { ActualWidth: > 1 }) {
                    window.MinWidth = ChainMinWidth;
                    // The window drops back to an 800 minimum and loses the pane's width: 1500
                    // becomes max(800, 900) = 900.
                    window.Width = Math.Max(ChainMinWidth, window.ActualWidth - PaneWidth);
                    return;
                }
            }
            if (group.FloatSize.Width > 1) {
                // For example, a FloatSize widened from 700 to 1400 comes back as max(800, 800) =
                // 800, not 700.
                group.FloatSize = new Size(Math.Max(ChainMinWidth, group.FloatSize.Width - PaneWidth), group.FloatSize.Height);
            }
        }

        /// <summary>The shell's dock manager, searched by type in the main window's visual tree.</summary>
        private static DockLayoutManager FindShellDockManager() {
            DependencyObject root = Application.Current?.MainWindow;
            if (root == null) {
                return null;
            }
            Queue<DependencyObject> queue = new Queue<DependencyObject>();
            queue.Enqueue(root);
            // The search is breadth-first over the visual tree, so the manager nearest the
            // window's root wins over any nested deeper.
            while (queue.Count > 0) {
                DependencyObject node = queue.Dequeue();
                if (node is DockLayoutManager manager) {
                    return manager;
                }
                int childCount = VisualTreeHelper.GetChildrenCount(node);
                for (int i = 0; i < childCount; i++) {
                    queue.Enqueue(VisualTreeHelper.GetChild(node, i));
                }
            }
            return null;
        }

        /// <summary>Closes the analysis shown for <paramref name="order"/>, if any.</summary>
        public void Close(OrderParametersViewModel order) {
            ArgumentNullException.ThrowIfNull(order);
            // Close can be called from any thread. It returns at once, and the lookup and hide run
            // later on the dispatcher; an order with no pane is ignored.
            _dispatcher.BeginInvoke(new Action(() => {
                if (_open.TryGetValue(order, out OpenDocument pane)) {
                    pane.Hide();
                }
            }));
        }

        /// <summary>Releases a document once it has been disposed.</summary>
        private void OnDocumentClosed(OrderParametersViewModel order, NativeWpfView document) {
            // The identity check keeps a stale document's disposal from removing a newer pane
            // opened for the same order.
            if (_open.TryGetValue(order, out OpenDocument pane) && ReferenceEquals(pane.Document, document)) {
                _ = _open.Remove(order);
                pane.Release();
            }
        }

        /// <summary>The nearest visual or logical ancestor that is a <see cref="DockLayoutManager"/>.</summary>
        private static DockLayoutManager FindManager(DependencyObject start) {
            // At each step the walk uses the visual parent, falling back to the logical parent
            // when there is no visual one.
            for (DependencyObject node = start; node != null; node = VisualTreeHelper.GetParent(node) ?? LogicalTreeHelper.GetParent(node)) {
                if (node is DockLayoutManager manager) {
                    return manager;
                }
            }
            return null;
        }

        /// <summary>The open panel that shows the anchor's view model, else the panel that hosts the anchor.</summary>
        private static LayoutPanel FindChainPanel(DockLayoutManager manager, FrameworkElement anchor) {
            object viewModel = anchor.DataContext;
            // The first open panel whose DataContext, or whose NativeWpfView's ViewModel, is the
            // anchor's own DataContext wins. Containment is the fallback.
            return DockFloatNavigator.EnumerateHostedPanels(manager)
                .FirstOrDefault(panel => !panel.IsClosed &&
                                         (ReferenceEquals(panel.DataContext, viewModel) ||
                                          panel.Tag is NativeWpfView sibling && ReferenceEquals(sibling.ViewModel, viewModel)))
                ?? FindHostPanel(manager, anchor);
        }

        /// <summary>The hosted panel that draws <paramref name="anchor"/>: its own when it has one, else the first that contains it.</summary>
        private static LayoutPanel FindHostPanel(DockLayoutManager manager, DependencyObject anchor) {
            // The layout item that owns the anchor is tried first. It counts only if it is an open
            // panel that really contains the anchor.
            BaseLayoutItem owner = DockFloatNavigator.FindLayoutItem(anchor);
            if (owner is LayoutPanel panel && !panel.IsClosed && Contains(panel, anchor)) {
                return panel;
            }

            return DockFloatNavigator.EnumerateHostedPanels(manager).FirstOrDefault(item => !item.IsClosed && Contains(item, anchor));
        }

        /// <summary>
        /// Walks up from the anchor; it is true when the walk reaches the panel's content or the
        /// panel itself.
        /// </summary>
        private static bool Contains(LayoutPanel panel, DependencyObject anchor) {
            if (panel.Content is not DependencyObject drawn) {
                return false;
            }
            for (DependencyObject node = anchor; node != null; node = VisualTreeHelper.GetParent(node) ?? LogicalTreeHelper.GetParent(node)) {
                if (ReferenceEquals(node, drawn) || ReferenceEquals(node, panel)) {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// One open analysis: its document, its pane, the teardown that closing it runs exactly once, and the guard
        /// that keeps the pane and the chain beside it where they were placed.
        /// </summary>
        private sealed class OpenDocument {
            /// <summary>
            /// Not readonly, because Bind may replace the manager given at construction.
            /// </summary>
            private DockLayoutManager _manager;
            private readonly ProfitAnalysisView _view;
            private readonly ProfitAnalysisViewModel _viewModel;
            private readonly OrderParametersViewModel _order;
            private readonly IDisposable _titleSubscription;

            private LayoutPanel _panel;
            private LayoutPanel _chain;
            /// <summary>
            /// Records which group TryWiden changed and by which path, so RestoreWidth can undo
            /// exactly that.
            /// </summary>
            private FloatGroup _widenedGroup;
            private bool _widenedWindow;
            private bool _lockedBesideChain;
            /// <summary>
            /// Makes Release idempotent.
            /// </summary>
            private bool _released;

            /// <summary>Every property the guard holds false, with the subscription that holds it.</summary>
            private readonly List<(DependencyObject Object, DependencyPropertyDescriptor Descriptor, EventHandler Handler)> _pins = [];

            public OpenDocument(DockLayoutManager manager, NativeWpfView document, ProfitAnalysisView view, ProfitAnalysisViewModel viewModel, OrderParametersViewModel order) {
                _manager = manager;
                Document = document;
                _view = view;
                _viewModel = viewModel;
                _order = order;

                // The caption is refreshed when Strategy, OptionsMetaData or PairType changes, or
                // when the legs report a change.
                IObservable<Unit> metaChanges = order
                    .ObservePropertyChanged()
                    .Where(e => e.EventArgs.PropertyName is nameof(OrderParametersViewModel.Strategy)
                                or nameof(OrderParametersViewModel.OptionsMetaData)
                                or nameof(OrderParametersViewModel.PairType))
                    .Select(_ => Unit.Default);

                IObservable<Unit> leg1DataChanges = order.Legs.ChangeNotifications.Select(_ => Unit.Default);

                // The constructor runs inside ShowOrActivate on the host dispatcher, so the
                // current dispatcher here is the UI one.
                DispatcherScheduler scheduler = new DispatcherScheduler(Dispatcher.CurrentDispatcher);
                _titleSubscription = metaChanges.Merge(leg1DataChanges)
                    .ObserveOn(scheduler)
                    .Subscribe(_ => UpdateCaption());
            }

            /// <summary>The analysis document.</summary>
            public NativeWpfView Document { get; }

            public void Bind(DockLayoutManager manager, LayoutPanel panel) {
                // A null manager keeps the earlier one, while the panel is replaced even by null.
                if (manager != null) {
                    _manager = manager;
                }
                _panel = panel;
                UpdateCaption();
            }

            /// <summary>Keeps the pane and the chain beside it from being dragged, floated or docked elsewhere.</summary>
            public void LockBesideChain(LayoutPanel chain) {
                // Locking happens at most once, and only once both a pane and a manager are known.
                if (_lockedBesideChain || _panel == null || _manager == null) {
                    return;
                }
                _lockedBesideChain = true;
                _chain = chain;

                Pin(_panel);
                Pin(chain);
                // Both docking events are cancelled for either pinned panel, and dock hints are
                // hidden while one is dragged.
                _manager.DockItemDocking += OnDocking;
                _manager.DockItemEndDocking += OnDocking;
                _manager.ShowingDockHints += OnShowingDockHints;
            }

            public void RememberWidth(FloatGroup group, bool onWindow) {
                _widenedGroup = group;
                _widenedWindow = onWindow;
            }

            /// <summary>Closes the pane, or disposes the document when the pane is already gone.</summary>
            public void Hide() {
                // An open pane is closed through the dock controller. Without one, as when the
                // shell's panel was never found, the document is disposed directly.
                if (_panel is { IsClosed: false } && _manager != null) {
                    _manager.DockController.Close(_panel);
                    return;
                }
                Document.Dispose();
            }

            /// <summary>Runs exactly once: releases the chain, narrows the widened group back, and lets the view model go.</summary>
            public void Release() {
                if (_released) {
                    return;
                }
                _released = true;

                // Unlocking runs first so the chain can be moved again; DataContext is cleared
                // before the view model is disposed, so the view lets go of it first.
                UnlockBesideChain();
                RestoreWidth();
                _titleSubscription.Dispose();
                _view.DataContext = null;
                _viewModel.Dispose();
            }

            /// <summary>
            /// Holds six docking and floating properties false on the panel.
            /// </summary>
            private void Pin(LayoutPanel panel) {
                HoldFalse(panel, BaseLayoutItem.AllowDragProperty);
                HoldFalse(panel, BaseLayoutItem.AllowMoveProperty);
                HoldFalse(panel, BaseLayoutItem.AllowFloatProperty);
                HoldFalse(panel, BaseLayoutItem.AllowDockProperty);
                HoldFalse(panel, BaseLayoutItem.AllowDockToCurrentItemProperty);
                HoldFalse(panel, BaseLayoutItem.FloatOnDoubleClickProperty);
            }

            /// <summary>
            /// Each property is set false and then watched; any change away from false is reverted.
            /// The busy flag stops the revert's own change notification from re-entering the
            /// handler.
            /// </summary>
            private void HoldFalse(LayoutPanel panel, DependencyProperty property) {
                panel.SetValue(property, false);
                DependencyPropertyDescriptor descriptor = DependencyPropertyDescriptor.FromProperty(property, typeof(BaseLayoutItem));
                bool busy = false;
                EventHandler handler = (_, _) => {
                    if (busy || Equals(panel.GetValue(property), false)) {
                        return;
                    }
                    busy = true;
                    try {
                        panel.SetValue(property, false);
                    } finally {
                        busy = false;
                    }
                };
                descriptor.AddValueChanged(panel, handler);
                // Each subscription is kept so UnlockBesideChain can remove exactly what was
                // added.
                _pins.Add((panel, descriptor, handler));
            }

            private void UnlockBesideChain() {
                // Every watcher is removed before ReleaseChain writes the chain's properties;
                // otherwise those writes would be reverted to false at once.
                foreach ((DependencyObject obj, DependencyPropertyDescriptor d, EventHandler h) in _pins) {
                    d.RemoveValueChanged(obj, h);
                }
                _pins.Clear();
                ReleaseChain();

                // Events are detached only when LockBesideChain attached them.
                if (_lockedBesideChain && _manager != null) {
                    _manager.DockItemDocking -= OnDocking;
                    _manager.DockItemEndDocking -= OnDocking;
                    _manager.ShowingDockHints -= OnShowingDockHints;
                }
                _lockedBesideChain = false;
            }

            private void ReleaseChain() {
                if (_chain is not { } panel) {
                    return;
                }
                _chain = null;
                // Drag and dock return to whatever the chain's float group workspace lock allows;
                // move, float and float-on-double-click are always turned back on.
                bool locked = WorkspaceLock.GetIsLocked(DockFloatNavigator.FindFloatGroup(panel));
                panel.AllowDrag = !locked;
                panel.AllowMove = true;
                panel.AllowFloat = true;
                panel.AllowDock = !locked;
                panel.AllowDockToCurrentItem = !locked;
                panel.FloatOnDoubleClick = true;
            }

            /// <summary>
            /// Only the pane and the chain it was locked beside count as pinned; a null item never
            /// does.
            /// </summary>
            private bool IsPinned(BaseLayoutItem item) => item != null && (ReferenceEquals(item, _panel) || ReferenceEquals(item, _chain));

            private void OnDocking(object sender, DockItemDockingEventArgs e) {
                if (IsPinned(e.Item)) {
                    e.Cancel = true;
                }
            }

            private void OnShowingDockHints(object sender, ShowingDockHintsEventArgs e) {
                if (IsPinned(e.DraggingSource)) {
                    e.HideAll();
                }
            }

            private void RestoreWidth() {
                FloatGroup group = _widenedGroup;
                bool onWindow = _widenedWindow;
                // The record is cleared before narrowing, so a second call finds nothing to undo.
                _widenedGroup = null;
                _widenedWindow = false;
                if (group == null) {
                    return;
                }
                ProfitAnalysisDockHost.Narrow(group, onWindow);
            }

            private void UpdateCaption() {
                // Only an open pane is renamed; the document's own caption keeps the title it was
                // created with.
                if (_panel is { IsClosed: false }) {
                    _panel.Caption = OrderParametersViewModel.GetProfitAnalysisWindowTitle(_order);
                }
            }
        }
    }
}
