/*
 * Subscribes five handlers to the DockLayoutManager on attach and removes the same five on
 * dispose. Lock state is kept per FloatGroup through WorkspaceLock: ToggleWorkspaceLock flips it,
 * and ApplyWorkspaceLock writes the matching Allow and caption flags onto the group and its
 * descendants. DockOperationCompleted and DockItemDragging both run ReapplyLockedWorkspaces, so
 * locked groups get their flags rewritten after each dock operation and while dragging. The hint
 * and docking handlers are static and decide only from the float group around the item involved
 * and its lock state. ApplyDesktopConstraints sets one item's flags from the lock of its float
 * group and from DesktopFloating on the manager.
 */
using System.Windows.Threading;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.Base;
using caltaVan.Core.Behaviors;

namespace caltaVan.UI.MainWindow.Behaviors;

// Guards docking around floating workspaces: hiding and docking into a locked or non-floating target are cancelled, and dock hints are restricted while dragging.
public sealed class ComposeGuardBehavior : AbstractDisposableBehavior<DockLayoutManager>
{
    protected override void OnAttach()
    {
        DockLayoutManager target = AssociatedObject;

        target.ShowingDockHints += OnShowingDockHints;
        target.DockItemDocking += OnDockItemDocking;
        // The end of docking shares the DockItemDocking handler, so the same cancel test runs both
        // when docking starts and when it ends.
        target.DockItemEndDocking += OnDockItemDocking;
        target.DockOperationCompleted += OnLayoutChanged;
        target.DockItemDragging += OnLayoutChanged;
    }

    protected override void OnDispose()
    {
        DockLayoutManager? target = AssociatedObject;
        // With no associated object, no handler is removed.
        if (target == null)
        {
            return;
        }

        target.ShowingDockHints -= OnShowingDockHints;
        target.DockItemDocking -= OnDockItemDocking;
        target.DockItemEndDocking -= OnDockItemDocking;
        target.DockOperationCompleted -= OnLayoutChanged;
        target.DockItemDragging -= OnLayoutChanged;
    }

    public void ApplyDesktopConstraints(BaseLayoutItem item)
    {
        // Docking is allowed only while the item's float group is unlocked. Floating and sizing
        // are always on. Hiding is off whenever DesktopFloating is enabled on the manager.
        bool locked = WorkspaceLock.GetIsLocked(DockFloatNavigator.FindFloatGroup(item));
        item.AllowDock = !locked;
        item.AllowDockToCurrentItem = !locked;
        item.AllowFloat = true;
        item.AllowSizing = true;
        item.AllowHide = !DesktopFloating.GetIsEnabled(AssociatedObject);
        // In a locked group every item except the group itself also loses dragging. This method
        // never sets AllowDrag back to true, so an item that is later unlocked keeps false until
        // ApplyWorkspaceLock runs.
        if (locked && !ReferenceEquals(item, DockFloatNavigator.FindFloatGroup(item)))
        {
            item.AllowDrag = false;
        }
    }

    public void ToggleWorkspaceLock(FloatGroup group)
    {
        // An unlocked group can be locked only if it is a composed workspace, but a locked group
        // can always be unlocked. The early return therefore fires only for an unlocked group that
        // is not composed.
        if (!DockFloatNavigator.IsComposedWorkspace(group) && !WorkspaceLock.GetIsLocked(group))
        {
            return;
        }

        WorkspaceLock.SetIsLocked(group, !WorkspaceLock.GetIsLocked(group));
        ApplyWorkspaceLock(group);

        // Replay the flags after the next layout pass so the docking layer picks them up.
        AssociatedObject.Dispatcher.BeginInvoke(() => ApplyWorkspaceLock(group), DispatcherPriority.Loaded);
    }

    // Locking strips the group's children of dragging, docking, captions and closing; the root group keeps its caption.
    public void ApplyWorkspaceLock(FloatGroup group)
    {
        bool locked = WorkspaceLock.GetIsLocked(group);
        foreach (BaseLayoutItem item in DockFloatNavigator.EnumerateDescendants(group))
        {
            // The root is skipped here because it gets its own flags after the loop.
            if (ReferenceEquals(item, group))
            {
                continue;
            }

            item.AllowDrag = !locked;
            item.AllowDock = !locked;
            item.AllowDockToCurrentItem = !locked;
            if (item is LayoutPanel panel)
            {
                panel.ShowCaption = !locked;
                panel.AllowClose = !locked;
            }
            else if (item is LayoutGroup subGroup)
            {
                // A nested group shows its caption only when the workspace is unlocked and the
                // group is drawn as a GroupBox. Groups with other border styles stay captionless
                // even after unlocking.
                subGroup.ShowCaption = !locked && subGroup.GroupBorderStyle == GroupBorderStyle.GroupBox;
            }
        }

        // The root group keeps its caption and can still be dragged, floated and sized.
        group.AllowDrag = true;
        group.AllowDock = !locked;
        group.AllowDockToCurrentItem = !locked;
        group.AllowFloat = true;
        group.AllowSizing = true;
        // This is the same hide rule as in ApplyDesktopConstraints.
        group.AllowHide = !DesktopFloating.GetIsEnabled(AssociatedObject);
        group.ShowCaption = true;
    }

    public void ReapplyLockedWorkspaces()
    {
        DockLayoutManager? target = AssociatedObject;
        if (target == null)
        {
            return;
        }

        foreach (FloatGroup group in target.FloatGroups)
        {
            // Only locked groups are rewritten. Unlocked groups keep whatever flags docking left
            // them with.
            if (WorkspaceLock.GetIsLocked(group))
            {
                ApplyWorkspaceLock(group);
            }
        }
    }

    private void OnLayoutChanged(object? sender, EventArgs e)
    {
        ReapplyLockedWorkspaces();
    }

    private static void OnShowingDockHints(object? sender, ShowingDockHintsEventArgs e)
    {
        // The outcome depends on the float group that contains e.DraggingTarget. If that group is
        // locked, no hints are shown. If it is an unlocked float group, every hint except the four
        // auto-hide ones is shown. If there is no float group, no hints are shown.
        FloatGroup? source = DockFloatNavigator.FindFloatGroup(e.DraggingTarget);
        if (WorkspaceLock.GetIsLocked(source))
        {
            e.HideAll();
            return;
        }

        // Over a floating workspace only the auto-hide hints are removed.
        if (source != null)
        {
            e.Hide(DockHint.AutoHideLeft);
            e.Hide(DockHint.AutoHideRight);
            e.Hide(DockHint.AutoHideTop);
            e.Hide(DockHint.AutoHideBottom);
        }
        else
        {
            // When no float group surrounds the target, every hint is removed.
            e.HideAll();
        }
    }

    private static void OnDockItemDocking(object? sender, DockItemDockingEventArgs e)
    {
        FloatGroup? target = DockFloatNavigator.FindFloatGroup(e.DockTarget);
        // Hiding is always cancelled. Docking is cancelled when the target lies outside any float
        // group or inside a locked one, which matches what the hint filter allows.
        if (e.IsHiding || target == null || WorkspaceLock.GetIsLocked(target))
        {
            e.Cancel = true;
        }
    }
}
