/*
 * Shell window that builds the docking behaviors and wires them to shared collaborators: the
 * caption coordinator, the hosted panel registry, the float factory, a single compose guard,
 * workspace titles and the contained scroll. Its IWpfShellHost members mostly delegate to the
 * float factory, persistence or title behaviors. Closing docked items disposes their hosted views
 * and saves the layout. Closing the window detaches hot keys and captions, disposes every tracked
 * view and releases the view model.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Docking;
using Microsoft.Xaml.Behaviors;
using caltaVan.Context;
using caltaVan.Core.Component;
using caltaVan.Core.DevExpress.Behaviors;
using caltaVan.Extensions;
using caltaVan.Services;
using caltaVan.Services.HotKeys;
using caltaVan.UI.MainWindow.Behaviors;
using caltaVan.UI.Util;
using caltaVan.UI.WidgetPicker;
using caltaVan.ViewModels;
using RalvoLio.DataClient;

namespace caltaVan.UI.MainWindow
{
    public partial class MainWindow : Window, IWpfShellHost
    {
        private readonly MainViewModel _viewModel;
        private readonly DockCaptionCoordinator _dockCaptionCoordinator;
        private readonly WpfApplicationHotKeyListener _applicationHotKeys;
        private readonly HostedPanelRegistry _hostedPanels;
        private readonly NativeFloatFactory _floatFactory;
        private readonly WorkspaceMenuBehavior _workspaceMenu;
        private readonly WorkspaceTitleBehavior _workspaceTitles;
        private readonly ContainedScrollBehavior _containedScroll;
        private readonly DesktopFloatingBehavior _desktopFloating;
        private readonly WorkspacePersistenceBehavior _persistence;

        public MainWindow(MainViewModel viewModel)
        {
            _viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));

            InitializeComponent();

            FontFamily = (FontFamily)FindResource("Font.BaselGrotesk.Book");
            DataContext = _viewModel;
            Closed += OnClosed;
            DockManager.DockItemClosed += OnDockItemClosed;

            _applicationHotKeys = RalvoLio.DataClient.ServicesProvider.Services.Service<WpfApplicationHotKeyListener>();
            // The listener attached here is detached again in OnClosed.
            _applicationHotKeys.Attach();

            SkipLayoutHotkey.StartWatching();

            // The registry must exist before the caption coordinator, which receives its Resolve
            // method to find views for panels.
            _hostedPanels = new HostedPanelRegistry();
            _dockCaptionCoordinator = new DockCaptionCoordinator(
                DockManager,
                RalvoLio.DataClient.ServicesProvider.Services.Service<IContextMessageBus>(),
                (DataTemplate)FindResource("DataTemplate.LayoutGroup.Caption"),
                FindResource("DataTemplate.LayoutPanel.Caption") as DataTemplate,
                FindResource("DataTemplate.LayoutPanel.TabCaption") as DataTemplate,
                _hostedPanels.Resolve,
                RalvoLio.DataClient.ServicesProvider.Services.Service<Services.ISymbolTitleService>());

            // One guard instance is shared by the float factory, menu, desktop floating and
            // persistence, so a workspace lock set through the menu is seen by all of them.
            var composeGuard = new ComposeGuardBehavior();

            _workspaceTitles = new WorkspaceTitleBehavior(_dockCaptionCoordinator);

            _containedScroll = new ContainedScrollBehavior();

            _floatFactory = new NativeFloatFactory(
                this,
                DockManager,
                _viewModel,
                _dockCaptionCoordinator,
                composeGuard,
                _workspaceTitles,
                _containedScroll,
                _hostedPanels);

            _workspaceMenu = new WorkspaceMenuBehavior
            {
                CloneWorkspace = _floatFactory.CloneFloatGroup,
                RenameWorkspace = RenameAndPersist,
                ToggleLock = composeGuard.ToggleWorkspaceLock
            };

            _desktopFloating = new DesktopFloatingBehavior(_viewModel, _dockCaptionCoordinator, composeGuard, _workspaceTitles, _containedScroll);
            // The factory is built before desktop floating exists, so its chrome callback is
            // assigned afterwards.
            _floatFactory.ApplyDesktopChrome = _desktopFloating.ApplyFloatWindowChrome;

            // Persistence receives every collaborator, so it is constructed after all of them.
            _persistence = new WorkspacePersistenceBehavior(
                this,
                _viewModel,
                _floatFactory,
                _hostedPanels,
                _dockCaptionCoordinator,
                _workspaceTitles,
                composeGuard,
                _desktopFloating,
                _containedScroll);

            var ribbonDockDrag = new RibbonDockDragBehavior();
            ribbonDockDrag.Configure(_floatFactory, _viewModel, Ribbon);

            var ribbonComponentDrag = new RibbonComponentDragBehavior();
            // Component drags from the ribbon are configured on top of the dock drag behavior.
            ribbonComponentDrag.Configure(ribbonDockDrag);

            ConnectionInfoHostPanel.AddBehavior(new ConnectionInfoHostBehavior(this));

            DockManager.AddBehavior(
                composeGuard,
                _workspaceMenu,
                _workspaceTitles,
                _desktopFloating,
                _persistence,
                ribbonDockDrag,
                new AutoHideExpandDelayBehavior());

            Ribbon.AddBehavior(ribbonComponentDrag);
            DockScroll.AddBehavior(_containedScroll);

            // Host is set last, so anything the view model calls through it reaches fully
            // constructed behaviors.
            _viewModel.Host = this;
        }

        public void AddDocument(NativeWpfView view)
        {
            _floatFactory.AddDocument(view);
        }

        public void AddRestoredDocument(NativeWpfView view)
        {
            _floatFactory.AddRestoredDocument(view);
        }

        public bool TryActivateDocument(NativeWpfView view)
        {
            return _floatFactory.TryActivateDocument(view);
        }

        public void SetDesktopFloating(bool enabled)
        {
            _desktopFloating.SetDesktopFloating(enabled);
            // Changing the floating mode saves the shell layout immediately.
            _persistence.PersistShellLayout();
        }

        public void PersistShellLayout()
        {
            _persistence.PersistShellLayout();
        }

        public IReadOnlyList<OpenWorkspaceInfo> GetOpenWorkspaces()
        {
            return _workspaceTitles.GetOpenWorkspaces();
        }

        public void ActivateWorkspace(object token)
        {
            if (token is FloatGroup group)
                _floatFactory.ActivateWorkspace(group);
        }

        public void CloseWorkspace(object token)
        {
            // Tokens that are not a FloatGroup, or groups already closed, are ignored.
            if (!(token is FloatGroup group) || group.IsClosed)
                return;
            DockManager.DockController.Close(group);
            // After closing, the scroll extent is refreshed and the layout is saved.
            _containedScroll.UpdateContainedScrollExtent();
            _persistence.PersistShellLayout();
        }

        public void NewLayout() => _persistence.NewLayout();
        public void OpenLayout() => _persistence.OpenLayout();
        public void SaveLayout() => _persistence.SaveLayout();
        public void SaveLayoutAs() => _persistence.SaveLayoutAs();

        private void RenameAndPersist(FloatGroup group)
        {
            _workspaceTitles.RenameFloatGroup(group);
            _persistence.PersistShellLayout();
        }

        private void OnCaptionTitleMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Finds a visible WorkspaceNameEditor among the clicked element's siblings and arms
            // its long-press with this event. Only the first match is used.
            if (!(sender is DependencyObject element) || !(VisualTreeHelper.GetParent(element) is Panel panel))
                return;
            foreach (var child in panel.Children)
            {
                if (child is WorkspaceNameEditor editor && editor.IsVisible)
                {
                    editor.ArmLongPress(e);
                    return;
                }
            }
        }

        private void OnCloneWorkspaceMenuClick(object sender, RoutedEventArgs e)
        {
            // These menu handlers only forward to the workspace menu behavior.
            _workspaceMenu.OnCloneWorkspaceMenuClick(sender, e);
        }

        private void OnRenameWorkspaceMenuClick(object sender, RoutedEventArgs e)
        {
            _workspaceMenu.OnRenameWorkspaceMenuClick(sender, e);
        }

        private void OnLockWorkspaceMenuClick(object sender, RoutedEventArgs e)
        {
            _workspaceMenu.OnLockWorkspaceMenuClick(sender, e);
        }

        private void OnWorkspaceMenuOpened(object sender, RoutedEventArgs e)
        {
            _workspaceMenu.OnWorkspaceMenuOpened(sender, e);
        }

        private void OnDockItemClosed(object sender, DevExpress.Xpf.Docking.Base.ItemEventArgs e)
        {
            // Closures raised while desktop floating is rehosting, or while persistence is busy,
            // are ignored. Their views are neither disposed nor untracked, and no layout is saved.
            if (DesktopFloating.GetIsRehosting(DockManager) || _persistence.IsBusy)
                return;
            foreach (var panel in DockFloatNavigator.EnumerateLayoutPanels(e.Item))
            {
                var view = _hostedPanels.Resolve(panel);
                if (view == null)
                    continue;
                // Clearing Tag and untracking before Dispose stops the panel from later resolving
                // to a disposed view.
                panel.Tag = null;
                _hostedPanels.Untrack(view);
                view.Dispose();
            }

            _containedScroll.UpdateContainedScrollExtent();
            _persistence.PersistShellLayout();
        }

        private void OnClosed(object sender, EventArgs e)
        {
            Closed -= OnClosed;
            DockManager.DockItemClosed -= OnDockItemClosed;
            _applicationHotKeys.Detach();
            _dockCaptionCoordinator.Detach();
            _hostedPanels.DisposeAll();
            // Host is cleared before the view model is disposed, so it no longer refers to the
            // closing window.
            _viewModel.Host = null;
            _viewModel.Dispose();
        }
    }
}
