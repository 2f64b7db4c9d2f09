using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace caltaVan.Forms
{
    /// <summary>Window helpers the WinForms API does not offer.</summary>
    public static class FormUtils
    {
        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetForegroundWindowNative(IntPtr hWnd);

        /// <summary>Makes the window the foreground window; false when Windows refuses.</summary>
        public static bool SetForegroundWindow(IntPtr handle)
        {
            if (handle == IntPtr.Zero) return false;
            return SetForegroundWindowNative(handle);
        }

        /// <summary>
        /// Shows the form, restores it when minimized and brings it in front of other windows even
        /// when another application is active.
        /// </summary>
        public static void ForceBringToFront(Form form)
        {
            if (form == null || form.IsDisposed) return;

            if (!form.Visible) form.Show();
            if (form.WindowState == FormWindowState.Minimized) form.WindowState = FormWindowState.Normal;

            // Toggling TopMost lifts the window above other applications' windows.
            var topMost = form.TopMost;
            form.TopMost = true;
            form.TopMost = topMost;
            form.BringToFront();
            form.Activate();
            SetForegroundWindow(form.Handle);
        }

        /// <summary>The form the control sits on; null when it sits on none.</summary>
        public static Form FindForm(Control control) => control?.FindForm();
    }
}
