/*
 * Keeps the caption chrome of a DevExpress dock layout in step with its tree. Dock operations and
 * closed items queue one Refresh on the dispatcher. Refresh walks the main root and every float
 * group, gives one ContextHost to each qualifying group and to each loose hostable panel, and
 * clears hosts from items it no longer manages. Link letters are remembered per view model in
 * _letters, so they outlive a host and are pushed down to each panel's view. Float groups with
 * zoom viewers share their host's zoom view model, which fans out to every member. Wheel and key
 * preview handlers on the manager and on floating windows route zoom input. Suspend and Resume
 * nest a counter that holds refreshes back, and Detach unhooks everything.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using caltaVan.Context;
using caltaVan.Controls;
using caltaVan.Core;
using caltaVan.Core.Component;
using caltaVan.Services;
using caltaVan.ViewModels;
using caltaVan.Views;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.Base;

namespace caltaVan.UI.MainWindow;

/// <summary>
/// Owns caption chrome derived from the Dock tree: qualifying groups and loose symbol panels become
/// ContextHosts with linking and title text, and Floating chart groups share one header zoom cluster
/// that drives every ZoomViewer member at once.
/// </summary>
public sealed class DockCaptionCoordinator
{
    /// <summary>
    /// Source of the layout tree, the dock events that trigger refreshes, the dispatcher and the
    /// shell window.
    /// </summary>
    private readonly DockLayoutManager _manager;
    private readonly IContextMessageBus _bus;
    private readonly ISymbolTitleService _symbolTitles;
    private readonly DataTemplate _groupCaptionTemplate;
    private readonly DataTemplate _leafCaptionTemplate;
    private readonly DataTemplate _tabCaptionTemplate;
    private readonly DockCaptionTemplateSelector _captionTemplateSelector;
    private readonly DockCaptionTemplateSelector _tabCaptionTemplateSelector;
    /// <summary>
    /// Fallback that ResolveView uses when a panel's Tag is not a NativeWpfView. It may be null,
    /// and then such panels have no view.
    /// </summary>
    private readonly Func<LayoutPanel, NativeWpfView?>? _resolveView;
    /// <summary>
    /// One host per managed item, which is a group or a panel. Any key missing from a Refresh's
    /// managed set is cleared at the end of that Refresh.
    /// </summary>
    private readonly Dictionary<BaseLayoutItem, ContextHost> _hosts = new();
    /// <summary>
    /// Last known link letter for each view model that has been a host child. Entries outlive their
    /// host, so a view model moved into a new container keeps its letter through InheritLetter.
    /// </summary>
    private readonly Dictionary<object, string> _letters = new();
    /// <summary>
    /// Views whose own zoom follows a float host's shared zoom. A key here also means
    /// OnSharedZoomChanged is subscribed on that host's ZoomViewer.
    /// </summary>
    private readonly Dictionary<ContextHost, List<NativeWpfView>> _zoomMembers = new();
    /// <summary>
    /// At most one caption provider per host, subscribed for PanelCaption changes.
    /// </summary>
    private readonly Dictionary<ContextHost, IPanelCaptionProvider> _captionProviders = new();
    /// <summary>
    /// Windows other than the shell that carry the wheel and key handlers. The set makes sure each
    /// is hooked once and lets Detach unhook them all.
    /// </summary>
    private readonly HashSet<Window> _zoomWindows = new();
    /// <summary>
    /// True from the moment QueueRefresh posts until FlushRefresh runs, so a burst of dock events
    /// yields a single Refresh.
    /// </summary>
    private bool _refreshQueued;
    private bool _detached;
    /// <summary>
    /// Nesting depth of Suspend calls. While it is above zero, queued refreshes do nothing.
    /// </summary>
    private int _suspendCount;
    private bool _zoomInputAttached;

    /// <summary>
    /// Raised when a host's Symbol or LinkGroup changes, or when a tracked provider's caption
    /// changes.
    /// </summary>
    public event Action? ContextChanged;

    /// <summary>
    /// The optional templates and symbolTitles are stored with null-forgiving operators.
    /// SyncPanelCaptionTemplate checks the templates for null before using them.
    /// </summary>
    public DockCaptionCoordinator(
        DockLayoutManager manager,
        IContextMessageBus bus,
        DataTemplate groupCaptionTemplate,
        DataTemplate? leafCaptionTemplate = null,
        DataTemplate? tabCaptionTemplate = null,
        Func<LayoutPanel, NativeWpfView?>? resolveView = null,
        ISymbolTitleService? symbolTitles = null)
    {
        _manager = manager;
        _bus = bus;
        _symbolTitles = symbolTitles!;
        _groupCaptionTemplate = groupCaptionTemplate;
        _leafCaptionTemplate = leafCaptionTemplate!;
        _resolveView = resolveView;
        _tabCaptionTemplate = tabCaptionTemplate!;
        // Both selectors share the same leaf and tab templates. The second differs only by
        // ForceTabTemplate and is assigned as the panels' tab caption selector.
        _captionTemplateSelector = new DockCaptionTemplateSelector
        {
            CaptionTemplate = leafCaptionTemplate,
            TabCaptionTemplate = tabCaptionTemplate,
        };
        _tabCaptionTemplateSelector = new DockCaptionTemplateSelector
        {
            CaptionTemplate = leafCaptionTemplate,
            TabCaptionTemplate = tabCaptionTemplate,
            ForceTabTemplate = true,
        };

        // Handlers are hooked at construction, so the manager holds this coordinator until Detach
        // removes them.
        _manager.DockOperationCompleted += OnDockOperationCompleted;
        _manager.DockItemClosed += OnDockItemClosed;
        AttachManagerZoomInput();
    }

    /// <summary>Rebuilds every managed caption: creates and binds hosts for the current tree, clears the rest.</summary>
    public void Refresh()
    {
        if (_detached)
            return;

        // Maps each attach target (a float group or a plain group) to its open panels. The layout
        // root never appears as a key.
        var groups = FindQualifyingGroups();
        var managed = new HashSet<BaseLayoutItem>();
        var hostedPanels = new HashSet<LayoutPanel>();
        // Symbols already displaying their ticker in a group caption do not also show one on the panel tab.
        var captionHiddenVms = new HashSet<caltaVan.Core.SymbolViewModel>();
        // Collects only symbols that share a host with at least one other distinct symbol.
        var groupedVms = new HashSet<caltaVan.Core.SymbolViewModel>();

        foreach (var (group, panels) in groups)
        {
            var visual = GetChromeVisual(group);
            if (visual == ChromeVisual.None && group is FloatGroup && panels.Count >= 2)
                visual = ChromeVisual.FloatCaption;
            // Tabbed groups get no host. Their panels are not marked as hosted, so the second loop
            // gives each of them its own host.
            if (visual == ChromeVisual.None || visual == ChromeVisual.TabControlBox)
                continue;

            // Hostable view models of the group, with the selected panel's view model first.
            var members = GetHostMembers(group, panels);
            ApplyHost(group, members, visual);
            managed.Add(group);

            var groupedSymbols = new HashSet<caltaVan.Core.SymbolViewModel>();
            foreach (var panel in panels)
            {
                hostedPanels.Add(panel);
                if (GetViewModel(panel) is caltaVan.Core.SymbolViewModel vm)
                    groupedSymbols.Add(vm);
            }

            // For example, a float holding one symbol chart and one non-symbol client has one
            // grouped symbol. Its symbol is still hidden from the panel caption, because it is a
            // host member, but IsGroupedWithOtherSymbol stays false.
            var useGroupCaption = groupedSymbols.Count >= 2;
            foreach (var vm in members.OfType<caltaVan.Core.SymbolViewModel>())
                captionHiddenVms.Add(vm);
            if (useGroupCaption)
            {
                foreach (var vm in groupedSymbols)
                    groupedVms.Add(vm);
            }
        }

        // Second pass over every panel in the tree, including panels inside tabbed or
        // non-qualifying groups.
        foreach (var item in EnumerateItems())
        {
            if (item is not LayoutPanel panel)
                continue;

            SyncPanelCaptionTemplate(panel);
            var tag = GetViewModel(panel);
            if (tag == null || !IsHostable(tag))
                continue;

            // A panel inside a hosted group loses its own attached host and picker. Its _hosts
            // entry, if any, is cleared below because the panel is not added to managed.
            if (hostedPanels.Contains(panel))
            {
                DockCaption.SetHost(panel, null);
                RemoveLinkPicker(panel);
                if (tag is caltaVan.Core.SymbolViewModel svm)
                {
                    svm.HideSymbolFromCaption = captionHiddenVms.Contains(svm);
                    svm.IsGroupedWithOtherSymbol = groupedVms.Contains(svm);
                }
            }
            else
            {
                // A loose panel gets a host with itself as the single member. None is passed
                // because group visuals apply only to LayoutGroup items.
                ApplyHost(panel, new List<object> { tag }, ChromeVisual.None);
                managed.Add(panel);
                if (tag is caltaVan.Core.SymbolViewModel solo)
                {
                    solo.HideSymbolFromCaption = false;
                    solo.IsGroupedWithOtherSymbol = false;
                }
            }
        }

        // ToList takes a snapshot because ClearHost removes entries from _hosts.
        foreach (var stale in _hosts.Keys.Except(managed).ToList())
            ClearHost(stale);
    }

    public void QueueRefresh()
    {
        // Loaded priority runs after queued binding and render work, so the tree is read once
        // pending dock changes have settled.
        if (_detached || _suspendCount > 0 || _refreshQueued)
            return;

        _refreshQueued = true;
        _manager.Dispatcher.BeginInvoke(new Action(FlushRefresh), DispatcherPriority.Loaded);
    }

    public void Suspend()
    {
        // Suspend does not cancel a refresh that is already queued; FlushRefresh checks the
        // counter again.
        _suspendCount++;
    }

    public void Resume()
    {
        // The count never drops below zero. Every Resume that leaves it at zero queues a refresh,
        // including an unbalanced one.
        if (_suspendCount > 0)
            _suspendCount--;
        if (_suspendCount == 0)
            QueueRefresh();
    }

    /// <summary>Moves a surviving host onto a replacement container.</summary>
    public void RemapHost(BaseLayoutItem from, BaseLayoutItem to)
    {
        // The host keeps its children and its link letter. The next Refresh re-evaluates the new
        // container.
        if (ReferenceEquals(from, to))
            return;
        if (!_hosts.Remove(from, out var host))
            return;

        _hosts[to] = host;
        DockCaption.SetHost(from, null);
        DockCaption.SetHost(to, host);
    }

    public void Detach()
    {
        if (_detached)
            return;

        // From here on Refresh, QueueRefresh and FlushRefresh return at once; a second Detach does
        // nothing.
        _detached = true;
        _manager.DockOperationCompleted -= OnDockOperationCompleted;
        _manager.DockItemClosed -= OnDockItemClosed;
        DetachManagerZoomInput();
        // Each ClearHost disposes its host and strips the chrome from its item.
        foreach (var item in _hosts.Keys.ToList())
            ClearHost(item);
    }

    /// <summary>
    /// Records the link group a newly created symbol should start in, before its host exists.
    /// </summary>
    public void RememberLinkGroup(object viewModel, string letter)
    {
        // The letter is stored even when no host holds the view model yet. ApplyHost picks it up
        // later through InheritLetter.
        var normalized = ContextGroups.Normalize(letter);
        _letters[viewModel] = normalized;
        foreach (var host in _hosts.Values)
        {
            foreach (var child in host.Children)
            {
                if (ReferenceEquals(child, viewModel))
                {
                    // Setting the letter on a host that already holds the view model relinks every
                    // sibling in that host, because CaptureLetters copies the host letter to all
                    // children. The break only leaves the child loop, so other hosts are still
                    // checked.
                    host.LinkGroup = normalized;
                    CaptureLetters(host);
                    break;
                }
            }
        }
    }

    /// <summary>Returns the link group remembered for a view model, or the unlinked letter.</summary>
    public string PeekLinkGroup(object viewModel) => _letters.GetValueOrDefault(viewModel, "x");

    private void FlushRefresh()
    {
        // The flag is cleared before the checks, so a refresh requested during this Refresh, or
        // after a suspended flush, can queue again.
        _refreshQueued = false;
        if (_detached || _suspendCount > 0)
            return;
        Refresh();
    }

    private void OnDockOperationCompleted(object? sender, DockOperationCompletedEventArgs e) => QueueRefresh();

    private void OnDockItemClosed(object? sender, ItemEventArgs e) => QueueRefresh();

    private Dictionary<LayoutGroup, List<LayoutPanel>> FindQualifyingGroups()
    {
        var result = new Dictionary<LayoutGroup, List<LayoutPanel>>();
        foreach (var item in EnumerateItems())
        {
            // Auto-hide groups never qualify.
            if (item is not LayoutGroup group || group is AutoHideGroup)
                continue;

            var direct = GetDirectLayoutPanels(group);
            // A group qualifies with at least two open direct panels, at least one of which shows
            // a symbol.
            if (direct.Count < 2 || !direct.Exists(IsSymbolPanel))
                continue;

            // Any group inside a float resolves to that float, so nested groups in one floating
            // window share a single host.
            var attachTarget = GetAttachTarget(group);
            if (ReferenceEquals(attachTarget, _manager.LayoutRoot))
                continue;

            // For floats, all open descendant panels are collected. For example, a float with two
            // document groups of two panels each maps to all four panels; when the second group
            // resolves to the same float, no new panels are added.
            var panels = attachTarget is FloatGroup ? GetDescendantLayoutPanels(attachTarget) : direct;

            if (result.TryGetValue(attachTarget, out var existing))
            {
                foreach (var panel in panels)
                {
                    if (!existing.Contains(panel))
                        existing.Add(panel);
                }

                continue;
            }

            result[attachTarget] = panels;
        }

        return result;
    }

    private IEnumerable<BaseLayoutItem> EnumerateItems()
    {
        // Pre-order: each item comes before its children, the main root first and then each float
        // group.
        if (_manager.LayoutRoot is { } root)
        {
            foreach (var chrome in EnumerateSubtree(root))
                yield return chrome;
        }

        foreach (var floatGroup in _manager.FloatGroups)
        {
            foreach (var chrome in EnumerateSubtree(floatGroup))
                yield return chrome;
        }
    }

    private static IEnumerable<BaseLayoutItem> EnumerateSubtree(BaseLayoutItem item)
    {
        yield return item;

        if (item is not LayoutGroup group)
            yield break;

        foreach (var child in group.Items)
        {
            foreach (var chrome in EnumerateSubtree(child))
                yield return chrome;
        }
    }

    /// <summary>Float chrome spans the whole float window because children may wrap in document groups.</summary>
    private static LayoutGroup GetAttachTarget(LayoutGroup group)
    {
        for (var current = (BaseLayoutItem?)group; current != null; current = current.Parent)
        {
            if (current is FloatGroup floatGroup)
                return floatGroup;
        }

        return group;
    }

    /// <summary>
    /// Never returns None; loose panels get None from Refresh instead.
    /// </summary>
    private static ChromeVisual GetChromeVisual(LayoutGroup group) => group switch
    {
        FloatGroup => ChromeVisual.FloatCaption,
        TabbedGroup => ChromeVisual.TabControlBox,
        _ => ChromeVisual.GroupBox,
    };

    private void SyncPanelCaptionTemplate(LayoutPanel panel)
    {
        // Only symbol panels have their caption templates managed.
        if (GetViewModel(panel) is not caltaVan.Core.SymbolViewModel)
            return;

        // The leaf template overwrites the panel's template, but an existing tab template on the
        // panel is kept. The coordinator's tab template only fills a null one.
        if (_leafCaptionTemplate != null)
            panel.CaptionTemplate = _leafCaptionTemplate;

        var tabTemplate = panel.TabCaptionTemplate ?? _tabCaptionTemplate;
        if (tabTemplate != null)
            panel.TabCaptionTemplate = tabTemplate;

        panel.CaptionTemplateSelector = _captionTemplateSelector;
        panel.TabCaptionTemplateSelector = _tabCaptionTemplateSelector;
    }

    private static List<LayoutPanel> GetDescendantLayoutPanels(LayoutGroup group)
    {
        var panels = new List<LayoutPanel>();
        foreach (var child in EnumerateSubtree(group))
        {
            // Closed panels are excluded here and in the direct variant, so they never count
            // toward qualification or host membership.
            if (child is LayoutPanel panel && !panel.IsClosed)
                panels.Add(panel);
        }

        return panels;
    }

    private static List<LayoutPanel> GetDirectLayoutPanels(LayoutGroup group)
    {
        var panels = new List<LayoutPanel>();
        foreach (var child in group.Items)
        {
            if (child is LayoutPanel panel && !panel.IsClosed)
                panels.Add(panel);
        }

        return panels;
    }

    private List<object> GetHostMembers(LayoutGroup group, List<LayoutPanel> panels)
    {
        var members = new List<object>();
        // The selected panel's view model goes first. That makes it the first letter source in
        // InheritLetter.
        var selectedPanel = GetSelectedLayoutPanel(group);

        if (selectedPanel != null)
        {
            var tag = GetViewModel(selectedPanel);
            if (tag != null && IsHostable(tag))
                members.Add(tag);
        }

        foreach (var panel in panels)
        {
            var tag = GetViewModel(panel);
            // Contains removes duplicates when two panels share a view model.
            if (tag != null && IsHostable(tag) && !members.Contains(tag))
                members.Add(tag);
        }

        return members;
    }

    private static LayoutPanel? GetSelectedLayoutPanel(LayoutGroup group)
    {
        // When the selected item is itself a group, the search looks one level down into that
        // group's selection.
        return group.SelectedItem is LayoutPanel selectedPanel
            ? selectedPanel
            : (group.SelectedItem as LayoutGroup)?.SelectedItem as LayoutPanel;
    }

    private void ApplyHost(BaseLayoutItem item, IReadOnlyList<object> members, ChromeVisual visual)
    {
        // Hosts are reused per item across refreshes. A new host is subscribed here and
        // unsubscribed only in ClearHost.
        var created = !_hosts.TryGetValue(item, out var host);
        if (created || host == null)
        {
            host = new ContextHost(_bus, _symbolTitles);
            host.PropertyChanged += OnHostPropertyChanged;
            _hosts[item] = host;
        }

        if (item is LayoutPanel solo)
        {
            // For a single member that provides a caption, the title is that caption and follows
            // its changes. Otherwise the title is the panel's Caption when it is a string, or
            // empty.
            IPanelCaptionProvider? captionProvider = members.Count == 1
                ? members[0] as IPanelCaptionProvider
                : null;
            host.BaseTitle = captionProvider?.PanelCaption
                ?? solo.Caption as string
                ?? string.Empty;
            TrackCaptionProvider(host, captionProvider);
            SyncPanelCaptionTemplate(solo);
            solo.ShowControlBox = true;
        }
        else
        {
            // Group hosts have no base title, and any provider they tracked is released.
            host.BaseTitle = string.Empty;
            TrackCaptionProvider(host, null);
        }

        // The search box shows when any member accepts a symbol context.
        host.ShowSymbolSearch = members.OfType<IContextReceiver<ISymbolContext>>().Any();
        host.SetChildren(members);
        // Floats share one zoom across their members. Leaf panels go back to their own zoom. Other
        // groups leave zoom alone.
        if (item is FloatGroup floatGroup)
        {
            BindSharedZoom(floatGroup, host);
            EnsureZoomInputWindow(floatGroup);
        }
        else if (item is LayoutPanel leafPanel)
        {
            RestoreLeafZoom(leafPanel);
        }
        var letter = ResolveLetter(item, members);
        // A new host always takes the resolved letter. An existing host only takes a linked one,
        // so a rebuild cannot unlink a host whose members resolve to the unlinked letter.
        if (created || ContextGroups.IsLinked(letter))
            host.LinkGroup = letter;
        // Writes the host's final letter back to every child and its view.
        CaptureLetters(host);
        // The host must be attached before ApplyWorkspaceName. Refresh handles groups before
        // panels, so a float's host is already set when its inner panels are processed.
        DockCaption.SetHost(item, host);
        ApplyWorkspaceName(item, host);

        if (item is LayoutGroup visiblyGroup)
            ApplyGroupVisual(visiblyGroup, host, visual);

        EnsureLinkPicker(item, host);

        // Reapply the linked group now and once more after pending layout work has run.
        if (ContextGroups.IsLinked(letter))
        {
            host.LinkGroup = letter;
            // The second assignment at Loaded priority repeats the letter after pending layout
            // work. It is skipped once the coordinator is detached.
            item.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (!_detached && ContextGroups.IsLinked(letter))
                    host.LinkGroup = letter;
            }), DispatcherPriority.Loaded);
        }
    }

    private static void ApplyWorkspaceName(BaseLayoutItem item, ContextHost host)
    {
        var floatGroup = item as FloatGroup ?? FindFloatGroup(item);
        var name = WorkspaceTitle.GetEffectiveName(floatGroup);
        // True for the float itself and for items outside any float, that is, docked in the main
        // window; both show the workspace name.
        var isFloat = item is FloatGroup || floatGroup == null;

        // Only the containing float's caption shows the workspace name when that float has a host of its own.
        if (isFloat || DockCaption.GetHost(floatGroup) == null)
        {
            host.WorkspaceName = name;
            host.ShowWorkspaceCaption = true;
        }
        else
        {
            host.WorkspaceName = string.Empty;
            host.ShowWorkspaceCaption = false;
        }
    }

    private static FloatGroup? FindFloatGroup(BaseLayoutItem item)
    {
        for (var current = item; current != null; current = current.Parent)
        {
            if (current is FloatGroup floatGroup)
                return floatGroup;
        }

        return null;
    }

    private void ApplyGroupVisual(LayoutGroup group, ContextHost host, ChromeVisual visual)
    {
        // Resetting first keeps a change of visual from leaving border or caption settings behind.
        ResetCaptionVisual(group);

        switch (visual)
        {
            // The float caption only gets the host and template. Its border and ShowCaption are
            // left as they are.
            case ChromeVisual.FloatCaption:
                group.Caption = host;
                group.CaptionTemplate = _groupCaptionTemplate;
                break;

            // Any other visual, such as None or TabControlBox, gets only the reset above.
            case ChromeVisual.GroupBox:
                group.Caption = host;
                group.CaptionTemplate = _groupCaptionTemplate;
                group.ShowCaption = true;
                group.GroupBorderStyle = GroupBorderStyle.GroupBox;
                break;
        }
    }

    private void ClearHost(BaseLayoutItem item)
    {
        if (!_hosts.Remove(item, out var host))
            return;

        // Capturing before disposal saves the host's final letter for each child in _letters. That
        // is how a view model keeps its link group when its container dissolves.
        CaptureLetters(host);
        host.PropertyChanged -= OnHostPropertyChanged;
        TrackCaptionProvider(host, null);
        // Unbinding copies the shared zoom back into each member's own view model before the host
        // goes away.
        UnbindSharedZoom(host);
        if (item is FloatGroup floatToDetach)
            FloatZoomSizeSync.Detach(floatToDetach);
        host.Dispose();
        DockCaption.SetHost(item, null);

        if (item is LayoutPanel panel)
        {
            RemoveLinkPicker(panel);
        }
        else if (item is LayoutGroup group)
        {
            ResetVisual(group);
        }
    }

    private void TrackCaptionProvider(ContextHost host, IPanelCaptionProvider? provider)
    {
        if (_captionProviders.TryGetValue(host, out var existing))
        {
            // Re-tracking the same provider is a no-op. A different provider or null unsubscribes
            // the old one first.
            if (ReferenceEquals(existing, provider))
                return;
            existing.PropertyChanged -= OnCaptionProviderPropertyChanged;
            _captionProviders.Remove(host);
        }

        if (provider == null)
            return;

        _captionProviders[host] = provider;
        provider.PropertyChanged += OnCaptionProviderPropertyChanged;
    }

    private void OnCaptionProviderPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // A null or other property name is ignored here, unlike in OnSharedZoomChanged.
        if (e.PropertyName != nameof(IPanelCaptionProvider.PanelCaption)
            || sender is not IPanelCaptionProvider provider)
            return;

        // One provider can be tracked by several hosts; each of them gets the new title.
        foreach (var (host, tracked) in _captionProviders)
        {
            if (ReferenceEquals(tracked, provider))
                host.BaseTitle = provider.PanelCaption;
        }

        ContextChanged?.Invoke();
    }

    private void OnHostPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (sender is not ContextHost host)
            return;
        // A changed link letter flows to every child's remembered letter and view before listeners
        // are told.
        if (e.PropertyName == nameof(ContextHost.LinkGroup))
            CaptureLetters(host);
        if (e.PropertyName is nameof(ContextHost.Symbol) or nameof(ContextHost.LinkGroup))
            ContextChanged?.Invoke();
    }

    private void CaptureLetters(ContextHost host)
    {
        var letter = host.LinkGroup;
        foreach (var child in host.Children)
        {
            _letters[child] = letter;
            SyncViewLinkGroup(child, letter);
        }
    }

    /// <summary>
    /// Finds the first panel whose view shows this view model and stops there. The view's letter is
    /// written only when it differs ordinally.
    /// </summary>
    private void SyncViewLinkGroup(object viewModel, string letter)
    {
        foreach (var item in EnumerateItems())
        {
            if (item is not LayoutPanel panel)
                continue;

            var view = ResolveView(panel);
            if (view?.ViewModel == null || !ReferenceEquals(view.ViewModel, viewModel))
                continue;

            if (!string.Equals(view.LinkGroup, letter, StringComparison.Ordinal))
                view.LinkGroup = letter;

            return;
        }
    }

    /// <summary>
    /// Precedence is as follows. A linked letter remembered for any member wins. Next comes a
    /// linked letter already on any view under the item, normalized. Next comes the first
    /// remembered unlinked letter, then "x" from InheritLetter.
    /// </summary>
    private string ResolveLetter(BaseLayoutItem item, IReadOnlyList<object> members)
    {
        var fromMembers = InheritLetter(members);

        // A live group letter survives item swaps, e.g. a container replacing a LayoutPanel.
        string? fromView = null;
        foreach (var panel in EnumerateItemPanels(item))
        {
            var view = ResolveView(panel);
            if (view != null && ContextGroups.IsLinked(view.LinkGroup))
            {
                fromView = ContextGroups.Normalize(view.LinkGroup);
                break;
            }
        }

        // Prefer a linked letter remembered for the members.
        if (ContextGroups.IsLinked(fromMembers))
            return fromMembers;

        return fromView ?? fromMembers;
    }

    private static IEnumerable<LayoutPanel> EnumerateItemPanels(BaseLayoutItem item)
    {
        // A panel yields only itself. A group yields its open descendant panels. Any other item
        // yields nothing.
        if (item is LayoutPanel panel)
        {
            yield return panel;
            yield break;
        }

        if (item is not LayoutGroup group)
            yield break;

        foreach (var child in GetDescendantLayoutPanels(group))
            yield return child;
    }

    private string InheritLetter(IReadOnlyList<object> members)
    {
        // The first linked letter in member order wins, and the selected panel's member comes
        // first. Failing that, the first remembered letter is used, then "x".
        string? fallback = null;
        foreach (var member in members)
        {
            if (!_letters.TryGetValue(member, out var letter))
                continue;
            if (ContextGroups.IsLinked(letter))
                return letter;
            fallback ??= letter;
        }

        return fallback ?? "x";
    }

    private static void ResetVisual(LayoutGroup group)
    {
        ResetCaptionVisual(group);

        // Only pickers and zoom control views are removed from a stack; other control-box children
        // stay.
        if (group.ControlBoxContent is ContextGroupPicker)
        {
            group.ControlBoxContent = null;
        }
        else if (group.ControlBoxContent is StackPanel stack)
        {
            // Iterating backwards keeps RemoveAt from shifting indexes that have not been visited
            // yet.
            for (var index = stack.Children.Count - 1; index >= 0; index--)
            {
                var child = stack.Children[index];
                if (child is ContextGroupPicker or ZoomViewerControlsView)
                    stack.Children.RemoveAt(index);
            }
        }

        group.ControlBoxContentTemplate = null;
    }

    private static void ResetCaptionVisual(LayoutGroup group)
    {
        // The template is always cleared, but Caption is cleared only when it holds a host, so
        // plain text captions survive.
        group.CaptionTemplate = null;
        if (group.Caption is ContextHost)
            group.Caption = null;

        switch (group)
        {
            case TabbedGroup:
                group.GroupBorderStyle = GroupBorderStyle.Tabbed;
                break;
            // Float borders are left unchanged.
            case FloatGroup:
                break;
            default:
                group.GroupBorderStyle = GroupBorderStyle.NoBorder;
                group.ShowCaption = false;
                break;
        }
    }

    private void BindSharedZoom(FloatGroup group, ContextHost host)
    {
        // Members are the float's views whose content is a ZoomViewer with a view model. Per-panel
        // zoom controls are removed because the host shows one shared cluster.
        var members = new List<NativeWpfView>();
        foreach (var panel in GetDescendantLayoutPanels(group))
        {
            RemoveZoomControls(panel.ControlBoxContent as StackPanel);
            var view = ResolveView(panel);
            if (view?.Content is ZoomViewer && view.ZoomViewer != null)
                members.Add(view);
        }

        host.ShowZoomControls = members.Count > 0;
        RemoveZoomControls(group.ControlBoxContent as StackPanel);
        if (members.Count == 0)
        {
            UnbindSharedZoom(host);
            FloatZoomSizeSync.Detach(group);
            return;
        }

        // On first bind, the shared zoom is seeded from the first member and subscribed. On a
        // rebind, the current shared zoom is kept and only the member list is replaced.
        if (!_zoomMembers.ContainsKey(host))
        {
            host.ZoomViewer.Zoom = members[0].ZoomViewer!.Zoom;
            host.ZoomViewer.PropertyChanged += OnSharedZoomChanged;
        }

        _zoomMembers[host] = members;
        var shell = Window.GetWindow(_manager);
        foreach (var view in members)
        {
            if (view.Content is not ZoomViewer viewer || view.ZoomViewer == null)
                continue;

            // Each viewer is bound to the shared view model, so input on any member drives the
            // whole float. Its own view model is kept in step for later unbinding.
            viewer.SuppressInput = false;
            viewer.BindViewModel(host.ZoomViewer);
            view.ZoomViewer.Zoom = host.ZoomViewer.Zoom;
            TryAttachZoomWindow(Window.GetWindow(view.Content), shell);
        }

        AttachZoomOverlay(group);
        AttachZoomSizeSync(group);
    }

    private void UnbindSharedZoom(ContextHost host)
    {
        // A host that never shared zoom only has its controls hidden.
        if (!_zoomMembers.Remove(host, out var members))
        {
            host.ShowZoomControls = false;
            return;
        }

        host.ZoomViewer.PropertyChanged -= OnSharedZoomChanged;
        host.ShowZoomControls = false;
        // Each member takes the last shared zoom and is rebound to its own view model, so
        // splitting a float keeps its zoom level.
        foreach (var view in members)
        {
            if (view.ZoomViewer != null)
                view.ZoomViewer.Zoom = host.ZoomViewer.Zoom;

            if (view.Content is ZoomViewer viewer)
            {
                viewer.SuppressInput = false;
                viewer.BindViewModel(view.ZoomViewer!);
            }
        }
    }

    private void RestoreLeafZoom(LayoutPanel panel)
    {
        // A leaf panel drives its own zoom viewer again.
        RemoveZoomControls(panel.ControlBoxContent as StackPanel);
        var view = ResolveView(panel);
        if (view?.Content is not ZoomViewer viewer)
            return;
        viewer.SuppressInput = false;
        viewer.BindViewModel(view.ZoomViewer!);
        var shell = Window.GetWindow(_manager);
        TryAttachZoomWindow(Window.GetWindow(view.Content), shell);

        // Inside a float, the float's overlay, size sync and input window are refreshed. Outside a
        // float, the overlay goes on the view's own window.
        var floatGroup = DockFloatNavigator.FindFloatGroup(panel);
        if (floatGroup != null)
        {
            AttachZoomOverlay(floatGroup);
            AttachZoomSizeSync(floatGroup);
            EnsureZoomInputWindow(floatGroup);
            return;
        }

        if (view.ZoomViewer != null)
            FloatZoomOverlay.Attach(Window.GetWindow(view.Content), view.ZoomViewer, shell);
    }

    public ZoomViewerViewModel? GetZoomViewModel(BaseLayoutItem? item)
    {
        // Inside a float, the answer is the host's shared zoom when its controls are shown.
        // Otherwise it is the zoom of the float's single direct panel, and null when the float has
        // several items. Outside a float, it is the panel's own zoom, or null for groups and null
        // items.
        var floatGroup = item as FloatGroup ?? (item != null ? DockFloatNavigator.FindFloatGroup(item) : null);
        if (floatGroup != null)
        {
            if (DockCaption.GetHost(floatGroup) is { } host && host.ShowZoomControls)
                return host.ZoomViewer;

            if (floatGroup.Items.Count == 1 && floatGroup.Items[0] is LayoutPanel only)
                return ResolveView(only)?.ZoomViewer;

            return null;
        }

        return ResolveView(item as LayoutPanel)?.ZoomViewer;
    }

    private void AttachZoomOverlay(FloatGroup group)
    {
        var zoom = GetZoomViewModel(group);
        if (zoom == null)
            return;

        FloatZoomOverlay.Attach(group, zoom, Window.GetWindow(_manager));
    }

    private void AttachZoomSizeSync(FloatGroup group)
    {
        // Without a zoom view model, size sync is detached rather than left on a stale one.
        var zoom = GetZoomViewModel(group);
        if (zoom == null)
        {
            FloatZoomSizeSync.Detach(group);
            return;
        }

        FloatZoomSizeSync.Attach(group, zoom, _manager);
    }

    private static void RemoveZoomControls(StackPanel? stack)
    {
        if (stack == null)
            return;

        // Backwards removal, as in ResetVisual, keeps the indexes valid.
        for (var index = stack.Children.Count - 1; index >= 0; index--)
        {
            if (stack.Children[index] is ZoomViewerControlsView)
                stack.Children.RemoveAt(index);
        }
    }

    private void OnSharedZoomChanged(object? sender, PropertyChangedEventArgs e)
    {
        // A null property name means every property changed, so it is treated like a Zoom change.
        if (e.PropertyName is not (null or nameof(ZoomViewerViewModel.Zoom)) || sender is not ZoomViewerViewModel zoom)
            return;

        // Only hosts whose shared view model raised the event copy its zoom into their member
        // views.
        foreach (var (host, views) in _zoomMembers)
        {
            if (!ReferenceEquals(host.ZoomViewer, zoom))
                continue;
            foreach (var view in views)
            {
                if (view.ZoomViewer != null)
                    view.ZoomViewer.Zoom = zoom.Zoom;
            }
        }
    }

    private void AttachManagerZoomInput()
    {
        if (_zoomInputAttached)
            return;

        _zoomInputAttached = true;
        // handledEventsToo lets the zoom handlers see wheel and key events that child controls
        // already marked handled. The flag prevents adding them twice.
        _manager.AddHandler(System.Windows.Input.Mouse.PreviewMouseWheelEvent,
            new System.Windows.Input.MouseWheelEventHandler(OnZoomWheel), handledEventsToo: true);
        _manager.AddHandler(System.Windows.Input.Keyboard.PreviewKeyDownEvent,
            new System.Windows.Input.KeyEventHandler(OnZoomKey), handledEventsToo: true);
    }

    private void DetachManagerZoomInput()
    {
        if (_zoomInputAttached)
        {
            _zoomInputAttached = false;
            // New delegate instances remove the originals because delegate equality compares
            // target and method.
            _manager.RemoveHandler(System.Windows.Input.Mouse.PreviewMouseWheelEvent,
                new System.Windows.Input.MouseWheelEventHandler(OnZoomWheel));
            _manager.RemoveHandler(System.Windows.Input.Keyboard.PreviewKeyDownEvent,
                new System.Windows.Input.KeyEventHandler(OnZoomKey));
        }

        foreach (var window in _zoomWindows)
        {
            window.RemoveHandler(System.Windows.Input.Mouse.PreviewMouseWheelEvent,
                new System.Windows.Input.MouseWheelEventHandler(OnZoomWheel));
            window.RemoveHandler(System.Windows.Input.Keyboard.PreviewKeyDownEvent,
                new System.Windows.Input.KeyEventHandler(OnZoomKey));
        }

        _zoomWindows.Clear();
    }

    private void EnsureZoomInputWindow(FloatGroup group)
    {
        var shell = Window.GetWindow(_manager);
        // Prefers the navigator's floating window and falls back to the group's visual tree.
        var window = DockFloatNavigator.GetFloatingWindow(group, shell)
                     ?? Window.GetWindow(group);
        if (window == null || !window.IsLoaded)
        {
            // Removing before adding keeps at most one Loaded subscription. A window that exists
            // but is not loaded is still hooked now, and again harmlessly on Loaded.
            group.Loaded -= OnFloatGroupLoadedForZoom;
            group.Loaded += OnFloatGroupLoadedForZoom;
            if (window == null)
                return;
        }

        TryAttachZoomWindow(window, shell);
        AttachZoomOverlay(group);
        AttachZoomSizeSync(group);
    }

    private void OnFloatGroupLoadedForZoom(object sender, RoutedEventArgs e)
    {
        if (sender is not FloatGroup group)
            return;

        // One-shot handler: it unsubscribes itself, then repeats the window, overlay and size-sync
        // setup.
        group.Loaded -= OnFloatGroupLoadedForZoom;
        var shell = Window.GetWindow(_manager);
        TryAttachZoomWindow(DockFloatNavigator.GetFloatingWindow(group, shell) ?? Window.GetWindow(group), shell);
        AttachZoomOverlay(group);
        AttachZoomSizeSync(group);
    }

    private void TryAttachZoomWindow(Window? window, Window? shell)
    {
        // The shell is skipped because the manager's own handlers receive its dock input.
        // HashSet.Add returning false stops a window being hooked twice.
        if (window == null || ReferenceEquals(window, shell) || !_zoomWindows.Add(window))
            return;

        window.AddHandler(System.Windows.Input.Mouse.PreviewMouseWheelEvent,
            new System.Windows.Input.MouseWheelEventHandler(OnZoomWheel), handledEventsToo: true);
        window.AddHandler(System.Windows.Input.Keyboard.PreviewKeyDownEvent,
            new System.Windows.Input.KeyEventHandler(OnZoomKey), handledEventsToo: true);
    }

    private void OnZoomWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
    {
        // Both handlers leave every decision to FloatGroupZoomInput.
        FloatGroupZoomInput.TryHandleWheel(e);
    }

    private void OnZoomKey(object sender, System.Windows.Input.KeyEventArgs e)
    {
        FloatGroupZoomInput.TryHandleKey(e);
    }


    private static void EnsureLinkPicker(BaseLayoutItem item, ContextHost host)
    {
        if (item is LayoutPanel panel)
        {
            // An existing picker is reused and pointed at the new host. A second picker is never
            // added.
            var stack = EnsureControlBoxStack(panel);
            foreach (var child in stack.Children)
            {
                if (child is ContextGroupPicker picker)
                {
                    picker.Host = host;
                    return;
                }
            }

            stack.Children.Add(CreatePicker(host));
            return;
        }

        if (item is not LayoutGroup group)
            return;

        var groupStack = EnsureGroupControlBoxStack(group);
        foreach (var child in groupStack.Children)
        {
            if (child is ContextGroupPicker picker)
            {
                picker.Host = host;
                return;
            }
        }

        groupStack.Children.Add(CreatePicker(host));
        // Groups need ShowControlBox set for the picker to appear.
        group.ShowControlBox = true;
    }

    private static StackPanel EnsureGroupControlBoxStack(LayoutGroup group)
    {
        if (group.ControlBoxContent is StackPanel existingStack)
        {
            existingStack.Orientation = Orientation.Horizontal;
            group.ShowControlBox = true;
            return existingStack;
        }

        var stack = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            VerticalAlignment = VerticalAlignment.Center,
        };

        // A single non-stack element is moved into the new stack. ControlBoxContent is cleared
        // first because a WPF element can have only one logical parent. Non-element content is
        // replaced.
        if (group.ControlBoxContent is UIElement existing)
        {
            group.ControlBoxContent = null;
            stack.Children.Add(existing);
        }

        group.ControlBoxContent = stack;
        group.ShowControlBox = true;
        return stack;
    }

    private static StackPanel EnsureControlBoxStack(LayoutPanel panel)
    {
        if (panel.ControlBoxContent is StackPanel existingStack)
        {
            existingStack.Orientation = Orientation.Horizontal;
            panel.ShowControlBox = true;
            return existingStack;
        }

        var stack = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            VerticalAlignment = VerticalAlignment.Center,
        };

        // Same wrapping as for groups: existing element content is detached, then kept as the
        // stack's first child.
        if (panel.ControlBoxContent is UIElement existing)
        {
            panel.ControlBoxContent = null;
            stack.Children.Add(existing);
        }

        panel.ControlBoxContent = stack;
        panel.ShowControlBox = true;
        return stack;
    }

    private static void RemoveLinkPicker(LayoutPanel panel)
    {
        // The picker may be the whole control box or one child of a stack.
        if (panel.ControlBoxContent is ContextGroupPicker)
        {
            panel.ControlBoxContent = null;
            return;
        }

        if (panel.ControlBoxContent is not StackPanel stack)
            return;

        for (var index = stack.Children.Count - 1; index >= 0; index--)
        {
            if (stack.Children[index] is ContextGroupPicker)
                stack.Children.RemoveAt(index);
        }
    }

    private static ContextGroupPicker CreatePicker(ContextHost host)
    {
        return new ContextGroupPicker
        {
            Host = host,
            Margin = new Thickness(4, 0, 0, 0),
            VerticalAlignment = VerticalAlignment.Center,
        };
    }

    private bool IsSymbolPanel(LayoutPanel panel) => GetViewModel(panel) is caltaVan.Core.SymbolViewModel;

    /// <summary>
    /// Only symbol view models and context host clients get hosts or count as host members.
    /// </summary>
    private static bool IsHostable(object viewModel) =>
        viewModel is caltaVan.Core.SymbolViewModel or IContextHostClient;

    private NativeWpfView? ResolveView(LayoutPanel? panel)
    {
        if (panel == null)
            return null;

        // A NativeWpfView in the Tag takes precedence over the resolver delegate.
        if (panel.Tag is NativeWpfView viewFromTag)
            return viewFromTag;

        return _resolveView?.Invoke(panel);
    }

    private object? GetViewModel(LayoutPanel? panel)
    {
        if (panel == null)
            return null;

        if (ResolveView(panel)?.ViewModel is { } viewModel)
            return viewModel;

        // A ContextHost as DataContext is not a view model, so such a panel reports none.
        return panel.DataContext is ContextHost ? null : panel.DataContext;
    }

    private enum ChromeVisual
    {
        /// <summary>
        /// Used for loose panels, which get no group visual.
        /// </summary>
        None,
        FloatCaption,
        /// <summary>
        /// Tabbed groups map here and are skipped by Refresh.
        /// </summary>
        TabControlBox,
        GroupBox,
    }
}
