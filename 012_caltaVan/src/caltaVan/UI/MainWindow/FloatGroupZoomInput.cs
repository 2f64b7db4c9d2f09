using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Docking;
using caltaVan.Context;
using caltaVan.Controls;
using caltaVan.ViewModels;

namespace caltaVan.UI.MainWindow;

/// <summary>
/// Composed-float zoom input: ctrl+mouse-wheel and ctrl+=/-/0 step the zoom viewer of the
/// float's own context host when that host shows its zoom controls.
/// </summary>
internal static class FloatGroupZoomInput
{
    // Walk from the source to its containing float's ContextHost; only a host that shows its
    // zoom controls counts.
    public static ContextHost? FindComposedZoomHost(DependencyObject? source)
    {
        // The source may itself map to the FloatGroup, so the direct cast is tried before walking
        // up.
        var layoutItem = source?.FindLayoutItem();
        var float1 = layoutItem as FloatGroup ?? layoutItem?.FindFloatGroup();
        var host = float1 is null ? null : DockCaption.GetHost(float1);
        // Docked panels and hosts with zoom controls hidden give null, so their input is left
        // alone.
        return host is { ShowZoomControls: true } ? host : null;
    }

    private static bool IsInsideZoomViewer(DependencyObject? node)
    {
        while (node is not null)
        {
            if (node is ZoomViewer)
                return true;
            node = FloatZoomOverlay.GetTreeParent(node);
        }

        return false;
    }

    /// <summary>
    /// Ctrl+mouse-wheel zoom step for a composed float.
    /// </summary>
    public static bool TryHandleWheel(MouseWheelEventArgs e)
    {
        if (e.Handled || !Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
            return false;
        // Sources the zoom viewer excludes keep their own Ctrl+wheel behaviour.
        if (ZoomViewer.ShouldPreventZoomFromSource(e.OriginalSource as DependencyObject))
            return false;
        var workspaceHost = FindComposedZoomHost(e.OriginalSource as DependencyObject);
        if (workspaceHost is null)
            return false;
        // Wheel input inside a ZoomViewer is left unhandled here.
        if (IsInsideZoomViewer(e.OriginalSource as DependencyObject))
            return false;

        // A zero delta is ignored; only the sign matters, so one notch steps once whatever the
        // delta size.
        var direction = e.Delta > 0 ? 1 : e.Delta < 0 ? -1 : 0;
        // The event is marked handled only when a step actually happened, so a zoom already at its
        // limit lets the wheel reach other handlers.
        if (direction == 0 || !ZoomViewer.TryStepZoom(workspaceHost.ZoomViewer, direction))
            return false;

        e.Handled = true;
        return true;
    }

    /// <summary>
    /// Ctrl+=/-/0 zoom step for a composed float.
    /// </summary>
    public static bool TryHandleKey(KeyEventArgs e)
    {
        if (e.Handled || !Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
            return false;

        var workspaceHost = FindComposedZoomHost(e.OriginalSource as DependencyObject);
        if (workspaceHost is null)
            return false;

        bool stepped;
        switch (e.Key)
        {
            case Key.Add:
            case Key.OemPlus:
                stepped = ZoomViewer.TryStepZoom(workspaceHost.ZoomViewer, 1);
                break;
            case Key.Subtract:
            case Key.OemMinus:
                stepped = ZoomViewer.TryStepZoom(workspaceHost.ZoomViewer, -1);
                break;
            // Ctrl+0 passes direction 0 to TryStepZoom.
            case Key.NumPad0:
            case Key.D0:
                stepped = ZoomViewer.TryStepZoom(workspaceHost.ZoomViewer, 0);
                break;
            default:
                return false;
        }

        if (!stepped)
            return false;

        e.Handled = true;
        return true;
    }
}
