using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;

namespace caltaVan.Core.Behaviors;

// Makes double-click toggle parent node expansion in addition to the default expand button behavior.
public sealed class TreeListToggleExpandOnDoubleClickBehavior : AbstractDisposableBehavior<TreeListView>
{
    public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register(
        nameof(IsEnabled), typeof(bool), typeof(TreeListToggleExpandOnDoubleClickBehavior),
        new PropertyMetadata(true));

    // Allows view-level bindings to disable double-click toggling without detaching the behavior.
    public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }

    // Subscribes to expanded-parent double-clicks once attached.
    protected override void OnAttach() => AssociatedObject.RowDoubleClick += OnRowDoubleClick;

    // Unsubscribes from expanded-parent double-clicks.
    protected override void OnDispose()
    {
        if (AssociatedObject is not null)
            AssociatedObject.RowDoubleClick -= OnRowDoubleClick;

        base.OnDispose();
    }

    // Toggles parent nodes while preserving DevExpress' own double-click handling for leaves.
    private void OnRowDoubleClick(object sender, RowDoubleClickEventArgs e)
    {
        // Right and middle double-clicks, and any after the view is detached, fall through to
        // default handling.
        if (!IsEnabled || e.ChangedButton != MouseButton.Left || AssociatedObject is not { } view)
            return;

        // Clicks on the expand button are left alone so the button does not toggle twice.
        if (e.HitInfo is not TreeListViewHitInfo hitInfo || !hitInfo.InRow || hitInfo.InNodeExpandButton)
            return;

        var node = view.GetNodeByRowHandle(hitInfo.RowHandle);
        // Leaf nodes are not handled, so the event stays unhandled and other double-click handlers
        // still run.
        if (node is null || node.Nodes.Count == 0)
            return;

        node.IsExpanded = !node.IsExpanded;
        // Marking the event handled keeps further double-click processing from acting on the
        // toggled parent.
        e.Handled = true;
    }
}
