using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.Base;
using caltaVan.Context;
using caltaVan.Core.Behaviors;
using caltaVan.Core.Component;

namespace caltaVan.UI.MainWindow.Behaviors;

/// <summary>
/// Connects the <see cref="DockLayoutManager" /> float windows to the shared workspace/symbol
/// caption pipeline: when a float window is renamed, the host's
/// <see cref="ContextHost.WorkspaceName" /> is updated so the handle-strip label reflects it.
/// Unsubscribes its event handlers when disposed.
/// </summary>
/// <param name="coordinator">
/// The caption coordinator for this window, providing <see cref="DockCaptionCoordinator.ContextChanged" />.
/// </param>
public sealed class WorkspaceTitleBehavior : AbstractDisposableBehavior<DockLayoutManager>
{
    private readonly DockCaptionCoordinator _coordinator;

    /// <summary>
    /// Creates the behavior for the given caption coordinator.
    /// </summary>
    /// <param name="coordinator">The window's caption coordinator.</param>
    public WorkspaceTitleBehavior(DockCaptionCoordinator coordinator)
    {
        _coordinator = coordinator ?? throw new ArgumentNullException(nameof(coordinator));
    }

    /// <summary>
    /// Attaches coordinator and layout-manager handlers.
    /// </summary>
    protected override void OnAttach()
    {
        // Each coordinator context change queues a dispatcher sync, so a burst of changes costs
        // one idle pass each, not an immediate relayout per change.
        _coordinator.ContextChanged += QueueTitleSync;
        // Docking and dragging can move panels between float groups, which changes which captions
        // a group shows, so both re-run the title sync.
        AssociatedObject.DockOperationCompleted += OnLayoutChanged;
        AssociatedObject.DockItemDragging += OnLayoutChanged;
        // Applied is a static event, so this subscription outlives the layout manager unless
        // OnDispose removes it.
        WorkspaceTitle.Applied += OnTitleApplied;
    }

    /// <summary>
    /// Releases coordinator and layout-manager subscriptions.
    /// </summary>
    protected override void OnDispose()
    {
        // The static and coordinator subscriptions are removed before the null check, so they are
        // released even when the manager is already gone.
        WorkspaceTitle.Applied -= OnTitleApplied;
        _coordinator.ContextChanged -= QueueTitleSync;

        var manager = AssociatedObject;
        if (manager is null)
            return;

        manager.DockOperationCompleted -= OnLayoutChanged;
        manager.DockItemDragging -= OnLayoutChanged;
    }

    /// <summary>
    /// Queues a title sync of all float groups on the dispatcher.
    /// </summary>
    public void QueueTitleSync()
    {
        var manager = AssociatedObject;
        if (manager is null)
            return;

        // ContextIdle defers the sync until layout and data binding have settled, so float windows
        // and panel hosts created by the same operation exist when titles are read.
        manager.Dispatcher.BeginInvoke(new Action(SyncAllFloatTitles),
            System.Windows.Threading.DispatcherPriority.ContextIdle);
    }

    /// <summary>
    /// Lists every open float group that has at least one open panel, for the workspaces dropdown.
    /// Each entry's caption comes from <see cref="FormatFloatCaption" />.
    /// </summary>
    /// <returns>A snapshot of the open floating workspaces (empty when the manager is detached).</returns>
    public IReadOnlyList<OpenWorkspaceInfo> GetOpenWorkspaces()
    {
        var result = new List<OpenWorkspaceInfo>();
        var manager = AssociatedObject;
        if (manager is null)
            return result;

        foreach (FloatGroup group in manager.FloatGroups)
        {
            if (group.IsClosed)
                continue;

            // A group with only closed panels is left out of the list, even if the group itself is
            // not closed.
            var panels = DockFloatNavigator.EnumerateLayoutPanels(group)
                .Where(static panel => !panel.IsClosed)
                .ToList();
            if (panels.Count == 0)
                continue;

            result.Add(new OpenWorkspaceInfo(group, FormatFloatCaption(group, panels)));
        }

        return result;
    }

    /// <summary>
    /// Renames a float group. When a caption host can rename in-line, its
    /// <see cref="ContextHost.IsRenaming" /> is set instead; otherwise the rename dialog is shown,
    /// prefilled with the group's effective name, and Save applies the new name.
    /// </summary>
    /// <param name="group">The float group to rename (the workspaces-dropdown target).</param>
    public void RenameFloatGroup(FloatGroup group)
    {
        var renameHost = GetRenameHost(group);
        if (renameHost is not null)
        {
            // In-line rename takes precedence over the dialog; the name is then applied by
            // whatever handles IsRenaming, not by this method.
            renameHost.IsRenaming = true;
            return;
        }

        var effective = WorkspaceTitle.GetEffectiveName(group);
        var anchor = Window.GetWindow(AssociatedObject);
        var dialog = new RenameWorkspaceWindow(effective)
        {
            Owner = anchor is null ? null : (DockFloatNavigator.GetFloatingWindow(group, anchor) ?? anchor)
        };
        dialog.ShowDialog();

        // Cancelling leaves the name untouched; only a confirmed dialog reaches ApplyRename.
        if (!dialog.Confirmed)
            return;

        ApplyRename(group, dialog.WorkspaceName);
    }

    /// <summary>
    /// Records the new name for the group through <see cref="WorkspaceTitle.Apply" />.
    /// </summary>
    /// <param name="group">The renamed float group.</param>
    /// <param name="name">The typed name.</param>
    public void ApplyRename(FloatGroup group, string? name)
    {
        // Applying raises WorkspaceTitle.Applied, which reaches OnTitleApplied and refreshes the
        // window title, so nothing is refreshed here directly.
        WorkspaceTitle.Apply(group, name);
    }

    /// <summary>
    /// A group's name was applied: recompute its float window title through <see cref="ApplyFloatTitle" />.
    /// </summary>
    /// <param name="group">The float group whose effective name changed.</param>
    private void OnTitleApplied(FloatGroup group) => ApplyFloatTitle(group);

    /// <summary>
    /// Brute-force title sync: applies titles to every open float group.
    /// </summary>
    public void SyncAllFloatTitles()
    {
        var manager = AssociatedObject;
        if (manager is null)
            return;

        foreach (var floatGroup in manager.FloatGroups)
        {
            if (floatGroup.IsClosed)
                continue;

            ApplyFloatTitle(floatGroup);
        }
    }

    /// <summary>
    /// Resolves a float group's effective name, syncs the handle-strip label on the group's caption
    /// host (or on every panel host inside), and refreshes the float window's title.
    /// </summary>
    /// <param name="group">The float group whose title should be synced.</param>
    public void ApplyFloatTitle(FloatGroup group)
    {
        // The effective name may be empty; it is still written to the hosts so a cleared name also
        // clears their label.
        var effective = WorkspaceTitle.GetEffectiveName(group);
        var groupHost = DockCaption.GetHost(group);
        // A group-level host wins; per-panel hosts are only updated when the group has none, so a
        // label is never set twice.
        if (groupHost is not null)
        {
            groupHost.WorkspaceName = effective;
        }
        else
        {
            foreach (var panel in DockFloatNavigator.EnumerateLayoutPanels(group))
            {
                var host = DockCaption.GetHost(panel);
                if (host is not null)
                    host.WorkspaceName = effective;
            }
        }

        var anchor = Window.GetWindow(AssociatedObject);
        // With no owning window the title call receives null and does nothing, while the host
        // labels above were still updated.
        ApplyFloatWindowTitle(anchor is null ? null : DockFloatNavigator.GetFloatingWindow(group, anchor), GetFloatTitle(group));
    }

    /// <summary>
    /// The float window title: the caption from <see cref="FormatFloatCaption" /> when any open panel
    /// is present, empty otherwise.
    /// </summary>
    public string GetFloatTitle(FloatGroup group)
    {
        var panels = DockFloatNavigator.EnumerateLayoutPanels(group)
            .Where(static panel => !panel.IsClosed)
            .ToList();
        // An empty title here makes ApplyFloatWindowTitle keep the previous window title rather
        // than blank it.
        return panels.Count > 0 ? FormatFloatCaption(group, panels) : string.Empty;
    }

    /// <summary>
    /// Writes the title to the window only when it is non-blank and differs from the current one.
    /// </summary>
    public static void ApplyFloatWindowTitle(Window? window, string title)
    {
        if (window is null || string.IsNullOrWhiteSpace(title))
            return;

        // Ordinal comparison avoids reassigning an identical title and the redraw it would
        // trigger.
        if (!string.Equals(window.Title, title, StringComparison.Ordinal))
            window.Title = title;
    }

    /// <summary>
    /// Finds the host that renames in-line: the group's own caption host, else the first panel host
    /// that shows the workspace caption.
    /// </summary>
    private static ContextHost? GetRenameHost(FloatGroup group)
    {
        var groupHost = DockCaption.GetHost(group);
        if (groupHost is not null)
            return groupHost;

        // A caption-bearing host lets its handle strip rename in-line.
        foreach (var panel in DockFloatNavigator.EnumerateLayoutPanels(group))
        {
            var host = DockCaption.GetHost(panel);
            // Panel hosts that hide the workspace caption are skipped, because in-line rename
            // happens in that caption.
            if (host is not null && host.ShowWorkspaceCaption)
                return host;
        }

        return null;
    }

    /// <summary>
    /// The sender and event arguments are ignored; any layout change triggers a full sync.
    /// </summary>
    private void OnLayoutChanged(object? sender, System.EventArgs e) => QueueTitleSync();

    /// <summary>
    /// Builds the display caption for a float group from the symbol and link group of its context host
    /// and either the group's effective name or the open-panel titles.
    /// </summary>
    /// <remarks>
    /// The host is the group's own caption host, else the first panel's caption host, else the first
    /// panel whose data context is a <see cref="IContextHostClient" /> with a host.
    /// </remarks>
    private static string FormatFloatCaption(FloatGroup group, IReadOnlyList<LayoutPanel> panels)
    {
        var host = DockCaption.GetHost(group);
        if (host is null)
        {
            // First panel with a caption host supplies symbol and link group; later panels are not
            // consulted.
            foreach (var panel in panels)
            {
                host = DockCaption.GetHost(panel);
                if (host is not null)
                    break;
            }
        }

        // Last resort: a panel view model exposing its own context host, for panels without a
        // caption host.
        if (host is null)
        {
            foreach (var panel in panels)
            {
                if (panel.DataContext is IContextHostClient client && client.ContextHost is { } clientHost)
                {
                    host = clientHost;
                    break;
                }
            }
        }

        var pageTitles = new List<string>();
        var effectiveName = WorkspaceTitle.GetEffectiveName(group);
        // A non-empty workspace name replaces the panel titles entirely; e.g. a group named
        // "Scalp" with panels "Level 2" and "Chart" yields only "Scalp".
        if (effectiveName.Length > 0)
        {
            pageTitles.Add(effectiveName);
        }
        else
        {
            foreach (var panel in panels)
            {
                var title = GetPanelTitle(panel);
                if (title.Length > 0)
                    pageTitles.Add(title);
            }
        }

        // Symbol and link group are passed as null when no host is found in any of the three
        // places.
        return OpenWorkspaceCaption.Format(host?.Symbol, host?.LinkGroup, pageTitles);
    }

    private static string GetPanelTitle(LayoutPanel panel)
    {
        // Only string captions count; a non-string Caption falls through to the tagged view's
        // caption.
        if (panel.Caption is string caption && !string.IsNullOrWhiteSpace(caption))
            return caption.Trim();

        // The tagged caption is returned untrimmed, unlike the panel caption above.
        if (panel.Tag is NativeWpfView tagged && !string.IsNullOrWhiteSpace(tagged.Caption))
            return tagged.Caption;

        return string.Empty;
    }
}
