/*
 * Builds DevExpress floating groups that host NativeWpfView content and keeps them tied to a
 * shared registry of hosted views. New documents, restored documents, ribbon drag placeholders and
 * clones of groups largely follow one path. A LayoutPanel is bound to its view and wrapped in a
 * named FloatGroup. The compose guard's constraints are applied, the group joins the manager,
 * AfterFloatAdded runs, and caption or title refreshes are queued as needed. A counter offsets
 * each new document window in a cascade and is reset when all documents close. Several steps are
 * repeated through the dispatcher at Loaded priority so they also take effect once the floating
 * window exists.
 */
using System.Windows;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Docking;
using caltaVan.Context;
using caltaVan.Controls;
using caltaVan.Core;
using caltaVan.Core.Component;
using caltaVan.UI.MainWindow;
using caltaVan.UI.MainWindow.Behaviors;
using caltaVan.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;

namespace caltaVan.UI.MainWindow;

public sealed class NativeFloatFactory
{
    /// <summary>
    /// Fallback size, used when a view's DefaultSize has no positive width or height, for
    /// placeholders, and as GetFloatSize's last resort.
    /// </summary>
    public const double DefaultFloatWidth = 640;
    public const double DefaultFloatHeight = 480;
    /// <summary>
    /// Top-left corner of the first cascaded document, in the manager's coordinates; each later
    /// document shifts by FloatCascade on both axes, and clones sit FloatCascade right of and below
    /// their source.
    /// </summary>
    public const double FloatOrigin = 80;
    public const double FloatCascade = 28;

    private readonly Window                  _window;
    private readonly DockLayoutManager       _dockManager;
    private readonly MainViewModel           _viewModel;
    private readonly DockCaptionCoordinator  _captions;
    private readonly ComposeGuardBehavior    _compose;
    private readonly WorkspaceTitleBehavior  _titles;
    private readonly ContainedScrollBehavior _scroll;
    private readonly HostedPanelRegistry     _hosted;

    /// <summary>
    /// Floats created since the last CloseAllDocuments. AddDocument uses it for the cascade, while
    /// placeholders and clones only advance it; it is not decremented when a single float closes.
    /// </summary>
    private int _floatCount;

    public NativeFloatFactory(
        Window window,
        DockLayoutManager dockManager,
        MainViewModel viewModel,
        DockCaptionCoordinator captions,
        ComposeGuardBehavior compose,
        WorkspaceTitleBehavior titles,
        ContainedScrollBehavior scroll,
        HostedPanelRegistry hosted)
    {
        _window      = window ?? throw new ArgumentNullException(nameof(window));
        _dockManager = dockManager ?? throw new ArgumentNullException(nameof(dockManager));
        _viewModel   = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
        _captions    = captions ?? throw new ArgumentNullException(nameof(captions));
        _compose     = compose ?? throw new ArgumentNullException(nameof(compose));
        _titles      = titles ?? throw new ArgumentNullException(nameof(titles));
        _scroll      = scroll ?? throw new ArgumentNullException(nameof(scroll));
        _hosted      = hosted ?? throw new ArgumentNullException(nameof(hosted));
    }

    /// <summary>
    /// When set, restored groups are added closed and AfterFloatAdded does nothing;
    /// TryActivateDocument reopens such a group when it is asked for.
    /// </summary>
    public bool DeferFloatWindows { get; set; }
    /// <summary>
    /// Invoked through the dispatcher after a float is added while desktop floating is enabled.
    /// </summary>
    public Action? ApplyDesktopChrome { get; set; }

    public NativeWpfView? ResolveHostedView(LayoutPanel panel) => _hosted.Resolve(panel);

    public void AddDocument(NativeWpfView view)
    {
        ArgumentNullException.ThrowIfNull(view);

        // Each axis falls back on its own, e.g. a DefaultSize of 800x0 gives an 800x480 float.
        var floatWidth  = view.DefaultSize is { Width: > 0 } size ? size.Width : DefaultFloatWidth;
        var floatHeight = view.DefaultSize is { Height: > 0 } initialSize ? initialSize.Height : DefaultFloatHeight;
        // The offset is read before the increment, so the first document sits at 80,80, the second
        // at 108,108 and the third at 136,136.
        var offset      = _floatCount * FloatCascade;
        _floatCount++;

        var layoutPanel = CreateLayoutPanel(view, new Size(floatWidth, floatHeight));
        var floatGroup = new FloatGroup
        {
            FloatLocation = new Point(FloatOrigin + offset, FloatOrigin + offset),
            FloatSize     = new Size(floatWidth, floatHeight)
        };
        EnsureFloatGroupName(floatGroup);
        DesktopFloatingBehavior.ApplyChromeFont(floatGroup);
        floatGroup.Items.Add(layoutPanel);
        // Panel and group both get the compose guard's constraints after the panel joins the group
        // and before the group joins the manager.
        _compose.ApplyDesktopConstraints(layoutPanel);
        _compose.ApplyDesktopConstraints(floatGroup);
        _dockManager.FloatGroups.Add(floatGroup);
        BringNewFloatToFront(layoutPanel, floatGroup);
        AfterFloatAdded();
        _captions.QueueRefresh();
        _titles.QueueTitleSync();
    }

    /// <summary>
    /// Scans all layout panels and skips closed ones. It picks the first panel whose Tag is this
    /// view, or whose Name or BindableName equals PanelName by ordinal comparison. A floating match
    /// is brought forward and a docked one is activated through the dock controller; returns false
    /// when nothing matches.
    /// </summary>
    public bool TryActivateDocument(NativeWpfView view)
    {
        ArgumentNullException.ThrowIfNull(view);

        foreach (var panel in DockFloatNavigator.EnumerateAllLayoutPanels(_dockManager))
        {
            if (panel.IsClosed)
                continue;

            if (ReferenceEquals(panel.Tag, view) ||
                string.Equals(panel.Name, view.PanelName, StringComparison.Ordinal) ||
                string.Equals(panel.BindableName, view.PanelName, StringComparison.Ordinal))
            {
                var floatGroup = DockFloatNavigator.FindFloatGroup(panel);
                if (floatGroup != null)
                {
                    // A group added closed while DeferFloatWindows was set is opened on its first
                    // activation.
                    if (!floatGroup.IsOpen)
                        floatGroup.IsOpen = true;
                    ActivateFloat(panel, floatGroup);
                    return true;
                }

                _dockManager.DockController.Activate(panel);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Unlike AddDocument, every restored float is placed at FloatOrigin with no cascade, leaves
    /// the counter alone, is not brought to front and queues no title sync.
    /// </summary>
    public void AddRestoredDocument(NativeWpfView view)
    {
        ArgumentNullException.ThrowIfNull(view);

        var floatWidth  = view.DefaultSize is { Width: > 0 } size ? size.Width : DefaultFloatWidth;
        var floatHeight = view.DefaultSize is { Height: > 0 } initialSize ? initialSize.Height : DefaultFloatHeight;

        var layoutPanel = CreateLayoutPanel(view, new Size(floatWidth, floatHeight));
        var floatGroup = new FloatGroup
        {
            FloatLocation = new Point(FloatOrigin, FloatOrigin),
            FloatSize     = new Size(floatWidth, floatHeight)
        };
        EnsureFloatGroupName(floatGroup);
        DesktopFloatingBehavior.ApplyChromeFont(floatGroup);
        floatGroup.Items.Add(layoutPanel);
        _compose.ApplyDesktopConstraints(layoutPanel);
        _compose.ApplyDesktopConstraints(floatGroup);
        // The group enters the manager already closed; TryActivateDocument opens it later.
        if (DeferFloatWindows)
            floatGroup.IsOpen = false;
        _dockManager.FloatGroups.Add(floatGroup);
        AfterFloatAdded();
        _captions.QueueRefresh();
    }

    /// <summary>
    /// Creates an empty, captioned float near the drag point and tags it with the component key;
    /// MaterializePlaceholder later fills it or CancelPlaceholder removes it. The group corner is
    /// the manager point minus 48 and 14, e.g. a point at 300,200 puts it at 252,186.
    /// </summary>
    public LayoutPanel? BeginRibbonDragPlaceholder(RibbonComponentDragPayload payload,
                                                   Point managerPoint)
    {
        ArgumentNullException.ThrowIfNull(payload);

        var floatSize = new Size(DefaultFloatWidth, DefaultFloatHeight);
        var placeholder = new LayoutPanel
        {
            Caption             = payload.Caption,
            Content             = null,
            ShowControlBox      = false,
            FloatSize           = floatSize
        };
        RibbonDragPlaceholder.SetComponentKey(placeholder, payload.Key);
        MergingProperties.SetElementMergingBehavior(placeholder, ElementMergingBehavior.InternalWithInternal);
        DesktopFloatingBehavior.ApplyChromeFont(placeholder);

        var floatGroup = new FloatGroup
        {
            FloatLocation = new Point(managerPoint.X - 48, managerPoint.Y - 14),
            FloatSize     = floatSize
        };
        EnsureFloatGroupName(floatGroup);
        DesktopFloatingBehavior.ApplyChromeFont(floatGroup);
        floatGroup.Items.Add(placeholder);
        _compose.ApplyDesktopConstraints(placeholder);
        _compose.ApplyDesktopConstraints(floatGroup);
        // The counter advances although this float ignores the cascade, so the next AddDocument
        // lands one step further out.
        _floatCount++;
        _dockManager.FloatGroups.Add(floatGroup);
        BringNewFloatToFront(placeholder, floatGroup);
        AfterFloatAdded();
        return placeholder;
    }

    /// <summary>
    /// Turns a placeholder into a hosted panel in place: the key and any caption image are cleared,
    /// the view is bound, and constraints are reapplied to the panel and to its float group if it
    /// still has one.
    /// </summary>
    public void MaterializePlaceholder(LayoutPanel panel, NativeWpfView view)
    {
        ArgumentNullException.ThrowIfNull(panel);
        ArgumentNullException.ThrowIfNull(view);

        RibbonDragPlaceholder.Clear(panel);
        panel.ClearValue(BaseLayoutItem.CaptionImageProperty);
        BindHostedPanel(panel, view);
        _compose.ApplyDesktopConstraints(panel);
        var floatGroup = DockFloatNavigator.FindFloatGroup(panel);
        if (floatGroup != null)
            _compose.ApplyDesktopConstraints(floatGroup);
        AfterFloatAdded();
        _captions.QueueRefresh();
        _titles.QueueTitleSync();
    }

    /// <summary>
    /// An already closed placeholder only has its key cleared. Otherwise an open float group is
    /// closed as a whole; with no open group, the panel is removed directly. The contained scroll
    /// extent is then recomputed.
    /// </summary>
    public void CancelPlaceholder(LayoutPanel panel)
    {
        if (panel.IsClosed)
        {
            RibbonDragPlaceholder.Clear(panel);
            return;
        }

        RibbonDragPlaceholder.Clear(panel);
        var floatGroup = DockFloatNavigator.FindFloatGroup(panel);
        if (floatGroup != null && !floatGroup.IsClosed)
            _dockManager.DockController.Close(floatGroup);
        else
            _dockManager.DockController.RemovePanel(panel);
        _scroll.UpdateContainedScrollExtent();
    }

    /// <summary>
    /// Tags are cleared before the registry disposes its views, then every float and auto-hide
    /// group is closed. Each collection is copied with ToList first because closing groups can
    /// change the manager's collections while they are walked.
    /// </summary>
    public void CloseAllDocuments()
    {
        foreach (var panel in DockFloatNavigator.EnumerateAllLayoutPanels(_dockManager).ToList())
        {
            panel.Tag = null;
        }

        _hosted.DisposeAll();

        foreach (var floatGroup in _dockManager.FloatGroups.ToList())
        {
            _dockManager.DockController.Close(floatGroup);
        }

        foreach (var autoHideGroup in _dockManager.AutoHideGroups.ToList())
        {
            _dockManager.DockController.Close(autoHideGroup);
        }

        // Restarts the cascade at FloatOrigin.
        _floatCount = 0;
        _scroll.UpdateContainedScrollExtent();
    }

    /// <summary>
    /// Rebinds each registered view to the layout panel carrying the same key; registry keys with
    /// no such panel are skipped.
    /// </summary>
    public void RehydrateHostedPanels()
    {
        var openPanels = new Dictionary<string, LayoutPanel>(StringComparer.Ordinal);
        foreach (var panel in DockFloatNavigator.EnumerateAllLayoutPanels(_dockManager))
        {
            var key = HostedPanelRegistry.PanelKey(panel);
            if (string.IsNullOrEmpty(key))
                continue;

            // An open panel wins: a later panel replaces an earlier one only if the earlier one is
            // closed. For panels in order closed, open, open, the first open one is kept; if all
            // are closed, the last one is used.
            if (!openPanels.TryGetValue(key, out var existing) || existing.IsClosed)
                openPanels[key] = panel;
        }

        foreach (var (key, view) in _hosted.Entries)
        {
            if (!openPanels.TryGetValue(key, out var panel))
                continue;

            // Any other panel still tagged with this view is unbound first, so the Tag ends up on
            // a single panel.
            foreach (var open in DockFloatNavigator.EnumerateAllLayoutPanels(_dockManager))
            {
                if (ReferenceEquals(open, panel))
                    continue;
                if (open.Tag is NativeWpfView bound && ReferenceEquals(bound, view))
                    open.Tag = null;
            }

            BindHostedPanel(panel, view);
        }
    }

    /// <summary>
    /// Activates the workspace's first open panel; closed groups and groups with no open panel are
    /// left alone.
    /// </summary>
    public void ActivateWorkspace(FloatGroup group)
    {
        if (group.IsClosed)
            return;

        var panel = DockFloatNavigator.EnumerateLayoutPanels(group).FirstOrDefault(item => !item.IsClosed);
        if (panel == null)
            return;

        ActivateFloat(panel, group);
    }

    /// <summary>
    /// Duplicates a workspace's layout using newly created views rather than the source's, keeping
    /// size, zoom and lock state. If no item could be cloned, the status text says so and nothing
    /// is added.
    /// </summary>
    public void CloneFloatGroup(FloatGroup source)
    {
        // Size, zoom and lock are read from the source before the clone is built.
        var size = GetFloatSize(source);
        var zoom = _captions.GetZoomViewModel(source)?.Zoom;
        var locked = WorkspaceLock.GetIsLocked(source);
        var clone = new FloatGroup
        {
            FloatSize     = size,
            FloatLocation = new Point(source.FloatLocation.X + FloatCascade,
                                      source.FloatLocation.Y + FloatCascade)
        };
        EnsureFloatGroupName(clone);
        DesktopFloatingBehavior.ApplyChromeFont(clone);

        foreach (BaseLayoutItem item in source.Items)
        {
            var cloned = CloneItem(item);
            if (cloned != null)
                clone.Items.Add(cloned);
        }

        if (clone.Items.Count == 0)
        {
            _viewModel.StatusText = "Could not clone this workspace.";
            return;
        }

        _floatCount++;
        _dockManager.FloatGroups.Add(clone);
        _compose.ApplyDesktopConstraints(clone);
        foreach (var panel in DockFloatNavigator.EnumerateLayoutPanels(clone))
            _compose.ApplyDesktopConstraints(panel);

        // Zoom reaches only cloned panels whose view exposes a ZoomViewer.
        if (zoom is { } z)
            ApplyZoomToClone(clone, z);
        // The lock is applied now and again at Loaded priority, once the clone's panels are laid
        // out.
        if (locked)
        {
            WorkspaceLock.SetIsLocked(clone, true);
            _compose.ApplyWorkspaceLock(clone);
            _window.Dispatcher.BeginInvoke(() => _compose.ApplyWorkspaceLock(clone),
                System.Windows.Threading.DispatcherPriority.Loaded);
        }
        // FloatSize is set again after the group is added, and once more at Loaded priority, so
        // the clone ends with the source's measured size.
        clone.FloatSize = size;
        _window.Dispatcher.BeginInvoke(() => clone.FloatSize = size,
            System.Windows.Threading.DispatcherPriority.Loaded);

        var cloneActivate = DockFloatNavigator.EnumerateLayoutPanels(clone).FirstOrDefault();
        if (cloneActivate != null)
            BringNewFloatToFront(cloneActivate, clone);
        AfterFloatAdded();
        // Clears the message a failed clone attempt may have left.
        _viewModel.StatusText = string.Empty;
        _captions.QueueRefresh();
        _titles.QueueTitleSync();
    }

    private void ApplyZoomToClone(FloatGroup clone, double zoom)
    {
        foreach (var panel in DockFloatNavigator.EnumerateLayoutPanels(clone))
        {
            var zoomViewModel = _hosted.Resolve(panel)?.ZoomViewer;
            if (zoomViewModel != null)
                zoomViewModel.Zoom = zoom;
        }
    }

    /// <summary>
    /// Names the panel after the view so TryActivateDocument can match it by name; without
    /// floatSize the panel's FloatSize is left unset.
    /// </summary>
    public LayoutPanel CreateLayoutPanel(NativeWpfView view, Size? floatSize = null)
    {
        var layoutPanel = new LayoutPanel
        {
            Name         = view.PanelName,
            BindableName = view.PanelName,
            Caption      = view.Caption
        };
        if (floatSize is { } size)
            layoutPanel.FloatSize = size;
        MergingProperties.SetElementMergingBehavior(layoutPanel, ElementMergingBehavior.InternalWithInternal);
        DesktopFloatingBehavior.ApplyChromeFont(layoutPanel);
        BindHostedPanel(layoutPanel, view);
        return layoutPanel;
    }

    /// <summary>
    /// Registers the view, copies PanelName into both name properties and stores the view in Tag.
    /// The content is replaced only when it differs.
    /// </summary>
    public void BindHostedPanel(LayoutPanel panel, NativeWpfView view)
    {
        _hosted.Track(view);
        panel.Name         = view.PanelName;
        panel.BindableName = view.PanelName;
        panel.Tag          = view;

        if (!ReferenceEquals(panel.Content, view.Content))
            panel.Content = view.Content;

        // A caption provider gets a one-way binding to PanelCaption; otherwise the view's caption
        // is used, but only if the panel has no text caption yet.
        if (view.ViewModel is IPanelCaptionProvider captionProvider)
        {
            System.Windows.Data.BindingOperations.SetBinding(
                panel,
                BaseLayoutItem.CaptionProperty,
                new System.Windows.Data.Binding(nameof(IPanelCaptionProvider.PanelCaption))
                {
                    Source = captionProvider,
                    Mode   = System.Windows.Data.BindingMode.OneWay
                });
        }
        else if (string.IsNullOrWhiteSpace(panel.Caption as string))
        {
            panel.Caption = view.Caption;
        }

        if (view.ViewModel is IWpfHostAware hostAware)
            hostAware.IsWpfHosted = true;

        // Symbol view models also become the panel's DataContext and get a selector holding both
        // caption templates from the window's resources.
        if (view.ViewModel is SymbolViewModel symbolVM)
        {
            panel.DataContext         = symbolVM;
            panel.CaptionTemplate     = _window.FindResource("DataTemplate.LayoutPanel.Caption") as System.Windows.DataTemplate;
            panel.TabCaptionTemplate  = _window.FindResource("DataTemplate.LayoutPanel.TabCaption") as System.Windows.DataTemplate;
            panel.CaptionTemplateSelector = new DockCaptionTemplateSelector
            {
                CaptionTemplate    = panel.CaptionTemplate,
                TabCaptionTemplate = panel.TabCaptionTemplate
            };
        }
        else if (view.ViewModel is IContextHostClient)
        {
            panel.CaptionTemplate = _window.FindResource("DataTemplate.LayoutPanel.Caption") as System.Windows.DataTemplate;
        }

        if (view.Content is ZoomViewer zoomViewer)
            zoomViewer.Style = (System.Windows.Style)_window.FindResource("ZoomViewer.Style.NoControls");

        // The control box is rebuilt on every bind, replacing whatever it held.
        RebuildPanelControlBox(panel, view);
        EnsureLeafCaptionVisible(panel);
    }

    /// <summary>
    /// A named group only has a blank BindableName filled from Name. An unnamed group gets "fg"
    /// plus the GUID's 32 hex digits without dashes for both properties.
    /// </summary>
    public static void EnsureFloatGroupName(FloatGroup group)
    {
        if (!string.IsNullOrEmpty(group.Name))
        {
            if (string.IsNullOrEmpty(group.BindableName))
                group.BindableName = group.Name;
            return;
        }

        var name = "fg" + Guid.NewGuid().ToString("N");
        group.Name = name;
        group.BindableName = name;
    }

    /// <summary>
    /// Builds a fresh horizontal strip that holds the settings popup if the view has one; the
    /// control box is shown even when the strip is empty.
    /// </summary>
    private void RebuildPanelControlBox(LayoutPanel panel, NativeWpfView view)
    {
        var controlPanel = new System.Windows.Controls.StackPanel
        {
            Orientation = System.Windows.Controls.Orientation.Horizontal,
            VerticalAlignment = VerticalAlignment.Center,
            Margin = new Thickness(4, 0, 4, 0)
        };

        TryAddSettingsView(controlPanel.Children, view);
        panel.ControlBoxContent = controlPanel;
        panel.ShowControlBox    = true;
    }

    /// <summary>
    /// Locked composed workspaces are left untouched. Otherwise the control box is shown, but the
    /// caption is forced on only outside a float group or in a group that isn't composed; panels in
    /// an unlocked composed workspace keep their caption setting.
    /// </summary>
    private static void EnsureLeafCaptionVisible(LayoutPanel panel)
    {
        var floatGroup = DockFloatNavigator.FindFloatGroup(panel);
        if (floatGroup != null && WorkspaceLock.GetIsLocked(floatGroup) && DockFloatNavigator.IsComposedWorkspace(floatGroup))
            return;

        panel.ShowControlBox = true;
        if (floatGroup == null || !DockFloatNavigator.IsComposedWorkspace(floatGroup))
            panel.ShowCaption = true;
    }

    /// <summary>
    /// With desktop floating, chrome is applied through the callback at Loaded priority; in
    /// contained mode the scroll extent is recomputed at once.
    /// </summary>
    private void AfterFloatAdded()
    {
        if (DeferFloatWindows)
            return;

        if (DesktopFloating.GetIsEnabled(_dockManager))
        {
            _window.Dispatcher.BeginInvoke(() => ApplyDesktopChrome?.Invoke(), System.Windows.Threading.DispatcherPriority.Loaded);
        }
        else
        {
            _scroll.UpdateContainedScrollExtent();
        }
    }

    /// <summary>
    /// Activates now and again at Loaded priority, because the floating window that ActivateFloat
    /// looks up may not exist until layout runs.
    /// </summary>
    private void BringNewFloatToFront(LayoutPanel panel, FloatGroup floatGroup)
    {
        ActivateFloat(panel, floatGroup);
        _window.Dispatcher.BeginInvoke(
            () => ActivateFloat(panel, floatGroup),
            System.Windows.Threading.DispatcherPriority.Loaded);
    }

    /// <summary>
    /// Activates the panel, raises group and panel, and activates the window hosting the panel only
    /// when it is a separate window from the main one.
    /// </summary>
    private void ActivateFloat(LayoutPanel panel, FloatGroup floatGroup)
    {
        _dockManager.DockController.Activate(panel);
        _dockManager.BringToFront(floatGroup);
        _dockManager.BringToFront(panel);
        var floatingWindow = Window.GetWindow(panel);
        if (floatingWindow != null && !ReferenceEquals(floatingWindow, _window))
            floatingWindow.Activate();
    }

    /// <summary>
    /// Nested float groups and unknown item types give null and are dropped. DocumentGroup and
    /// TabbedGroup are matched before LayoutGroup so each clone keeps its own group type.
    /// </summary>
    private BaseLayoutItem? CloneItem(BaseLayoutItem item)
    {
        return item switch
        {
            FloatGroup => null,
            LayoutPanel panel => TryClonePanel(panel),
            DocumentGroup group => CloneGroup(group, new DocumentGroup()),
            TabbedGroup tabs => CloneGroup(tabs, new TabbedGroup()),
            LayoutGroup layout => CloneGroup(layout, new LayoutGroup()),
            _ => null
        };
    }

    /// <summary>
    /// Copies orientation, caption location and item size, then clones children recursively. The
    /// selected index is recounted on the clone because dropped children shift positions: with tabs
    /// A, B, C, C selected and B not clonable, C ends at index 1.
    /// </summary>
    private LayoutGroup? CloneGroup(LayoutGroup source, LayoutGroup clone)
    {
        clone.Orientation = source.Orientation;
        clone.CaptionLocation = source.CaptionLocation;
        CopyItemSize(source, clone);

        var selected = source.SelectedItem;
        var selectedIndex = 0;
        foreach (BaseLayoutItem child in source.Items)
        {
            var cloned = CloneItem(child);
            if (cloned == null)
                continue;
            clone.Items.Add(cloned);
            if (ReferenceEquals(child, selected))
                selectedIndex = clone.Items.Count - 1;
        }

        // An empty group returns null, so its parent drops it too; if the selected child was
        // dropped, index 0 is selected.
        if (clone.Items.Count == 0)
            return null;
        clone.SelectedTabIndex = selectedIndex;
        return clone;
    }

    private LayoutPanel? TryClonePanel(LayoutPanel source)
    {
        // Panels with no registered view cannot be cloned.
        var sourceView = _hosted.Resolve(source);
        if (sourceView == null)
            return null;

        // A new view is created from the component name instead of copying the source view. If
        // creation fails, or hands back a copy already open (singleton or at its cap), the panel
        // is skipped.
        var clone = _viewModel.TryCreateView(sourceView.ComponentId.Name);
        if (clone == null || _hosted.Views.Contains(clone))
            return null;

        var panel = CreateLayoutPanel(clone);
        CopyItemSize(source, panel);
        // Only the copied ItemWidth and ItemHeight size the panel inside the cloned group.
        panel.ClearValue(BaseLayoutItem.FloatSizeProperty);
        return panel;
    }

    private static void CopyItemSize(BaseLayoutItem source, BaseLayoutItem target)
    {
        target.ItemWidth  = source.ItemWidth;
        target.ItemHeight = source.ItemHeight;
    }

    /// <summary>
    /// Three sources are tried in order. First the desktop floating window's actual size when above
    /// 1 by 1, then the contained bounds relative to the manager's parent. Next the group's
    /// FloatSize when above 1 by 1, and finally 640 by 480.
    /// </summary>
    private Size GetFloatSize(FloatGroup source)
    {
        if (DesktopFloating.GetIsEnabled(_dockManager))
        {
            var window = DockFloatNavigator.GetFloatingWindow(source, _window);
            if (window != null && window.ActualWidth > 1 && window.ActualHeight > 1)
                return new Size(window.ActualWidth, window.ActualHeight);
        }

        var hostElement = _dockManager.Parent as FrameworkElement;
        if (DockFloatNavigator.GetContainedFloatBounds(source, _dockManager, hostElement) is { } bounds)
            return bounds.Item2;

        var size = source.FloatSize;
        if (size.Width > 1 && size.Height > 1)
            return size;

        return new Size(DefaultFloatWidth, DefaultFloatHeight);
    }

    private void TryAddSettingsView(System.Windows.Controls.UIElementCollection elements, NativeWpfView view)
    {
        // Views without a settings view add nothing.
        if (view.SettingsView is not { } settingsView)
            return;

        // The popup shows the settings view with the view's view model as its DataContext.
        var popup = new ControlWithPopup
        {
            Style = (System.Windows.Style)_window.FindResource("ControlWithPopup.Style.Preferences.Small"),
            VerticalAlignment = VerticalAlignment.Center,
            Margin = new Thickness(4, 0, 0, 0),
            PopupContent = settingsView,
            DataContext = view.ViewModel
        };
        elements.Add(popup);
    }
}
