using System.ComponentModel;
using System.Windows.Forms;

namespace caltaVan.Core;

public static class ControlExtensions
{
    /// <summary>True while the control is being edited in the WinForms designer.</summary>
    public static bool IsRunningInDesigner(this Control control)
    {
        if (LicenseManager.UsageMode == LicenseUsageMode.Designtime) return true;

        for (var current = control; current != null; current = current.Parent)
        {
            if (current.Site?.DesignMode == true) return true;
        }
        return false;
    }

    /// <summary>
    /// Runs the action on the control's UI thread: at once when already on it (or before the
    /// control has a window), otherwise queued to it. Does nothing once the control is disposed.
    /// </summary>
    public static void RunOnUiThread(this Control control, Action action)
    {
        if (control == null || action == null || control.IsDisposed) return;

        if (control.IsHandleCreated && control.InvokeRequired)
        {
            control.BeginInvoke(new Action(() =>
            {
                if (!control.IsDisposed) action();
            }));
            return;
        }

        action();
    }
}
