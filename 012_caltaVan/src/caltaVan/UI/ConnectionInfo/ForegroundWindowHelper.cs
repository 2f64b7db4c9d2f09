/*
 * Checks through user32 whether the window now in the foreground belongs to this process.
 */
using System.Runtime.InteropServices;

namespace caltaVan.UI.ConnectionInfo;

internal static class ForegroundWindowHelper {

  [DllImport("user32.dll")]
  static extern System.IntPtr GetForegroundWindow();

  [DllImport("user32.dll")]
  static extern uint GetWindowThreadProcessId(System.IntPtr hWnd, out uint processId);

  public static bool IsCurrentProcessForeground() {
    var windowHandle = GetForegroundWindow();
    // A zero handle means no foreground window, so this process is not in front.
    if (windowHandle == System.IntPtr.Zero) return false;

    GetWindowThreadProcessId(windowHandle, out var processId);
    // The process id that owns the window is compared with this process's id.
    return (int)processId == System.Environment.ProcessId;
  }
}
