/*
 * Saves and restores the main window's docking workspace: the dock layout XML, shell flags,
 * per-view settings, workspace titles and locks, and window placement. Each save first snapshots
 * live views into the component settings, then writes the session file, plus a user-chosen file
 * when one is named. A restore runs in stages: settings load, then window placement, then
 * documents and dock XML at Loaded dispatcher priority, then a second pass that fixes captions,
 * link groups and locks once the layout has settled. The `_restoring` and `_replacingWorkspace`
 * flags make `IsBusy` true, so layout events fired during a restore or swap don't persist a
 * half-built layout.
 */
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using DevExpress.Xpf.Core.Serialization;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.Base;
using Microsoft.Win32;
using caltaVan.Context;
using caltaVan.Controls;
using caltaVan.Core;
using caltaVan.Core.Behaviors;
using caltaVan.Core.Component;
using caltaVan.Core.Settings;
using caltaVan.UI.Enums;
using caltaVan.UI.Main;
using caltaVan.UI.Util;
using caltaVan.ViewModels;
using RalvoLio.DataClient;

namespace caltaVan.UI.MainWindow.Behaviors
{
    /// <summary>
    /// <c>.zpa</c> workspace layouts, session load/auto-save, window placement,
    /// and rehydration of hosted panels after layout changes.
    /// </summary>
    public sealed class WorkspacePersistenceBehavior : AbstractDisposableBehavior<DockLayoutManager>
    {
        readonly Window _window;
        readonly MainViewModel _viewModel;
        readonly NativeFloatFactory _floats;
        readonly HostedPanelRegistry _hosted;
        readonly DockCaptionCoordinator _captions;
        readonly WorkspaceTitleBehavior _titles;
        readonly ComposeGuardBehavior _compose;
        readonly DesktopFloatingBehavior _desktop;
        readonly ContainedScrollBehavior _scroll;
        readonly IComponentSettingsProvider _settings;
        readonly IWorkspaceSettingsStore _workspaceStore;
        readonly IShellPreferencesProvider _shellPreferences;
        readonly AllowPropertyEventHandler _allowPropertyHandler;

        /// <summary>
        /// Set from the start of a restore until the second chrome pass finishes, or until a failed
        /// restore step clears it.
        /// </summary>
        bool _restoring;
        /// <summary>
        /// True only while `ReplaceWorkspace` closes documents and resets the tree.
        /// </summary>
        bool _replacingWorkspace;
        /// <summary>
        /// Set when the skip-layout hotkey is seen at startup. It stops the session file from being
        /// saved or overwritten on exit.
        /// </summary>
        bool _skipLayoutLoad;
        /// <summary>
        /// Guards against running the startup restore twice. Both `OnAttach` and the `Loaded` event
        /// can reach `OnWindowLoaded`.
        /// </summary>
        bool _startupRestoreQueued;
        /// <summary>
        /// File used by Save Layout. It is null for a new layout, which makes Save fall through to
        /// Save As.
        /// </summary>
        string? _currentLayoutPath;

        /// <summary>
        /// The three settings services come from the global service locator; every other dependency
        /// is passed in and must not be null.
        /// </summary>
        public WorkspacePersistenceBehavior(
            Window window,
            MainViewModel viewModel,
            NativeFloatFactory floats,
            HostedPanelRegistry hosted,
            DockCaptionCoordinator captions,
            WorkspaceTitleBehavior titles,
            ComposeGuardBehavior compose,
            DesktopFloatingBehavior desktop,
            ContainedScrollBehavior scroll)
        {
            _window = window ?? throw new ArgumentNullException(nameof(window));
            _viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            _floats = floats ?? throw new ArgumentNullException(nameof(floats));
            _hosted = hosted ?? throw new ArgumentNullException(nameof(hosted));
            _captions = captions ?? throw new ArgumentNullException(nameof(captions));
            _titles = titles ?? throw new ArgumentNullException(nameof(titles));
            _compose = compose ?? throw new ArgumentNullException(nameof(compose));
            _desktop = desktop ?? throw new ArgumentNullException(nameof(desktop));
            _scroll = scroll ?? throw new ArgumentNullException(nameof(scroll));
            _settings = ServicesProvider.Services.Service<IComponentSettingsProvider>();
            _workspaceStore = ServicesProvider.Services.Service<IWorkspaceSettingsStore>();
            _shellPreferences = ServicesProvider.Services.Service<IShellPreferencesProvider>();
            // Kept in a field so `OnDispose` can remove the exact delegate instance that
            // `OnAttach` added.
            _allowPropertyHandler = OnAllowProperty;
        }

        /// <summary>
        /// Checked by `PersistShellLayout` so that no layout snapshot is taken while the tree is
        /// being rebuilt or rehosted.
        /// </summary>
        public bool IsBusy =>
            _restoring || _replacingWorkspace || DesktopFloating.GetIsRehosting(AssociatedObject);

        protected override void OnAttach()
        {
            // Every serializer property check on the dock manager goes through `OnAllowProperty`.
            AssociatedObject.AddHandler(DXSerializer.AllowPropertyEvent, _allowPropertyHandler);
            AssociatedObject.DockOperationCompleted += OnLayoutSettled;
            AssociatedObject.DockItemDragging += OnLayoutChromeChanged;

            // A parent resize counts as a settled layout, so it also refreshes chrome and may
            // persist.
            if (AssociatedObject.Parent is FrameworkElement parent)
                parent.SizeChanged += OnLayoutSettled;

            _window.Loaded += OnWindowLoaded;
            _window.Closing += OnWindowClosing;

            // If the window is already loaded, its `Loaded` event won't fire again, so the startup
            // restore is started directly.
            if (_window.IsLoaded)
                OnWindowLoaded(_window, new RoutedEventArgs());
        }

        protected override void OnDispose()
        {
            _window.Loaded -= OnWindowLoaded;
            _window.Closing -= OnWindowClosing;

            // Window events are removed first because `AssociatedObject` may already be gone at
            // dispose time.
            var layout = AssociatedObject;
            if (layout is null)
                return;

            layout.RemoveHandler(DXSerializer.AllowPropertyEvent, _allowPropertyHandler);
            layout.DockOperationCompleted -= OnLayoutSettled;
            layout.DockItemDragging -= OnLayoutChromeChanged;

            if (layout.Parent is FrameworkElement parent)
                parent.SizeChanged -= OnLayoutSettled;
        }

        /// <summary>
        /// These property names are blocked during layout serialization, so the saved XML neither
        /// carries nor re-applies them. The comparison is ordinal, so it is case-sensitive.
        /// </summary>
        static readonly HashSet<string> UnsafeLayoutPropertyNames = new(StringComparer.Ordinal)
        {
            "Tag",
            "Caption",
            "Content",
            "ControlBoxContent",
            "CaptionTemplate",
            "TabCaptionTemplate",
            "CaptionTemplateSelector",
            "TabCaptionTemplateSelector",
        };

        /// <summary>
        /// A property is blocked only when its name matches the set. A null dependency property is
        /// left allowed.
        /// </summary>
        static void OnAllowProperty(object? sender, AllowPropertyEventArgs e)
        {
            var name = e.DependencyProperty?.Name;
            if (name is not null && UnsafeLayoutPropertyNames.Contains(name))
                e.Allow = false;
        }

        public void NewLayout()
        {
            // The busy status is shown before the swap starts, and the `finally` always ends it,
            // even if the reset throws.
            BeginLayoutBusy("Clearing layout…");
            try
            {
                ReplaceWorkspace(
                    resetTree: () =>
                    {
                        // Removing the stored dock XML and resetting each shell flag to true,
                        // mirrored into the view model, gives a blank default workspace.
                        // Desktop-floating mode is kept as it is.
                        _settings.Shell.Remove("dockXml");
                        _settings.Shell.Set("ribbonSimplified", true);
                        _viewModel.SyncRibbonSimplifiedFlag(true);
                        _settings.Shell.Set("showRibbonGroupCaptions", true);
                        _viewModel.SyncShowRibbonGroupCaptionsFlag(true);
                        _settings.Shell.Set("widgetPickerOpen", true);
                        _viewModel.SyncWidgetPickerOpenFlag(true);
                        _settings.Shell.Set("showClockInRibbon", true);
                        _viewModel.SyncShowClockInRibbonFlag(true);
                        _settings.Shell.Set("showClockInStatusBar", true);
                        _viewModel.SyncShowClockInStatusBarFlag(true);
                        _currentLayoutPath = null;
                    },
                    preserveDesktopFloating: true);
            }
            finally
            {
                EndLayoutBusy();
            }
        }

        /// <summary>
        /// Layout files are expected to sit next to the session file, so the dialog opens in that
        /// folder.
        /// </summary>
        public void OpenLayout()
        {
            var dialog = new OpenFileDialog
            {
                Filter = "DalmeTix Layout (*.zpa)|*.zpa|All files (*.*)|*.*",
                FilterIndex = 1,
                RestoreDirectory = true,
                InitialDirectory = Path.GetDirectoryName(_workspaceStore.SessionFilePath),
            };

            if (dialog.ShowDialog(_window) != true)
                return;

            // A path that no longer exists after the dialog closes is ignored quietly.
            if (!File.Exists(dialog.FileName))
                return;

            // On success the busy state is ended later by `FinishLayoutChromeRestore`. Only the
            // failure path ends it here.
            BeginLayoutBusy("Loading layout…");
            try
            {
                // Desktop floating is switched off before the file's settings replace the current
                // ones.
                ReplaceWorkspace(
                    resetTree: () => _workspaceStore.LoadFrom(dialog.FileName),
                    preserveDesktopFloating: false);

                ApplyLoadedWorkspace();
                // The path is remembered only after the load and restore both succeed.
                _currentLayoutPath = dialog.FileName;
            }
            catch (Exception ex)
            {
                EndLayoutBusy();
                MessageBox.Show(_window, ex.Message, "Open Layout", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        public void SaveLayout()
        {
            // With no current file, Save behaves like Save As.
            if (string.IsNullOrEmpty(_currentLayoutPath))
            {
                SaveLayoutAs();
                return;
            }

            PersistWorkspace(_currentLayoutPath);
        }

        public void SaveLayoutAs()
        {
            var dialog = new SaveFileDialog
            {
                Filter = "DalmeTix Layout (*.zpa)|*.zpa|All files (*.*)|*.*",
                DefaultExt = ".zpa",
                AddExtension = true,
                FilterIndex = 1,
                RestoreDirectory = true,
                InitialDirectory = Path.GetDirectoryName(_workspaceStore.SessionFilePath),
                FileName = string.IsNullOrEmpty(_currentLayoutPath)
                    ? "layout.zpa"
                    : Path.GetFileName(_currentLayoutPath),
            };

            if (dialog.ShowDialog(_window) != true)
                return;

            // The chosen path becomes current before writing, so it stays current even if the
            // write fails.
            _currentLayoutPath = dialog.FileName;
            PersistWorkspace(_currentLayoutPath);
        }

        /// <summary>
        /// The order matters: view state, dock XML and window placement are written into settings
        /// first, and only then are the settings saved to disk.
        /// </summary>
        public void PersistWorkspace(string? namedPath = null)
        {
            SnapshotOpenViews();
            PersistShellLayout();
            PersistWindowPlacement();

            try
            {
                // Saving the session file is skipped while skip-layout is active, but a named save
                // still goes through.
                var sessionPath = _workspaceStore.SessionFilePath;
                if (!_skipLayoutLoad)
                    _workspaceStore.Save();
                // The names are compared case-insensitively. A named path equal to the session
                // path, even with different casing, is written only once, by `Save`.
                if (!string.IsNullOrEmpty(namedPath)
                    && !string.Equals(namedPath, sessionPath, StringComparison.OrdinalIgnoreCase))
                {
                    _workspaceStore.SaveTo(namedPath);
                }
            }
            catch (Exception ex)
            {
                // A named save was asked for by the user, so its failure is reported.
                if (!string.IsNullOrEmpty(namedPath))
                    MessageBox.Show(_window, ex.Message, "Save Layout", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        public void PersistShellLayout()
        {
            var layout = AssociatedObject;
            // Nothing is written while busy, because a layout mid-restore or mid-swap would
            // overwrite the stored XML with a partial tree.
            if (layout is null || IsBusy)
                return;

            try
            {
                // Titles are snapshotted first because that step also gives every open float group
                // a name, and those names are then serialized in the XML.
                SnapshotWorkspaceTitles();
                using var stream = new MemoryStream();
                layout.SaveLayoutToStream(stream);
                // The stream bytes are decoded as UTF-8, and `RestoreDocumentsAndDock` encodes
                // with UTF-8 to read them back.
                var xml = Encoding.UTF8.GetString(stream.ToArray());

                _settings.Shell.Set("dockXml", xml);
                _settings.Shell.Set("desktopFloating", DesktopFloating.GetIsEnabled(layout));
                _settings.Shell.Set("ribbonSimplified", _viewModel.IsRibbonSimplified);
                _settings.Shell.Set("showRibbonGroupCaptions", _viewModel.ShowRibbonGroupCaptions);
                _settings.Shell.Set("widgetPickerOpen", _viewModel.IsWidgetPickerOpen);
                _settings.Shell.Set("showClockInRibbon", _viewModel.ShowClockInRibbon);
                _settings.Shell.Set("showClockInStatusBar", _viewModel.ShowClockInStatusBar);
            }
            catch { /* best effort */ }
        }

        void OnWindowClosing(object? sender, CancelEventArgs e)
        {
            // With skip-layout active, the window closes without any prompt or save.
            if (_skipLayoutLoad)
                return;

            // Closed with the main window, the shell takes the main window's one answer (none when a
            // second copy asked this one to exit).
            if (DataManager.DataManager.IsClosing)
            {
                // The main form alone decides whether to save. Closing is never cancelled in this
                // branch.
                if (DataManager.DataManager.MainForm?.SavesLayoutAtClose == true)
                    PersistWorkspace();
                return;
            }

            // With no global configuration, the user is asked.
            var strategy = ApplicationUtils.GlobalConfiguration?.SaveLayoutStrategy
                ?? SaveLayoutStrategy.AskAlways;

            // Only `AutoSave` and `DoNotSave` decide without asking. Every other strategy shows
            // the close dialog.
            bool? save = strategy switch
            {
                SaveLayoutStrategy.AutoSave => true,
                SaveLayoutStrategy.DoNotSave => false,
                _ => null,
            };

            if (save is null)
            {
                var dialog = new CloseDialog { Owner = _window };
                dialog.ShowDialog();
                save = dialog.Result;
            }

            // A null dialog result cancels the window close.
            if (save is null)
            {
                e.Cancel = true;
                return;
            }

            if (save.Value)
                PersistWorkspace();
        }

        void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            // The handler removes itself, so the restore runs at most once per window.
            _window.Loaded -= OnWindowLoaded;

            if (_startupRestoreQueued)
                return;

            _startupRestoreQueued = true;
            RestoreWorkspace();
        }

        /// <summary>
        /// Runs while items are dragged, so it only refreshes locks, scroll extent and titles and
        /// never persists.
        /// </summary>
        void OnLayoutChromeChanged(object? sender, EventArgs e)
        {
            _compose.ReapplyLockedWorkspaces();
            _scroll.UpdateContainedScrollExtent();
            _titles.QueueTitleSync();
        }

        void OnLayoutSettled(object? sender, EventArgs e)
        {
            OnLayoutChromeChanged(sender, e);

            // The layout is persisted on every settled change only when the shell preference asks
            // for it. `PersistShellLayout` still skips this while busy.
            if (_shellPreferences.PersistLayoutOnChange)
                PersistShellLayout();
        }

        /// <param name="preserveDesktopFloating">
        /// When true, keeps desktop-floating mode enabled.
        /// </param>
        void ReplaceWorkspace(Action resetTree, bool preserveDesktopFloating = false)
        {
            // Keeps `IsBusy` true for the whole swap, so dock events raised while documents close
            // don't persist. The `finally` clears it even when `resetTree` throws.
            _replacingWorkspace = true;
            try
            {
                // Floating is turned off through the view model rather than directly on the
                // layout.
                if (!preserveDesktopFloating && DesktopFloating.GetIsEnabled(AssociatedObject))
                    _viewModel.IsDesktopFloating = false;

                _floats.CloseAllDocuments();
                resetTree();
            }
            finally
            {
                _replacingWorkspace = false;
            }
        }

        void RestoreWorkspace()
        {
            // When skip-layout is active, nothing is loaded and no busy state is started.
            if (TryActivateSkipLayout())
                return;

            try
            {
                // A session file that fails to load leaves the default workspace as it is, with no
                // message and no busy state.
                _workspaceStore.Load();
            }
            catch
            {
                return;
            }

            BeginLayoutBusy("Loading layout…");
            _restoring = true;
            // Window placement is applied at once. Documents and dock XML wait until the window
            // reaches Loaded priority.
            ApplyWindowPlacement();

            _window.Dispatcher.BeginInvoke(
                DispatcherPriority.Loaded,
                new Action(FinishStartupRestore));
        }

        bool TryActivateSkipLayout()
        {
            // The hotkey check also yields a path that is shown to the user in the notice.
            if (!SkipLayoutHotkey.ShouldSkipSavedLayout(out var variablePath))
                return false;

            _skipLayoutLoad = true;
            MessageBox.Show(
                _window,
                "Debug mode activated. Layout will not be loaded.\n\n" + variablePath + "\n\n"
                    + "Your saved layout.zpa will not be overwritten when you exit.\n\n"
                    + "Press OK to continue.",
                "Debug Mode",
                MessageBoxButton.OK,
                MessageBoxImage.Information);
            return true;
        }

        void FinishStartupRestore()
        {
            // On failure, the restoring flag and busy state are cleared here before rethrowing,
            // since `FinishLayoutChromeRestore` will never be queued.
            try
            {
                RestoreDocumentsAndDock();
            }
            catch
            {
                _restoring = false;
                EndLayoutBusy();
                throw;
            }
        }

        void ApplyLoadedWorkspace()
        {
            // Same sequence as the startup restore, but placement and documents run at once,
            // because the window is already loaded.
            _restoring = true;
            try
            {
                ApplyWindowPlacement();
                RestoreDocumentsAndDock();
            }
            catch
            {
                _restoring = false;
                EndLayoutBusy();
                throw;
            }
        }

        void BeginLayoutBusy(string status)
        {
            _viewModel.SetLayoutBusy(true, status);
            // An empty call at Render priority makes the dispatcher process pending render work,
            // so the busy status is drawn before the blocking layout work starts.
            _window.Dispatcher.Invoke(() => { }, DispatcherPriority.Render);
        }

        void EndLayoutBusy() => _viewModel.SetLayoutBusy(false, null);

        void RestoreDocumentsAndDock()
        {
            var layout = AssociatedObject;
            // With no dock manager there is nothing to restore, so the busy state ends here.
            if (layout is null)
            {
                _restoring = false;
                EndLayoutBusy();
                return;
            }

            // Captions are suspended and float windows deferred while the tree is rebuilt, so
            // neither reacts to each intermediate change.
            _captions.Suspend();
            _floats.DeferFloatWindows = true;
            try
            {
                var desktopFloating = _settings.Shell.ValueOf("desktopFloating", false);
                // Desktop-floating mode is prepared before any documents or XML are restored. It
                // defaults to false.
                _desktop.PrepareFloatingMode(desktopFloating);
                _viewModel.SyncDesktopFloatingFlag(desktopFloating);
                _viewModel.SyncRibbonSimplifiedFlag(_settings.Shell.ValueOf("ribbonSimplified", true));
                _viewModel.SyncShowRibbonGroupCaptionsFlag(_settings.Shell.ValueOf("showRibbonGroupCaptions", true));
                _viewModel.SyncWidgetPickerOpenFlag(_settings.Shell.ValueOf("widgetPickerOpen", true));
                _viewModel.SyncShowClockInRibbonFlag(_settings.Shell.ValueOf("showClockInRibbon", true));
                _viewModel.SyncShowClockInStatusBarFlag(_settings.Shell.ValueOf("showClockInStatusBar", true));

                // Views are recreated from the stored instance settings before the dock XML is
                // applied. Instances whose view can't be restored are skipped.
                foreach (var (id, instanceId, _) in _settings.EnumerateInstances())
                {
                    var view = _viewModel.TryRestoreView(id, instanceId);
                    if (view is not null)
                        _floats.AddRestoredDocument(view);
                }

                var xml = _settings.Shell.ValueOf("dockXml", string.Empty);
                if (!string.IsNullOrWhiteSpace(xml))
                {
                    // Panels named in the XML but missing from the tree are added. Existing panels
                    // absent from the XML are kept rather than removed.
                    RestoreLayoutOptions.SetAddNewPanels(layout, true);
                    RestoreLayoutOptions.SetRemoveOldPanels(layout, false);
                    using var stream = new MemoryStream(Encoding.UTF8.GetBytes(xml));
                    layout.RestoreLayoutFromStream(stream);
                }

                if (desktopFloating)
                {
                    _desktop.CompleteDesktopRestore();
                }
                else
                {
                    // In contained mode, every float group is reopened and the scroll extent is
                    // recomputed to match.
                    foreach (var group in layout.FloatGroups)
                        group.IsOpen = true;

                    _scroll.UpdateContainedScrollExtent();
                }

                // This first pass runs while still inside the restore. `FinishLayoutChromeRestore`
                // repeats it after the layout has settled.
                _floats.RehydrateHostedPanels();
                RestoreWorkspaceTitles();
                SeedRestoredLinkGroups();
                InferAndApplyWorkspaceLocks();
            }
            finally
            {
                // An error goes on to the callers, which reset the restoring flag and busy state
                // and report it.
                _floats.DeferFloatWindows = false;
                _captions.Resume();
            }

            // The second pass is queued at Loaded priority so it runs after the restored tree has
            // been laid out.
            _window.Dispatcher.BeginInvoke(
                DispatcherPriority.Loaded,
                new Action(FinishLayoutChromeRestore));
        }

        /// <summary>
        /// Second pass once the layout has settled: rehydrates panels, titles, link groups and locks.
        /// </summary>
        void FinishLayoutChromeRestore()
        {
            // Link groups and locks are applied both before and after `_captions.Refresh`, so the
            // values set by the refresh are seen by the later pass. The `finally` is where a
            // successful restore ends `_restoring` and the busy state.
            try
            {
                _floats.RehydrateHostedPanels();
                RestoreWorkspaceTitles();
                SeedRestoredLinkGroups();
                InferAndApplyWorkspaceLocks();
                _captions.Refresh();
                SeedRestoredLinkGroups();
                InferAndApplyWorkspaceLocks();
                _titles.QueueTitleSync();
            }
            finally
            {
                _restoring = false;
                EndLayoutBusy();
            }
        }

        void SeedRestoredLinkGroups()
        {
            var layout = AssociatedObject;
            if (layout is null)
                return;

            foreach (var panel in DockFloatNavigator.EnumerateAllLayoutPanels(layout))
            {
                var view = _hosted.Resolve(panel);
                if (view is null)
                    continue;

                // A stored `LinkGroup` setting wins and is normalized. Otherwise the view keeps
                // its current group. Either way the caption coordinator remembers it for
                // `GetPanelLinkGroup`.
                var settings = _settings.SettingsFor(view.ComponentInstanceId);
                var group = settings.HasValue("LinkGroup")
                    ? ContextGroups.Normalize(settings.ValueOf("LinkGroup", "x"))
                    : view.LinkGroup;
                view.LinkGroup = group;
                _captions.RememberLinkGroup(view.ViewModel, group);
            }
        }

        /// <summary>
        /// Prefer a linked context anywhere in the panel's caption/host chain
        /// over standalone view metadata.
        /// </summary>
        string GetPanelLinkGroup(LayoutPanel panel, NativeWpfView view)
        {
            // Sources are checked in order: caption hosts from the panel up through its parents,
            // then the view model's context host, then the caption coordinator's remembered group,
            // then the view itself. The first linked group found wins. Otherwise the first
            // unlinked host value becomes the fallback, else "x". The view's own group is used
            // only when it is linked.
            string? fallback = null;
            for (BaseLayoutItem? item = panel; item is not null; item = item.Parent)
            {
                if (DockCaption.GetHost(item) is { } host)
                {
                    if (ContextGroups.IsLinked(host.LinkGroup))
                        return host.LinkGroup;

                    // `??=` keeps the innermost host's group as the fallback, so outer hosts can't
                    // replace it.
                    fallback ??= host.LinkGroup;
                }
            }

            if (view.ViewModel is IContextHostClient { ContextHost: { } contextHost })
            {
                if (ContextGroups.IsLinked(contextHost.LinkGroup))
                    return contextHost.LinkGroup;

                fallback ??= contextHost.LinkGroup;
            }

            var peeked = _captions.PeekLinkGroup(view.ViewModel);
            if (ContextGroups.IsLinked(peeked))
                return peeked;

            if (ContextGroups.IsLinked(view.LinkGroup))
                return view.LinkGroup;

            return fallback ?? "x";
        }

        void InferAndApplyWorkspaceLocks()
        {
            var layout = AssociatedObject;
            if (layout is null)
                return;

            // Only open float groups that are composed workspaces are considered. A group already
            // locked is locked again, so its lock is re-applied after restore.
            foreach (var group in layout.FloatGroups)
            {
                if (group.IsClosed || !DockFloatNavigator.IsComposedWorkspace(group))
                    continue;

                if (!WorkspaceLock.GetIsLocked(group) && !ShouldRestoreLocked(group))
                    continue;

                WorkspaceLock.SetIsLocked(group, true);
                _compose.ApplyWorkspaceLock(group);
            }
        }

        bool ShouldRestoreLocked(FloatGroup group)
        {
            // Closed panels are ignored. A panel with no resolved view still counts toward the
            // drag check below.
            var anyLockFlag = false;
            var panels = new List<LayoutPanel>();
            foreach (var panel in DockFloatNavigator.EnumerateLayoutPanels(group))
            {
                if (panel.IsClosed)
                    continue;

                panels.Add(panel);
                var view = _hosted.Resolve(panel);
                if (view is null)
                    continue;

                var settings = _settings.SettingsFor(view.ComponentInstanceId);
                if (settings.ValueOf("WorkspaceLocked", false))
                    anyLockFlag = true;
            }

            if (anyLockFlag)
                return true;

            // With no saved lock flag, the group counts as locked only if it has at least two open
            // panels and none of them allows drag. For example, two undraggable panels give true,
            // while one undraggable panel gives false.
            return panels.Count > 1 && panels.TrueForAll(panel => !panel.AllowDrag);
        }

        void SnapshotOpenViews()
        {
            var layout = AssociatedObject;
            if (layout is null)
                return;

            foreach (var panel in DockFloatNavigator.EnumerateAllLayoutPanels(layout))
            {
                var view = _hosted.Resolve(panel);
                if (view is null)
                    continue;

                var settings = _settings.SettingsFor(view.ComponentInstanceId);
                // The view model gets to write its own settings first. The zoom, symbol, link
                // group and lock values below are then set on the same settings object.
                if (view.ViewModel is IComponentSettingsSnapshot snapshot)
                    snapshot.SnapshotSettings();
                // Zoom is read from the content when it is itself a zoom viewer, otherwise from
                // the view's separate viewer, if any.
                if (view.Content is ZoomViewer zoomViewer)
                    settings.Set("Zoom", zoomViewer.Zoom);
                else if (view.ZoomViewer is not null)
                    settings.Set("Zoom", view.ZoomViewer.Zoom);

                if (view.ViewModel is SymbolViewModel symbolViewModel)
                    settings.Set("Symbol", symbolViewModel.Symbol);

                // The resolved group is saved and also written back to the view, so the view and
                // its settings agree.
                var linkGroup = GetPanelLinkGroup(panel, view);
                settings.Set("LinkGroup", linkGroup);
                view.LinkGroup = linkGroup;

                var group = DockFloatNavigator.FindFloatGroup(panel);
                // Panels outside any float group get no `WorkspaceLocked` value written.
                if (group is not null)
                    settings.Set("WorkspaceLocked", WorkspaceLock.GetIsLocked(group));
            }
        }

        /// <summary>
        /// Builds a key from the group's non-empty panel names, sorted ordinally and joined with
        /// "|". For example, panels "b" and "a" give "a|b", and a group with no named panels gives
        /// "".
        /// </summary>
        static string FloatGroupMembershipKey(FloatGroup group)
        {
            var names = new List<string>();
            foreach (var panel in DockFloatNavigator.EnumerateLayoutPanels(group))
            {
                if (!string.IsNullOrEmpty(panel.Name))
                    names.Add(panel.Name);
            }

            names.Sort(StringComparer.Ordinal);
            return names.Count == 0 ? string.Empty : string.Join("|", names);
        }

        void SnapshotWorkspaceTitles()
        {
            var layout = AssociatedObject;
            if (layout is null)
                return;

            var node = _settings.Shell.Child("workspaceTitles");
            // Every old title is removed first (from a copied list, since the collection changes),
            // so titles of closed or renamed groups don't linger.
            foreach (var child in node.Children.ToList())
                node.Remove(child.Key);

            foreach (var group in layout.FloatGroups)
            {
                if (group.IsClosed)
                    continue;

                // A group needs a name before its title can be stored under it.
                NativeFloatFactory.EnsureFloatGroupName(group);
                var title = WorkspaceTitle.GetEffectiveName(group);
                if (title.Length == 0)
                    continue;

                node.Set(group.Name, title);

                var membership = FloatGroupMembershipKey(group);
                // The title is also stored under the membership key, so a group whose name changes
                // on restore can still be matched by its panels. This is skipped when the key
                // equals the name.
                if (membership.Length > 0 && !string.Equals(membership, group.Name, StringComparison.Ordinal))
                    node.Set(membership, title);
            }
        }

        void RestoreWorkspaceTitles()
        {
            var layout = AssociatedObject;
            if (layout is null)
                return;

            // `Find` is used rather than `Child`, so a layout with no saved titles is left
            // untouched.
            var node = _settings.Shell.Find("workspaceTitles");
            if (node is null)
                return;

            foreach (var group in layout.FloatGroups)
            {
                if (group.IsClosed)
                    continue;

                var title = LookupWorkspaceTitle(node, group);
                if (!string.IsNullOrEmpty(title))
                    WorkspaceTitle.Apply(group, title);
            }
        }

        static string? LookupWorkspaceTitle(IComponentSettings node, FloatGroup group)
        {
            // A lookup by group name comes first. The membership key is used only when the name is
            // empty or unknown.
            if (!string.IsNullOrEmpty(group.Name) && node.HasValue(group.Name))
                return node.ValueOf(group.Name, string.Empty);

            var membership = FloatGroupMembershipKey(group);
            if (membership.Length > 0 && node.HasValue(membership))
                return node.ValueOf(membership, string.Empty);

            return null;
        }

        void PersistWindowPlacement()
        {
            // A minimized window is saved as Normal, so it never starts minimized.
            var state = _window.WindowState == WindowState.Minimized
                ? WindowState.Normal
                : _window.WindowState;

            Rect bounds;
            if (_window.WindowState == WindowState.Maximized)
            {
                // While maximized, the normal-state bounds are saved so that un-maximizing after
                // restore returns to them.
                bounds = _window.RestoreBounds;
            }
            else if (DesktopFloating.GetIsEnabled(AssociatedObject)
                     && _desktop.FrameSize is { } frame
                     && frame.Width > 1
                     && frame.Height > 1)
            {
                bounds = new Rect(_window.Left, _window.Top, frame.Width, frame.Height);
            }
            else
            {
                bounds = new Rect(_window.Left, _window.Top, _window.Width, _window.Height);
            }

            _settings.Shell.Set("windowLeft", bounds.Left);
            _settings.Shell.Set("windowTop", bounds.Top);
            _settings.Shell.Set("windowWidth", bounds.Width);
            _settings.Shell.Set("windowHeight", bounds.Height);
            _settings.Shell.Set("windowState", state.ToString());
        }

        void ApplyWindowPlacement()
        {
            // Placement is applied only when both position values exist. Missing size values fall
            // back to the window's current size.
            if (!_settings.Shell.HasValue("windowLeft")
                || !_settings.Shell.HasValue("windowTop"))
            {
                return;
            }

            var left = _settings.Shell.ValueOf("windowLeft", _window.Left);
            var top = _settings.Shell.ValueOf("windowTop", _window.Top);
            var width = _settings.Shell.ValueOf("windowWidth", _window.Width);
            var height = _settings.Shell.ValueOf("windowHeight", _window.Height);

            // Sizes that are too small are replaced with defaults: a width under 200 becomes 1280,
            // and a height under 120 becomes 800.
            if (width < 200) width = 1280;
            if (height < 120) height = 800;

            var virtLeft = SystemParameters.VirtualScreenLeft;
            var virtTop = SystemParameters.VirtualScreenTop;
            var virtWidth = SystemParameters.VirtualScreenWidth;
            var virtHeight = SystemParameters.VirtualScreenHeight;

            // Pulls the window back onto the virtual screen. For example, with a screen starting
            // at 0 and 1920 wide, left -1500 with width 1280 ends at -220, which is under 80, so
            // left becomes 0. A left of 1900 is past 1840, so it also becomes 0. A top of -50
            // gives -10, which is under 0, so top becomes 0.
            if (left + width < virtLeft + 80)
                left = virtLeft;
            if (top + 40 < virtTop)
                top = virtTop;
            if (left > virtLeft + virtWidth - 80)
                left = virtLeft;
            if (top > virtTop + virtHeight - 80)
                top = virtTop;

            // The state is set to Normal before the bounds are assigned, so they land on the
            // normal-state rectangle.
            _window.WindowState = WindowState.Normal;
            _window.Left = left;
            _window.Top = top;
            _window.Width = width;
            _window.Height = height;
            _desktop.RememberFrameSize(new Size(width, height));

            // The window is maximized only when the saved state parses as Maximized and desktop
            // floating is off.
            if (Enum.TryParse<WindowState>(_settings.Shell.ValueOf("windowState", "Normal"), out var state)
                && state == WindowState.Maximized
                && !_settings.Shell.ValueOf("desktopFloating", false))
            {
                _window.WindowState = WindowState.Maximized;
            }
        }
    }
}
