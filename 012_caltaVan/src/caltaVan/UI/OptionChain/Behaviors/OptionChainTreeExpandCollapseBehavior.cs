/*
 * Keeps a DevExpress TreeListView's expiration expand state in step with an
 * OptionChainMontageViewModel. The view model's expand, collapse-all and scroll-to-ATM requests
 * are deferred through the Dispatcher at Loaded priority before they touch the tree. Going the
 * other way, native node expand and collapse, single clicks on a node's expand button,
 * double-clicks on expiration rows and clicks on a tagged button are reported to the view model.
 * Expanding through these paths usually collapses the other expirations first. The cached _tree
 * and _vm are set on attach and rebound on DataContextChanged, and OnDispose detaches every
 * handler.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using caltaVan.Core.Behaviors;

namespace caltaVan.UI.OptionChain.Behaviors
{
    /// <summary>
    /// Drives TreeListView expand/collapse for the chain montage from view model requests.
    /// </summary>
    public sealed class OptionChainTreeExpandCollapseBehavior : AbstractDisposableBehavior<GridControl>
    {
        /// <summary>
        /// A Button must carry this Tag value to be recognised by IsExpirationExpandButton.
        /// </summary>
        private const string ExpirationExpandTag = "ExpirationExpand";

        /// <summary>
        /// The handlers are kept in fields so the same delegate instances given to AddHandler can
        /// be given to RemoveHandler in OnDispose.
        /// </summary>
        private readonly RoutedEventHandler _expandButtonClickHandler;
        private readonly MouseButtonEventHandler _previewMouseDownHandler;
        private TreeListView _tree;
        private OptionChainMontageViewModel _vm;

        public OptionChainTreeExpandCollapseBehavior()
        {
            _expandButtonClickHandler = OnExpirationExpandButtonClick;
            _previewMouseDownHandler = OnPreviewMouseLeftButtonDown;
        }

        protected override void OnAttach()
        {
            AssociatedObject.DataContextChanged += OnDataContextChanged;
            // Passing true makes these handlers run even after inner controls mark the event
            // handled, so clicks inside row templates still arrive.
            AssociatedObject.AddHandler(ButtonBase.ClickEvent, _expandButtonClickHandler, true);
            AssociatedObject.AddHandler(UIElement.PreviewMouseLeftButtonDownEvent, _previewMouseDownHandler, true);

            // Only a TreeListView view is hooked; otherwise _tree stays null and the
            // tree-dependent handlers return early.
            if (AssociatedObject.View is TreeListView tree)
            {
                _tree = tree;
                tree.NodeExpanded += OnNodeExpanded;
                tree.NodeCollapsed += OnNodeCollapsed;
                tree.NodeChanged += OnNodeChanged;
            }

            // The current DataContext is bound right away, because DataContextChanged fires only
            // on later changes.
            BindViewModel(AssociatedObject.DataContext as OptionChainMontageViewModel);
        }

        protected override void OnDispose()
        {
            UnbindViewModel();
            if (AssociatedObject != null)
            {
                AssociatedObject.DataContextChanged -= OnDataContextChanged;
                AssociatedObject.RemoveHandler(ButtonBase.ClickEvent, _expandButtonClickHandler);
                AssociatedObject.RemoveHandler(UIElement.PreviewMouseLeftButtonDownEvent, _previewMouseDownHandler);
            }
            if (_tree != null)
            {
                _tree.NodeExpanded -= OnNodeExpanded;
                _tree.NodeCollapsed -= OnNodeCollapsed;
                _tree.NodeChanged -= OnNodeChanged;
                _tree = null;
            }
            base.OnDispose();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            BindViewModel(e.NewValue as OptionChainMontageViewModel);
        }

        private void BindViewModel(OptionChainMontageViewModel vm)
        {
            // Unbinding first stops a replaced view model from driving this grid and prevents
            // double subscription.
            UnbindViewModel();
            if (vm == null)
            {
                return;
            }
            _vm = vm;
            vm.RequestExpandExpiration += OnRequestExpandExpiration;
            vm.RequestCollapseAllExpirations += OnRequestCollapseAllExpirations;
            vm.RequestScrollToAtm += OnRequestScrollToAtm;
        }

        private void UnbindViewModel()
        {
            if (_vm == null)
            {
                return;
            }
            _vm.RequestExpandExpiration -= OnRequestExpandExpiration;
            _vm.RequestCollapseAllExpirations -= OnRequestCollapseAllExpirations;
            _vm.RequestScrollToAtm -= OnRequestScrollToAtm;
            _vm = null;
        }

        private static void OnNodeChanged(object sender, TreeListNodeChangedEventArgs e)
        {
            if (e.Node == null)
            {
                return;
            }
            // Hides the built-in expand button on every node as it changes.
            if (e.Node.IsExpandButtonVisible != DevExpress.Utils.DefaultBoolean.False)
            {
                e.Node.IsExpandButtonVisible = DevExpress.Utils.DefaultBoolean.False;
            }
        }

        private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Nothing runs until a TreeListView was found on attach.
            if (!(e.OriginalSource is DependencyObject source) || _tree == null)
            {
                return;
            }

            // Double-clicks go to the row toggle and skip the single-click logic below; tree mode
            // is checked later, in ToggleExpiration.
            if (e.ClickCount == 2)
            {
                OnExpirationRowDoubleClick(e, source);
                return;
            }

            var vm = AssociatedObject.DataContext as OptionChainMontageViewModel;
            if (vm == null || !vm.IsTreeView)
            {
                return;
            }

            var treeHit = _tree.CalcHitInfo(source);
            // Only a press on a node's expand button continues.
            if (!treeHit.InNodeExpandButton)
            {
                return;
            }

            var node = _tree.GetNodeByRowHandle(treeHit.RowHandle);
            if (!(node?.Content is OptionChainExpirationNode expiration))
            {
                return;
            }

            // Allow native expand when strikes are present so DevExpress and VM stay in sync.
            if (!expiration.IsExpanded && !RowsContainsStrikes(vm, expiration))
            {
                // Reaching here means the expiration is collapsed with no strike rows yet. The
                // view model expands it, and setting e.Handled cancels the grid's own expand.
                // Otherwise the native expand proceeds and OnNodeExpanded reports it.
                vm.OnExpirationExpanded(expiration);
                ScrollExpirationIntoView(expiration);
                e.Handled = true;
            }
        }

        private void OnExpirationRowDoubleClick(MouseButtonEventArgs e, DependencyObject source)
        {
            // A double-click on any Button in the row is left alone, so the toggle only runs for
            // double-clicks elsewhere in the row.
            if (IsInsideExpirationExpandButton(source))
            {
                return;
            }

            OptionChainExpirationNode expiration = ResolveExpirationFromElement(source as FrameworkElement);
            if (expiration == null)
            {
                return;
            }

            // Handled is set only once an expiration was found, so double-clicks on strike rows
            // keep their default handling.
            e.Handled = true;
            ToggleExpiration(expiration);
        }

        private void OnExpirationExpandButtonClick(object sender, RoutedEventArgs e)
        {
            if (!(e.OriginalSource is DependencyObject source) || !IsExpirationExpandButton(source))
            {
                return;
            }

            // Handled is set before resolving, so a click on the tagged button stops here even
            // when no expiration is found.
            e.Handled = true;
            OptionChainExpirationNode expiration = ResolveExpirationFromElement(source as FrameworkElement);
            if (expiration == null)
            {
                return;
            }

            ToggleExpiration(expiration);
        }

        private static bool RowsContainsStrikes(OptionChainMontageViewModel vm, OptionChainExpirationNode expiration)
        {
            // Strikes that are not loaded count as absent regardless of Rows. Otherwise Rows is
            // scanned for a strike whose ParentRowId equals the expiration's RowId.
            if (!expiration.StrikesLoaded)
            {
                return false;
            }
            foreach (var row in vm.Rows)
            {
                if (row is OptionChainStrikeNode strike && strike.ParentRowId == expiration.RowId)
                {
                    return true;
                }
            }
            return false;
        }

        private void OnRequestCollapseAllExpirations(object sender, System.EventArgs e)
        {
            if (AssociatedObject == null)
            {
                return;
            }
            // Defer so nodes are not collapsed mid-update.
            Dispatcher.BeginInvoke(new System.Action(CollapseAllExpirationNodes), DispatcherPriority.Loaded);
        }

        private void OnRequestScrollToAtm(object sender, OptionChainExpirationNode expiration)
        {
            // Deferring to Loaded priority lets pending higher-priority layout work finish before
            // the ATM row is looked up.
            Dispatcher.BeginInvoke(new System.Action(() => ScrollAtmIntoView(expiration)), DispatcherPriority.Loaded);
        }

        private void OnRequestExpandExpiration(object sender, OptionChainExpirationNode expiration)
        {
            // The grid is captured now. The deferred lambda rechecks it and _tree, because
            // disposal can clear _tree before the lambda runs.
            GridControl grid = AssociatedObject;
            Dispatcher.BeginInvoke(new System.Action(() =>
            {
                if (grid == null || _tree == null)
                {
                    return;
                }
                // Other expirations are collapsed first. This node is then expanded only if the
                // grid shows it and it is collapsed, and finally it is scrolled to the top.
                CollapseOtherExpirations(expiration);
                int rowHandle = grid.FindRow(expiration);
                if (rowHandle == GridControl.InvalidRowHandle)
                {
                    return;
                }
                var node = _tree.GetNodeByRowHandle(rowHandle);
                if (node != null && !node.IsExpanded)
                {
                    _tree.ExpandNode(rowHandle);
                }
                ScrollExpirationIntoView(expiration);
            }), DispatcherPriority.Loaded);
        }

        private void ScrollAtmIntoView(OptionChainExpirationNode expiration)
        {
            if (_tree == null || AssociatedObject == null)
            {
                return;
            }
            OptionChainStrikeNode atmStrike = FindAtmStrike(expiration);
            if (atmStrike == null)
            {
                return;
            }
            int rowHandle = AssociatedObject.FindRow(atmStrike);
            if (rowHandle == GridControl.InvalidRowHandle)
            {
                return;
            }
            int visibleIndex = AssociatedObject.GetRowVisibleIndexByHandle(rowHandle);
            if (visibleIndex >= 0)
            {
                // Places the ATM strike about seven rows below the top, clamped at zero. Visible
                // index 20 gives top row 13, and index 3 gives 0.
                _tree.TopRowIndex = System.Math.Max(0, visibleIndex - 7);
            }
            _tree.ScrollIntoView(rowHandle);
        }

        private static OptionChainStrikeNode FindAtmStrike(OptionChainExpirationNode expiration)
        {
            foreach (OptionChainStrikeNode strike in expiration.Strikes)
            {
                if (strike.IsAtm)
                {
                    return strike;
                }
            }
            // With no strike flagged ATM, the middle strike is used: 9 strikes gives index 4 and
            // 10 gives index 5. An empty list gives null, and nothing scrolls.
            return expiration.Strikes.Count > 0 ? expiration.Strikes[expiration.Strikes.Count / 2] : null;
        }

        private void OnNodeExpanded(object sender, TreeListNodeEventArgs e)
        {
            var vm = AssociatedObject.DataContext as OptionChainMontageViewModel;
            if (vm == null || !(e.Node?.Content is OptionChainExpirationNode expiration))
            {
                return;
            }

            // In flat-strike mode, native expands are not mirrored to the view model.
            if (vm.IsFlatStrikeView)
            {
                return;
            }

            CollapseOtherExpirations(expiration);
            vm.OnExpirationExpanded(expiration);
            ScrollExpirationIntoView(expiration);
        }

        private void ScrollExpirationIntoView(OptionChainExpirationNode expiration)
        {
            GridControl grid = AssociatedObject;
            Dispatcher.BeginInvoke(new System.Action(() =>
            {
                if (_tree == null || grid == null)
                {
                    return;
                }
                int rowHandle = grid.FindRow(expiration);
                if (rowHandle == GridControl.InvalidRowHandle)
                {
                    return;
                }
                // A row with a non-negative visible index becomes the top row. Otherwise
                // ScrollIntoView is asked to bring it into view.
                int visibleIndex = grid.GetRowVisibleIndexByHandle(rowHandle);
                if (visibleIndex >= 0)
                {
                    _tree.TopRowIndex = visibleIndex;
                }
                else
                {
                    _tree.ScrollIntoView(rowHandle);
                }
            }), DispatcherPriority.Loaded);
        }

        private void OnNodeCollapsed(object sender, TreeListNodeEventArgs e)
        {
            // Unlike expand, collapses are reported in every view mode.
            var vm = AssociatedObject.DataContext as OptionChainMontageViewModel;
            if (vm == null)
            {
                return;
            }
            if (e.Node?.Content is OptionChainExpirationNode expiration)
            {
                vm.OnExpirationCollapsed(expiration);
            }
        }

        private void CollapseOtherExpirations(OptionChainExpirationNode keep)
        {
            var vm = AssociatedObject.DataContext as OptionChainMontageViewModel;
            if (vm == null)
            {
                return;
            }
            foreach (OptionChainExpirationNode expiration in vm.Expirations)
            {
                if (ReferenceEquals(expiration, keep))
                {
                    continue;
                }
                // When the grid shows the node expanded, only the grid node is collapsed, and the
                // direct view-model call is skipped. Expirations the grid doesn't show expanded
                // but the view model marks IsExpanded are collapsed in the view model directly.
                int rowHandle = AssociatedObject.FindRow(expiration);
                if (rowHandle != GridControl.InvalidRowHandle && _tree != null)
                {
                    var node = _tree.GetNodeByRowHandle(rowHandle);
                    if (node != null && node.IsExpanded)
                    {
                        _tree.CollapseNode(rowHandle);
                        continue;
                    }
                }
                if (expiration.IsExpanded)
                {
                    vm.OnExpirationCollapsed(expiration);
                }
            }
        }

        private void CollapseAllExpirationNodes()
        {
            var vm = AssociatedObject.DataContext as OptionChainMontageViewModel;
            if (vm == null || _tree == null)
            {
                return;
            }
            // Only grid nodes are collapsed here; the view model is not called directly.
            foreach (OptionChainExpirationNode expiration in vm.Expirations)
            {
                int rowHandle = AssociatedObject.FindRow(expiration);
                if (rowHandle == GridControl.InvalidRowHandle)
                {
                    continue;
                }
                var node = _tree.GetNodeByRowHandle(rowHandle);
                if (node != null && node.IsExpanded)
                {
                    _tree.CollapseNode(rowHandle);
                }
            }
        }

        private void ToggleExpiration(OptionChainExpirationNode expiration)
        {
            var vm = AssociatedObject.DataContext as OptionChainMontageViewModel;
            if (vm == null || !vm.IsTreeView)
            {
                return;
            }
            // The view model's IsExpanded decides the direction. Collapsing informs only the view
            // model. Expanding first collapses the others, then informs the view model and
            // scrolls.
            if (expiration.IsExpanded)
            {
                vm.OnExpirationCollapsed(expiration);
                return;
            }
            CollapseOtherExpirations(expiration);
            vm.OnExpirationExpanded(expiration);
            ScrollExpirationIntoView(expiration);
        }

        private static bool IsExpirationExpandButton(DependencyObject source)
        {
            DependencyObject current = source;
            while (current != null)
            {
                // Walks up the visual tree looking for the tagged Button. It stops at the first
                // TreeListView or GridControl, so buttons outside the row are never matched.
                if (current is System.Windows.Controls.Button button &&
                    Equals(button.Tag, ExpirationExpandTag))
                {
                    return true;
                }
                if (current is TreeListView || current is GridControl)
                {
                    return false;
                }
                current = System.Windows.Media.VisualTreeHelper.GetParent(current);
            }
            return false;
        }

        private static bool IsInsideExpirationExpandButton(DependencyObject source)
        {
            DependencyObject current = source;
            while (current != null)
            {
                // Any Button counts here, whether or not it is tagged.
                if (current is System.Windows.Controls.Button)
                {
                    return true;
                }
                if (current is TreeListView || current is GridControl)
                {
                    return false;
                }
                current = System.Windows.Media.VisualTreeHelper.GetParent(current);
            }
            return false;
        }

        private static OptionChainExpirationNode ResolveExpirationFromElement(FrameworkElement element)
        {
            DependencyObject current = element;
            while (current != null)
            {
                if (current is FrameworkElement fe)
                {
                    // For each ancestor, a RowData DataContext holding an expiration is checked
                    // first, then a Tag holding one; the nearest match wins. Unlike the button
                    // walks, this one does not stop at the grid, and a null element returns null.
                    if (fe.DataContext is RowData rowData && rowData.Row is OptionChainExpirationNode rowExp)
                    {
                        return rowExp;
                    }
                    if (fe.Tag is OptionChainExpirationNode tagExp)
                    {
                        return tagExp;
                    }
                }
                current = System.Windows.Media.VisualTreeHelper.GetParent(current);
            }
            return null;
        }
    }
}
